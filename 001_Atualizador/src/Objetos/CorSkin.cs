/*
 * Immutable pair of a numeric id and a color name, fixed at construction.
 */
namespace Atualizador.Objetos
{
    public class CorSkin
    {
        public int id { get; }
        public string cor { get; }

        public CorSkin(int id, string cor)
        {
            this.id = id;
            this.cor = cor;
        }
    }
}
