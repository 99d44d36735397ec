/*
 * Pairs a document type with its print data and printer. Gerenciador queues these and uses tipo to
 * choose which ImpressaoBase method prints impressao.
 */
using DrabeTo.Objetos.Enums;
using DrabeTo.Impressoes;
using DradaRen.Objetos;

namespace DrabeTo.Objetos
{
    public class TipoImpressao
    {
        public TDocumento tipo { get; set; }
        public Impressao impressao { get; set; }
        public ImpressaoBase impressora { get; set; }

        public TipoImpressao(TDocumento tipo, Impressao impressao, ImpressaoBase impressora)
        {
            this.tipo = tipo;
            this.impressao = impressao;
            this.impressora = impressora;
        }
    }
}
