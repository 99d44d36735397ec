/*
 * Gross and net sale totals for a daily movement, both decimals.
 */
namespace DradaRen.Objetos
{
    public class TotaisVendasMovimentoDiario
    {
        public decimal valorLiquido { get; set; }
        public decimal valorBruto { get; set; }
    }
}
