using System;
using System.Xml.Linq;
using Atualizador.Utils;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que armazena os dados do arquivo de configuração de instalação da ferramenta
    /// </summary>
    public class Configuracao
    {
        /// <summary>
        /// Endereço IP do servidor de Banco de Dados
        /// </summary>
        public string bancoIp { get; set; }

        /// <summary>
        /// Porta do servidor de Banco de Dados
        /// </summary>
        public string bancoPorta { get; set; }

        /// <summary>
        /// Usuário de acesso ao Banco de Dados
        /// </summary>
        public string bancoUsuario { get; set; }

        /// <summary>
        /// Senha de acesso ao Banco de Dados
        /// </summary>
        public string bancoSenha { get; set; }

        /// <summary>
        /// Quantidade de decimais
        /// </summary>
        public int quantidadeDecimais { get; set; }

        /// <summary>
        /// Diretório para inserção de logs do QUADATOR
        /// </summary>
        public string logCaminho { get; set; }

        /// <summary>
        /// Indica se a impressão do relatorio de fechamento está habilitado ou não
        /// </summary>
        public bool imprimeRelatorioFechamento { get; set; }

        /// <summary>
        /// Indica o tipo de solução que a empresa trabalha
        /// </summary>
        public TSolucao tipoSolucao { get; set; }

        /// <summary>
        /// Indica a solucao utilizada em contingência
        /// </summary>
        public TSolucao tipoContingencia { get; set; }

        /// <summary>
        /// Refere-se ao IP da licença ou dns do mesmo
        /// </summary>
        public string servicoLicencaIp { get; set; }

        /// <summary>
        /// Refere-se a porta utilizada pela licença no quadator
        /// </summary>
        public string servicoLicencaPorta { get; set; }

        /// <summary>
        /// Refere-se ao endereço da internet para verificar status do SEFAZ do estado desejado ao usuário
        /// </summary>
        public string urlSefaz { get; set; }
        
        /// <summary>
        /// Refere-se ao endereço da internet para gerar Qr Code do cupom NFC-e
        /// </summary>
        public string urlQrCode { get; set; }

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="diretorioArquivo">string - Diretório do arquivo de configuração</param>
        public Configuracao(string diretorioArquivo)
        {
            CarregarConfiguracao(diretorioArquivo);
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Gera o arquivo de configuração
        /// </summary>
        public void Salvar()
        {
        }

        /// <summary>
        /// Carrega o arquivo de configuração
        /// </summary>
        /// <param name="diretorioArquivo">string - Diretorio onde esta localizado o arquivo de configuracao</param>
        public void CarregarConfiguracao(string diretorioArquivo)
        {
            try
            {
                Funcoes.ValidarContraBarraDiretorio(ref diretorioArquivo);
                XElement root = XElement.Load(diretorioArquivo + "IDSolucao.xml");

                tipoSolucao = TSolucao.NFCE.ToString().Equals(Funcoes.GetValorXElement(root.Element("solucao"), "").ToUpper()) ? TSolucao.NFCE : TSolucao.SAT;
                bancoIp = Funcoes.GetValorXElement(root.Element(XName.Get("bancoIp")), "");
                bancoPorta = Funcoes.GetValorXElement(root.Element(XName.Get("bancoPorta")), "");
                bancoUsuario = Funcoes.GetValorXElement(root.Element(XName.Get("bancoUsuario")), "");
                bancoSenha = Funcoes.GetValorXElement(root.Element(XName.Get("bancoSenha")), "");
                servicoLicencaIp = Funcoes.GetValorXElement(root.Element(XName.Get("servicoLicencaIp")), "servico-licenca.example");
                servicoLicencaPorta = Funcoes.GetValorXElement(root.Element(XName.Get("servicoLicencaPorta")), "8083");
                quantidadeDecimais = Funcoes.GetValorXElement(root.Element(XName.Get("quantidadeDecimais")), 2);
                logCaminho = Funcoes.GetValorXElement(root.Element(XName.Get("logCaminho")), "");
                imprimeRelatorioFechamento = Funcoes.GetValorXElement(root.Element(XName.Get("imprimeRelatorioFechamento")), "").ToUpper().Equals("SIM");

                switch (Funcoes.GetValorXElement(root.Element(XName.Get("tipoContingencia")), "").ToUpper())
                {
                    case "NFCE": tipoContingencia = TSolucao.NFCE; break;
                    case "SAT": tipoContingencia = TSolucao.SAT; break;
                    default: tipoContingencia = TSolucao.NENHUM; break;
                }

            }
            catch (Exception)
            {
                Limpar();
            }
        }

        /// <summary>
        /// Limpa as variaveis de configuracao
        /// </summary>
        private void Limpar()
        {
            bancoIp = string.Empty;
            bancoPorta = string.Empty;
            bancoUsuario = string.Empty;
            bancoSenha = string.Empty;
            quantidadeDecimais = 2;
            logCaminho = string.Empty;
        }

        /// <summary>
        /// Indica se a solução da importadora é SAT
        /// </summary>
        /// <returns>bool</returns>
        public bool SolucaoTipoSat()
        {
            return TSolucao.SAT.Equals(tipoSolucao);
        }
        #endregion
    }
}
