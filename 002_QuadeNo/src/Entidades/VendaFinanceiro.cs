/*
 * Links a payment method to the amount paid, with a flag that marks change.
 */
namespace QuadeNo.Entidades
{
    public class VendaFinanceiro
    {
        public FormaPagamento formaPagamento { get; set; }
        public decimal valor { get; set; }
        public bool troco { get; set; }
        /// <summary>
        /// Null when either the payment method or its type is missing, instead of throwing.
        /// </summary>
        public string descricaoFormaPagamento => formaPagamento?.tipo?.descricao;
    }
}
