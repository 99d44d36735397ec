/*
 * Passes through to DaoEmpresa.Obter, which throws InexistenteException when no company row
 * exists.
 */
using Atualizador.BD;
using Atualizador.BD.Daos;
using Atualizador.Objetos;
using Atualizador.Utils;

namespace Atualizador.BD.Servicos
{
    public class EmpresaService
    {
        public Empresa Obter()
        {
            return new DaoEmpresa().Obter();
        }
    }
}
