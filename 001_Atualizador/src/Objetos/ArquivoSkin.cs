/*
 * Immutable pair of a numeric id and an image file name, fixed at construction.
 */
namespace Atualizador.Objetos
{
    public class ArquivoSkin
    {
        public int id { get; }
        public string arquivo { get; }

        public ArquivoSkin(int id, string arquivo)
        {
            this.id = id;
            this.arquivo = arquivo;
        }
    }
}
