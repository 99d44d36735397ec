/*
 * Hands PDV listing and license updates straight to DaoPdv; numeroPdv is matched against PDV.ID.
 */
using Atualizador.BD;
using Atualizador.BD.Daos;
using Atualizador.Objetos;
using Atualizador.Utils;
using System.Collections.Generic;

namespace Atualizador.BD.Servicos
{
    public class PdvService
    {
        public List<Pdv> Listar()
        {
            return new DaoPdv().Listar();
        }

        /// <summary>
        /// A null license is stored as an empty string.
        /// </summary>
        public void AtualizarLicenca(int numeroPdv, string dadosLicenca)
        {
            new DaoPdv().AtualizarDadosLicenca(numeroPdv, dadosLicenca);
        }
    }
}
