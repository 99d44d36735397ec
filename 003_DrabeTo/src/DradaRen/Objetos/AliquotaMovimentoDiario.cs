/*
 * Pairs a tax rate with the base amount it applied to.
 */
namespace DradaRen.Objetos
{
    public class AliquotaMovimentoDiario
    {
        public Aliquota aliquota { get; set; }
        public decimal baseCalculo { get; set; }
    }
}
