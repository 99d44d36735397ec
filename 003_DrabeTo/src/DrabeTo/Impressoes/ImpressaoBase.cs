/*
 * Sets the printing contract: subclasses supply configuration, a printer instance and one print
 * method per document type, while the Adicionar…Fila methods only log and enqueue. Each one wraps
 * the document, its TDocumento kind and the printer from GetImpressora in a TipoImpressao and
 * hands it to Gerenciador. Printing happens later through the queue, not in these calls.
 */
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using log4net;
using System.Reflection;

namespace DrabeTo.Impressoes
{
    public abstract class ImpressaoBase
    {
        /// <summary>
        /// The logger is resolved once in the static initializer, where the declaring type is
        /// ImpressaoBase, so entries from every subclass go under that name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public abstract void Configurar(DadosImpressora dados);

        public abstract ImpressaoBase GetImpressora();

        public abstract void ImprimirCancelamento(Objetos.Impressao impressao);

        public abstract void ImprimirComprovantePagamento(Objetos.Impressao impressao);

        public abstract void ImprimirRelatorioGerencial(Objetos.Impressao impressao);

        public abstract void ImprimirResumoDiario(Objetos.Impressao impressao);

        public abstract void ImprimirPreVenda(Objetos.Impressao impressao);

        public abstract void ImprimirVenda(Objetos.Impressao impressao);

        public void AdicionarCancelamentoFila(Objetos.Impressao impressao)
        {
            log.Info("Cancelamento da fila");
            Gerenciador.AdicionarDocumentoFila(new TipoImpressao(TDocumento.CANCELAMENTO, impressao, GetImpressora()));
        }

        public void AdicionarComprovantePagamentoFila(Objetos.Impressao impressao)
        {
            log.Info("Comprovante de pagamento");
            Gerenciador.AdicionarDocumentoFila(new TipoImpressao(TDocumento.COMPROVANTE_PAGAMENTO, impressao, GetImpressora()));
        }

        public void AdicionarRelatorioGerencialFila(Objetos.Impressao impressao)
        {
            log.Info("Relatorio Gerencial");
            Gerenciador.AdicionarDocumentoFila(new TipoImpressao(TDocumento.RG, impressao, GetImpressora()));
        }

        public void AdicionarResumoDiarioFila(Objetos.Impressao impressao)
        {
            log.Info("Resumo Diario");
            Gerenciador.AdicionarDocumentoFila(new TipoImpressao(TDocumento.RESUMO_DIARIO, impressao, GetImpressora()));
        }

        public void AdicionarVendaFila(Objetos.Impressao impressao)
        {
            // The log reads impressao.venda.serieDocumento.numero before queueing, so a sale
            // without venda or serieDocumento throws here and is never queued. GetImpressora is
            // called once for the log and again for the queue entry.
            log.Info(string.Format("Venda => {0} - Impressora => {1}", impressao.venda.serieDocumento.numero, GetImpressora().GetType()));
            Gerenciador.AdicionarDocumentoFila(new TipoImpressao(TDocumento.VENDA, impressao, GetImpressora()));
        }

        public void AdicionarPreVendaFila(Objetos.Impressao impressao)
        {
            // Reads impressao.venda.nomeVendedor, so a pre-sale also needs venda set before it can
            // be queued.
            log.Info(string.Format("PreVenda => {0} - Impressora => {1}", impressao.venda.nomeVendedor, GetImpressora().GetType()));
            Gerenciador.AdicionarDocumentoFila(new TipoImpressao(TDocumento.PRE_VENDA, impressao, GetImpressora()));
        }
    }
}
