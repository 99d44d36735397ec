/*
 * Common contract for both connection wrappers: open, run a query or statement, then close.
 */
using System.Data.Common;

namespace Atualizador.BD
{
    public interface IConexao
    {
        void Abrir();
        void Fechar();
        DbDataReader Executar(string query, object parametro = null);
        void Salvar(string query);
    }
}
