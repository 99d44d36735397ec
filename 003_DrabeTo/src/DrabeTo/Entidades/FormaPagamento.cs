/*
 * Holds a payment method: its id, description, TipoFormaPagamento type and a daily total.
 */
using DrabeTo.Objetos;

namespace DrabeTo.Entidades
{
    public class FormaPagamento
    {
        public int id { get; set; }
        public string descricao { get; set; }
        public TipoFormaPagamento tipo { get; set; }
        public decimal totalDiario { get; set; }
    }
}
