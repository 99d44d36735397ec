/*
 * Describes a payment method with its type and a daily total for the printed reports.
 */
using QuadeNo.Objetos;

namespace QuadeNo.Entidades
{
    public class FormaPagamento
    {
        public int id { get; set; }
        public string descricao { get; set; }
        public TipoFormaPagamento tipo { get; set; }
        /// <summary>
        /// Plain carrier value, with no calculation here.
        /// </summary>
        public decimal totalDiario { get; set; }
    }
}
