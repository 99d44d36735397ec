namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela MODULOS_EMPRESA
    /// </summary>
    public class Modulos
    {
        /// <summary>
        /// Indica se a empresa possui o cardápio digital
        /// </summary>
        public bool utilizaDav { get; set; }

        /// <summary>
        /// Indica se a empresa possui o módulo de pré vendas
        /// </summary>
        public bool utilizaPreVenda { get; set; }

        /// <summary>
        /// Indica se o terminal está utilizando o módulo WSOPAF
        /// </summary>
        public bool utilizaWsopaf { get; set; }

        /// <summary>
        /// Indica se o atualizador trabalhar com restaurante
        /// </summary>
        public bool tipoRestaurante { get; set; }

        /// <summary>
        /// Indica se a empresa trabalha com oficina
        /// </summary>
        public bool tipoOficina { get; set; }

        /// <summary>
        /// Indica se a emprea imprime cupons não fiscais para veda realizada
        /// </summary>
        public bool permiteImpressaoNaoFiscal { get; set; }

        /// <summary>
        /// Indica o tipo de TEF utilizado no quadator
        /// </summary>
        public string tipoTef { get; set; }
    }
}
