/*
 * Builds the ordered list of database versions the updater can go through, once per process, from
 * the Constantes values.
 */
using Atualizador.Utils;

using Newtonsoft.Json;

using System.Collections.Generic;

namespace Atualizador.Utils
{
    public static class Versoes
    {
        /// <summary>
        /// Null until the first call, then shared by every caller.
        /// </summary>
        private static List<decimal> versoes;

        /// <summary>
        /// The ascending order here is the order in which ObterVersaoAtualizacao returns upgrade
        /// steps. Every call returns the same list object, so a caller that changes it changes it
        /// for all later calls.
        /// </summary>
        public static List<decimal> ObterVersoes()
        {
            if (versoes == null)
            {
                versoes = new List<decimal>();
                versoes.Add(Constantes.VALOR_VERSAO_3_0);
                versoes.Add(Constantes.VALOR_VERSAO_3_1);
                versoes.Add(Constantes.VALOR_VERSAO_3_2);
                versoes.Add(Constantes.VALOR_VERSAO_3_3);
                versoes.Add(Constantes.VALOR_VERSAO_3_4);
                versoes.Add(Constantes.VALOR_VERSAO_3_5);
                versoes.Add(Constantes.VALOR_VERSAO_3_6);
                versoes.Add(Constantes.VALOR_VERSAO_3_7);
                versoes.Add(Constantes.VALOR_VERSAO_3_8);
                versoes.Add(Constantes.VALOR_VERSAO_4_0);
                versoes.Add(Constantes.VALOR_VERSAO_5_0);
                versoes.Add(Constantes.VALOR_VERSAO_5_1);
                versoes.Add(Constantes.VALOR_VERSAO_5_2);
                versoes.Add(Constantes.VALOR_VERSAO_5_3);
                versoes.Add(Constantes.VALOR_VERSAO_5_4);
            }

            return versoes;
        }
    }
}
