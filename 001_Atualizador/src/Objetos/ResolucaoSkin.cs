/*
 * Immutable pair of a numeric id and a resolution string, fixed at construction.
 */
namespace Atualizador.Objetos
{
    public class ResolucaoSkin
    {
        public int id { get; }
        public string resolucao { get; }

        public ResolucaoSkin(int id, string resolucao)
        {
            this.id = id;
            this.resolucao = resolucao;
        }
    }
}
