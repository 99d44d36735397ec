/*
 * Two decimal totals, sangria and suprimento, each starting at 0.
 */
namespace DradaRen.Objetos
{
    public class TotalSangriaSuprimento
    {
        public decimal totalSangria { get; set; }
        public decimal totalSuprimento { get; set; }
    }
}
