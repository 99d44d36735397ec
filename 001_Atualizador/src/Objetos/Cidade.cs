namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela CIDADE
    /// </summary>
    public class Cidade
    {
        /// <summary>
        /// Código do IBGE
        /// </summary>
        public int codigoIbge { get; set; }

        /// <summary>
        /// Nome da cidade
        /// </summary>
        public string nome { get; set; }

        /// <summary>
        /// Unidade Federativa do Estado
        /// </summary>
        public string uf { get; set; }
    }
}
