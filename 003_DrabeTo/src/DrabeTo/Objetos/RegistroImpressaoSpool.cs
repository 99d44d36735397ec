/*
 * A text line for spooled printing, paired with the font used to draw it.
 */
using System.Drawing;

namespace DrabeTo.Objetos
{
    public  class RegistroImpressaoSpool
    {
        public string conteudo;
        public bool negrito;
        public Font fonte;

        public RegistroImpressaoSpool(string registro,bool imprimirNegrito = false)
        {
            conteudo = registro;
            // Without a given font, a 6.5-point Lucida Sans Typewriter Regular font is created,
            // bold when requested.
            fonte = new Font("Lucida Sans Typewriter Regular", 6.5F, imprimirNegrito ? FontStyle.Bold : FontStyle.Regular);
        }

        public RegistroImpressaoSpool(string registro, Font fonte, bool imprimirNegrito = false)
        {
            conteudo = registro;
            // Bold creates a new Font from the given one. Otherwise the caller's Font instance
            // itself is stored.
            this.fonte = imprimirNegrito ? new Font(fonte, FontStyle.Bold) : fonte;
        }

        /// <summary>
        /// This constructor leaves conteudo and fonte null.
        /// </summary>
        public RegistroImpressaoSpool()
        {
        }

        
    }
}
