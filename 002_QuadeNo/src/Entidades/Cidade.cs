/*
 * Holds a city's IBGE code, name and state, and renders the name and state as one label for
 * addresses.
 */
namespace QuadeNo.Entidades
{
    public class Cidade
    {
        public int codigoIbge { get; set; }
        public string nome { get; set; }
        public string uf { get; set; }
        public override string ToString()
        {
            // A blank name yields an empty string even when uf is set, so callers can test the
            // result for blankness. Example: "Curitiba" and "PR" give "Curitiba-PR".
            return string.IsNullOrWhiteSpace(nome) ? string.Empty : $"{nome}-{uf}";
        }
    }
}
