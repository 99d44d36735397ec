using Atualizador.Utils;
using Newtonsoft.Json;
using System;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela PDV(PONTO DE VENDA)
    /// </summary>
    public class Pdv
    {
        #region Construtores
        /// <summary>
        /// Construtor vazio da entidade PDV
        /// </summary>
        public Pdv()
        {
            equipamento = new Equipamento();
        }

        /// <summary>
        /// Construtor para a entidade PDV
        /// </summary>
        /// <param name="empresa">Empresa objeto</param>
        public Pdv(Empresa empresa)
        {
            this.empresa = empresa;
        }
        #endregion

        #region Propriedades
        /// <summary>
        /// Id da tabela no banco de dados
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Campo que chega todos os IDs de SAT Vendas para que não ocorra IDs em branco na numeração dos códigos
        /// </summary>
        public int ccf { get; set; }

        /// <summary>
        /// Código do Documento Emitido que foi cancelado
        /// </summary>
        public int cdc { get; set; }

        /// <summary>
        /// Contador Específico de Reinício para a tabela de relatórios
        /// </summary>
        public int cer { get; set; }

        /// <summary>
        /// Código do Documento Fiscalizado
        /// </summary>
        public int cfc { get; set; }

        /// <summary>
        /// Contador de Ordem de Operação para documento emitidos / relatórios gerenciais
        /// </summary>
        public int coo { get; set; }

        /// <summary>
        /// Contador de Relatórios Emitidos 
        /// </summary>
        public int cro { get; set; }

        /// <summary>
        /// Número de reduções Z 
        /// </summary>
        public int crz { get; set; }

        /// <summary>
        /// Código para Mencionar Next Fiscal Note
        /// </summary>
        public int gnf { get; set; }

        /// <summary>
        /// Get Generic Record
        /// </summary>
        public int grg { get; set; }

        /// <summary>
        /// Código para Mencionar o Grand Total do Equipamento
        /// </summary>
        public decimal gt { get; set; }

        /// <summary>
        /// Instalação do equipamento
        /// </summary>
        public DateTime dataHoraInstalacao { get; set; }

        /// <summary>
        /// Variavel responsavel por armazenar o identificação do aplicativo
        /// </summary>
        [JsonIgnore]
        public string identificacaoAplicativo { get; set; }

        /// <summary>
        /// Licença criptografa referente ao pdv
        /// </summary>
        [JsonIgnore]
        public virtual string licencaCriptografada { get; set; }

        /// <summary>
        /// Empresa Proprietária dada atualização
        /// </summary>
        [JsonIgnore]
        public Empresa empresa { get; set; }

        /// <summary>
        /// Dados Referentes ao equipamento o qual o pdv pertence
        /// </summary>
        public Equipamento equipamento { get; set; }

        /// <summary>
        /// Dados Referentes a série de documentos do pdv
        /// </summary>
        [JsonIgnore]
        public SerieDocumento serieDocumento { get; set; }

        /// <summary>
        /// Entidade referente a impressora do PDV
        /// </summary>
        [JsonIgnore]
        public Impressora impressora { get; set; }
        #endregion

        #region Métodos

        /// <summary>
        /// Converte uma string Geztada no Json de Licença do Pdv
        /// </summary>
        /// <returns>Instancia do objeto Licenca</returns>
        public Licenca GetLicenca()
        {
            try
            {
                return JsonConvert.DeserializeObject<Licenca>(Criptografia.Descriptografar(licencaCriptografada));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Expiração da licenca
        /// </summary>
        [JsonIgnore]
        public virtual string expiracaoLicenca
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(licencaCriptografada))
                {
                    return GetLicenca().expiracao.ToString("dd/MM/yyyy");
                }
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Sobreescrita do ToString da classe
        /// </summary>
        public override string ToString()
        {
            return id.ToString();
        }

        /// <summary>
        /// Sobreescrita do método Equals para ser possível a realização da pesquisa a partir do Id, ao utilizar o IndexOf no array estático VENDAS
        /// </summary>
        public override bool Equals(object obj)
        {
            var pdv = obj as Pdv;

            if (pdv != null)
            {
                return id.Equals(pdv.id);
            }

            return false;
        }

        /// <summary>
        /// Sobreescrita do método GetHashCode, devido à sobreescrita da função IndexOf
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
        #endregion
    }
}
