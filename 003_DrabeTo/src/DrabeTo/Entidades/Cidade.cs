/*
 * Holds a city's IBGE code, name and state abbreviation, and renders them as one text for address
 * lines.
 */
namespace DrabeTo.Entidades
{
    public class Cidade
    {
        #region PROPRIEDADES
        public int codigoIbge { get; set; }
        public string nome { get; set; }
        public string uf { get; set; } //Estado sigla
        #endregion

        #region PROPRIEDADES_AUXILIARES
        public override string ToString()
        {
            // A blank name gives an empty string even when uf is set. For example, "Campinas" and
            // "SP" give "Campinas-SP".
            if (string.IsNullOrWhiteSpace(nome)) return string.Empty;

            return string.Format("{0}-{1}", nome, uf);
        }
        #endregion
    }
}
