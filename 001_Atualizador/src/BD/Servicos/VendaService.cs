/*
 * Shortens the newest sale's app version with Funcoes.ObterVersaoResumida, and throws
 * InexistenteException when there are no sales.
 */
using Atualizador.BD.Daos;
using Atualizador.Utils;
using System.Data.Common;

namespace Atualizador.BD.Servicos
{
    public class VendaService
    {
        public string ObterVersaoApp()
        {   
            return Funcoes.ObterVersaoResumida(new DaoVenda().ObterVersao());
        }
    }
}
