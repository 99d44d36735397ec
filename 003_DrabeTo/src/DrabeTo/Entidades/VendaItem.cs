using DrabeTo.Utils;

namespace DrabeTo.Entidades
{
    /// <summary>
    /// Informações dos itens da venda
    /// </summary>
    public class VendaItem
    {
        /// <summary>
        /// Código do produto
        /// </summary>
        public string codigo { get; set; }
        /// <summary>
        /// Descrição do produto
        /// </summary>
        public string descricao { get; set; }
        /// <summary>
        /// Unidade de comercialização do produto
        /// </summary>
        public string unidade { get; set; }
        /// <summary>
        /// Quantidade do produto
        /// </summary>
        public decimal quantidade { get; set; }
        /// <summary>
        /// Valor unitário do produto
        /// </summary>
        public decimal valorUnitario { get; set; }
        /// <summary>
        /// Valor de desconto aplicado ao produto
        /// </summary>
        public decimal valorDesconto { get; set; }
        /// <summary>
        /// Valor do que foi rateado do descontos
        /// </summary>
        public decimal totalRateioDesconto { get; set; }
        /// <summary>
        /// Valor do que foi rateado do acrescimos
        /// </summary>
        public decimal totalRateioAcrescimo { get; set; }
        /// <summary>
        /// Valor de outras despesas acessórias aplicado ao valor do produto, como taxa de serviços por exemplo
        /// </summary>
        public decimal valorOutrasDespesas { get; set; }
        /// <summary>
        /// Valor de impostos pagos pelo do produto
        /// </summary>
        public decimal valorTributosServico { get; set; }
        /// <summary>
        /// Valor de taxas federais
        /// </summary>
        public decimal tributoFederal { get; set; }
        /// <summary>
        /// Valor de taxas estaduais
        /// </summary>
        public decimal tributoEstadual { get; set; }
        /// <summary>
        /// Valor de desconto promocional do item
        /// </summary>
        public decimal totalDescontoPromocional { get; set; }
        /// <summary>
        /// Valor de taxas municipais
        /// </summary>
        public decimal tributoMunicipal { get; set; }
        /// <summary>
        /// Indica se o item foi cancelado
        /// </summary>
        public bool cancelado { get; set; }
        /// <summary>
        /// Valor de tributos por item
        /// </summary>
        public decimal totalTributos { get; set; }
        /// <summary>
        /// Valor líquido do produto
        /// </summary>
        public decimal valorLiquido
        {
            get
            {
                return Funcoes.FormatarDecimal(quantidade * valorUnitario, Constantes.NUMERO_DECIMAIS_VALOR) - Funcoes.FormatarDecimal(quantidade * valorDesconto, Constantes.NUMERO_DECIMAIS_VALOR) +
                    Funcoes.FormatarDecimal(quantidade * valorOutrasDespesas, Constantes.NUMERO_DECIMAIS_VALOR) - totalDescontoPromocional;
            }

        }
        /// <summary>
        /// Valor total de desconto do item
        /// </summary>
        public decimal valorTotalDesconto
        {
            get
            {
                return quantidade * valorDesconto + totalDescontoPromocional;
            }
        }
        /// <summary>
        /// Valor total de acréscimo no item
        /// </summary>
        public decimal valorTotalAcrescimo
        {
            get
            {
                return quantidade * valorOutrasDespesas;
            }
        }
        /// <summary>
        /// Indica se o item está com alteração de valor (desconto ou acréscimo)
        /// </summary>
        /// <returns></returns>
        public bool PossuiAlteracaoValor()
        {
            return valorOutrasDespesas != 0 || valorDesconto != 0 || totalDescontoPromocional != 0;
        }
        /// <summary>
        /// Retorna o valor líquido do item com os rateios de acréscimo e desconto
        /// </summary>
        /// <returns></returns>
        public decimal GetValorComRateio()
        {
            return valorLiquido + totalRateioAcrescimo - totalRateioDesconto;
        }
        /// <summary>
        /// Retorna o valor bruto (quantidade * valorUnitario)
        /// </summary>
        public decimal valorBruto
        {
            get { return Funcoes.FormatarDecimal(quantidade * valorUnitario, Constantes.NUMERO_DECIMAIS_VALOR); }
        }
    }
}
