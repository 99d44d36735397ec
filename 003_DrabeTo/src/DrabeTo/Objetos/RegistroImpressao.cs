/*
 * One printed row split into column strings, left to right, holding one, two or three entries
 * depending on the constructor used.
 */
using System.Collections.Generic;

namespace DrabeTo.Objetos
{
    public class RegistroImpressao
    {
        public List<string> colunas { get; set; }

        /// <summary>
        /// This constructor leaves colunas null; every other constructor creates the list.
        /// </summary>
        public RegistroImpressao()
        {

        }

        public RegistroImpressao(string registro)
        {
            Iniciar(registro);
        }

        public RegistroImpressao(string conteudoEsquerda, string conteudoDireita)
        {
            // Iniciar must run first because it creates the list that the following Add calls
            // fill.
            Iniciar(conteudoEsquerda);
            colunas.Add(conteudoDireita);
        }

        public RegistroImpressao(string conteudoEsquerda, string conteudoCentral, string conteudoDireita)
        {
            Iniciar(conteudoEsquerda);
            colunas.Add(conteudoCentral);
            colunas.Add(conteudoDireita);
        }

        private void Iniciar(string registro)
        {
            colunas = new List<string>();
            colunas.Add(registro);
        }
    }
}
