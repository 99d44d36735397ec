using Atualizador.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela EQUIPAMENTO
    /// </summary>
    public class Equipamento
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Equipamento()
        {
            tipoSolucao = TSolucao.SAT;
        }

        /// <summary>
        /// Identificador da Equipamento
        /// </summary>
        [JsonIgnore]
        public int id { get; set; }

        /// <summary>
        /// Fabricante do equipamento
        /// </summary>
        public string fabricante { get; set; }

        /// <summary>
        /// Modelo do equipamento
        /// </summary>
        public string modelo { get; set; }

        /// <summary>
        /// Tipo da solução utilizada pelo equipamento (SAT, NFCE, NFE)
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TSolucao tipoSolucao { get; set; }

        /// <summary>
        /// Código de ativação do equipamento
        /// </summary>
        public string codigoAtivacao { get; set; }

        /// <summary>
        /// Versão do layout de dados
        /// </summary>
        public string versaoLayoutDados { get; set; }

        /// <summary>
        /// CNPJ da empresa fornecedora
        /// </summary>
        public string cnpjSoftwareHouse { get; set; }

        /// <summary>
        /// Caso o equipamento ja esteja associado a outro Assinatura, o AC não permite o associamento de uma nova Assinatura
        /// </summary>
        public string AssinaturaVinculada { get; set; }

        #region Sobreposições
        /// <summary>
        /// Compara os objetos
        /// </summary>
        /// <param name="obj">Objeto para comparar</param>
        /// <returns>Boleano</returns>
        public override bool Equals(object obj)
        {
            var equipamento = obj as Equipamento;

            return equipamento != null && equipamento.id == id;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>retorna o id.hascode</returns>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        /// <summary>
        /// toString
        /// </summary>
        /// <returns>retorna a descrição da classe para apresentar de forma visual</returns>
        public override string ToString()
        {
            return !id.Equals(0) ? string.Format("{0} - {1} - {2}", id, fabricante, modelo) : string.Empty;
        }
        #endregion
    }
}
