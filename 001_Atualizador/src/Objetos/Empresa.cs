using Atualizador.Utils;
using Newtonsoft.Json;
using System;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela EMPRESA
    /// </summary>
    public class Empresa
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Empresa()
        {
            realizaTruncamento = true;
            cidade = new Cidade();
        }

        /// <summary>
        /// Identificador numérico da empresa
        /// </summary>
        [JsonIgnore]
        public int id { get; set; }

        /// <summary>
        /// CNPJ da empresa
        /// </summary>
        public string cnpj { get; set; }

        /// <summary>
        /// Razão Social
        /// </summary>
        public string razaoSocial { get; set; }

        /// <summary>
        /// Nome Fantasia
        /// </summary>
        public string nomeFantasia { get; set; }

        /// <summary>
        /// Número de Inscrição Estadual
        /// </summary>
        public string inscricaoEstadual { get; set; }

        /// <summary>
        /// Número de Inscrição Municipal
        /// </summary>
        public string inscricaoMunicipal { get; set; }

        /// <summary>
        /// Diretório para inserção dos arquivos XML
        /// </summary>
        [JsonIgnore]
        public string diretorioXml { get; set; }

        /// <summary>
        /// Utiliza Desconto do ISS
        /// </summary>
        public bool utilizaDescontoIss { get; set; }

        /// <summary>
        /// Realiza Truncamento
        /// </summary>
        public bool realizaTruncamento { get; set; }

        /// <summary>
        /// Logradouro
        /// </summary>
        public string endereco { get; set; }

        /// <summary>
        /// Número da empresa
        /// </summary>
        public string numero { get; set; }

        /// <summary>
        /// Complemento
        /// </summary>
        public string complemento { get; set; }

        /// <summary>
        /// Bairro
        /// </summary>
        public string bairro { get; set; }

        /// <summary>
        /// Telefone da empresa
        /// </summary>
        public string telefone { get; set; }

        /// <summary>
        /// CEP da empresa
        /// </summary>
        public string cep { get; set; }

        /// <summary>
        /// Cidade - relacionamento entre a entidade cidade
        /// </summary>
        public Cidade cidade { get; set; }

        /// <summary>
        /// Número de sessão de transmissão do equipamento
        /// </summary>
        [JsonIgnore]
        public int numeroSessao { get; set; }


        /// <summary>
        /// Código do regime tributário da empresa
        /// </summary>
        public int codigoRegimeTributario { get; set; } 

        #region Métodos

        /// <summary>
        /// Atualiza o número de sessão
        /// </summary>
        public void AtualizarSessao()
        {
            numeroSessao = numeroSessao.Equals(999999) ? 1 : numeroSessao + 1;
        }   

        #endregion
    }
}
