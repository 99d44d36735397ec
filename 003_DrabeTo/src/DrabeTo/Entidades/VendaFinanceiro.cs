namespace DrabeTo.Entidades
{
    /// <summary>
    /// Informações de pagamento da venda
    /// </summary>
    public class VendaFinanceiro
    {
        /// <summary>
        /// Forma de pagamento
        /// </summary>
        public FormaPagamento formaPagamento { get; set; }
        /// <summary>
        /// Valor do pagamento
        /// </summary>
        public decimal valor { get; set; }
        /// <summary>
        /// Informa se foi gerado troco
        /// </summary>
        public bool troco { get; set; }
         
        public string descricaoFormaPagamento { get { return formaPagamento?.tipo?.descricao; } }
     }
}
