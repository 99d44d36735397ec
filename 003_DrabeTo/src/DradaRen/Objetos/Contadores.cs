/*
 * Integer counters that MovimentoDiario creates in its constructor. The fiscal and non-fiscal COO
 * counters are kept as initial and final values, and the others as single values.
 */
namespace DradaRen.Objetos
{
    public class Contadores
    {
        public int ccf { get; set; }
        public int cdc { get; set; }
        public int cer { get; set; }
        public int cfc { get; set; }
        public int cooFiscalInicial { get; set; }
        public int cooFiscalFinal { get; set; }
        public int cooNaoFiscalInicial { get; set; }
        public int cooNaoFiscalFinal { get; set; }
        public int cooReducaoZ { get; set; }
        public int cro { get; set; }
        public int crz { get; set; }
        public int gnf { get; set; }
        public int grg { get; set; }
    }
}
