/*
 * Updates the Manager component during an upgrade. AtualizarXMLConfiguracao rewrites the Manager's
 * XML configuration file: it writes the new database port, user and password, keeps three settings
 * from the configuration already installed, and sets fixed license-service values. ExecutarScripts
 * runs one MANAGER_{versao}.sql file for each version that Funcoes yields. The three overrides
 * give the base class the IIS source and destination folders and the service name.
 */
using Atualizador.BD;
using Atualizador.Utils;
using System;
using System.IO;
using System.Xml.Linq;

namespace Atualizador.Objetos.Atualizacoes
{
    public class AtualizacaoManager : AtualizacaoSolucaoFiscal
    {
        public AtualizacaoManager(String diretorioAplicacao) : base(diretorioAplicacao) { }

        public void AtualizarXMLConfiguracao(string versaoAtual, string porta, string senha, string usuario)
        {

            try
            {
                // diretorioAplicacao is joined with no separator, so it must end in a backslash:
                // "C:\App\" gives "C:\App\" + NOME_ID_MANAGER + "\" + ARQUIVO_CONFIGURACAO.
                string arquivoConfig = String.Format(@"{0}{1}\{2}", 
                    diretorioAplicacao, 
                    Constantes.NOME_ID_MANAGER, 
                    Constantes.ARQUIVO_CONFIGURACAO);

                if (!File.Exists(arquivoConfig))
                    return;

                // The old values are read before the XML is changed, so the decimal count, log
                // path and report flag carry over unchanged.
                Configuracao configAntiga = new Configuracao(String.Format(@"{0}{1}", diretorioAplicacao, Constantes.NOME_ID_MANAGER));
                XElement xml = XElement.Load(arquivoConfig);

                AtualizarElemento(xml, "bancoPorta", porta);
                AtualizarElemento(xml, "bancoUsuario", usuario);
                AtualizarElemento(xml, "bancoSenha", senha);
                AtualizarElemento(xml, "quantidadeDecimais", configAntiga.quantidadeDecimais.ToString());
                // These two are fixed values and overwrite whatever the file held.
                AtualizarElemento(xml, "servicoLicencaIp", "licenca.example");
                AtualizarElemento(xml, "servicoLicencaPorta", 8083);
                AtualizarElemento(xml, "logCaminho", configAntiga.logCaminho);
                // The boolean is stored as the text SIM or NAO, not true/false.
                AtualizarElemento(xml, "imprimeRelatorioFechamento", configAntiga.imprimeRelatorioFechamento ? "SIM" : "NAO");


                xml.Save(arquivoConfig);
            }
            catch (Exception ex)
            {
                // Callers get only the inner message; the original exception is not attached.
                throw new Exception(String.Format("Falha ao atualizar o arquivo de configuração. {0}", ex.Message));
            }
        }

        public void ExecutarScripts(string versaoAtual)
        {
            foreach (var versao in Funcoes.ObterVersaoAtualizacao(versaoAtual))
            {
                // Splitting on ';' means a semicolon inside a string literal or body also cuts the
                // statement; blank pieces, such as the one after the last ';', are skipped below.
                String[] sqlScripts = File.ReadAllText(String.Format("{0}MANAGER_{1}.sql", Funcoes.ObterDiretorioScripts(), versao)).Split(new char[] { ';' });
                foreach (String sqlScript in sqlScripts)
                {
                    if (!String.IsNullOrWhiteSpace(sqlScript))
                    {
                        // The connection is opened and closed around each statement, so each piece
                        // runs on its own.
                        ConexaoFactory.GetConexaoManager().Abrir();
                        ConexaoFactory.GetConexaoManager().Executar(sqlScript, null);
                        ConexaoFactory.GetConexaoManager().Fechar();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the child element when it is missing, then sets its text. SetValue turns the
        /// object into text, so the int 8083 is written as "8083". Only the first child with that
        /// name changes.
        /// </summary>
        private void AtualizarElemento(XElement xml, String atributo, Object valor)
        {
            if (xml.Element(atributo) == null)
                xml.Add(new XElement(atributo));

            xml.Element(atributo).SetValue(valor);
        }

        protected override string GetDiretorioDestinoIIS()
        {
            return string.Format("{0}{1}\\", Funcoes.ObterDiretorioBackup(true), GetNomeServico());
        }

        protected override string GetDiretorioOrigemIIS()
        {
            return string.Format("{0}{1}\\", Constantes.DIRETORIO_PUBLICACAO, GetNomeServico());
        }

        /// <summary>
        /// Without the flag it returns the Manager id used for folders; with it, it returns
        /// "DradaRen".
        /// </summary>
        protected override string GetNomeServico(bool servico = false)
        {
            if (!servico)
            {
                return Constantes.NOME_ID_MANAGER;
            }
            return "DradaRen";
        }
    }
}
