using QuadeNo.Utils;

namespace QuadeNo.Entidades
{
    public class VendaItem
    {
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string unidade { get; set; }
        public decimal quantidade { get; set; }
        public decimal valorUnitario { get; set; }
        public decimal valorDesconto { get; set; }
        /// <summary>
        /// Percentual Rateio Desconto
        /// </summary>
        public decimal totalRateioDesconto { get; set; }
        /// <summary>
        /// Percentual Rateio Acrescimo
        /// </summary>
        public decimal totalRateioAcrescimo { get; set; }
        /// <summary>
        /// Acréscimo caso a venda possua acréscimo sobre o item
        /// </summary>
        public decimal valorOutrasDespesas { get; set; }
        /// <summary>
        /// Tributo municipal - ServiçosDeclaraBaixaEstadualDeclaradoIss
        /// </summary>
        public decimal valorTributosServico { get; set; }
        /// <summary>
        /// VL Federal
        /// </summary>
        public decimal tributoFederal { get; set; }
        /// <summary>
        /// VL Estadual
        /// </summary>
        public decimal tributoEstadual { get; set; }
        /// <summary>
        /// VL Municipal
        /// </summary>
        public decimal tributoMunicipal { get; set; }
        /// <summary>
        /// Valor de promoção que o item possuí.
        /// </summary>
        public decimal totalDescontoPromocional { get; set; }
        //Atributos de controle
        public bool cancelado { get; set; }
        public decimal totalTributos { get; set; }
        public decimal valorLiquido => Funcoes.FormatarDecimal(quantidade * valorUnitario, Constantes.NUMERO_DECIMAIS_VALOR) - Funcoes.FormatarDecimal(quantidade * valorDesconto, Constantes.NUMERO_DECIMAIS_VALOR) + Funcoes.FormatarDecimal(quantidade * valorOutrasDespesas, Constantes.NUMERO_DECIMAIS_VALOR) - totalDescontoPromocional;// Descontos Acrescimos são calculados após rateio
        public decimal valorTotalDesconto => (quantidade * valorDesconto) + totalDescontoPromocional;
        public decimal valorTotalAcrescimo => Funcoes.FormatarDecimal(quantidade * valorOutrasDespesas, Constantes.NUMERO_DECIMAIS_VALOR);// Sempre Arredonda valor
        public bool PossuiAlteracaoValor()
        {
            return valorOutrasDespesas != 0 || valorDesconto != 0 || totalDescontoPromocional != 0;
        }
        public decimal GetValorComRateio()
        {
            return valorLiquido + totalRateioAcrescimo - totalRateioDesconto;
        }
        public decimal valorBruto => Funcoes.FormatarDecimal(quantidade * valorUnitario, Constantes.NUMERO_DECIMAIS_VALOR);
    }
}
