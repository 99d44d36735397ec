/*
 * Pairs the series and number of a fiscal document for printing.
 */
namespace QuadeNo.Entidades
{
    public class SerieDocumento
    {
        public int serie { get; set; }
        public long numero { get; set; }
    }
}
