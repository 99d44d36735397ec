/*
 * Runs printing on one background thread that drains a shared in-memory queue.
 * IniciarMonitoramento must be called before AdicionarDocumentoFila, because it creates both the
 * thread and the list. The worker polls every second and takes documents first-in first-out under
 * a lock on the list. For each document it calls the ImpressaoBase method that matches the
 * document type. The public imprimindo flag pauses dequeueing while true.
 */
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DrabeTo.Utils
{
    public static class Gerenciador
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static Thread monitoraImpressao;
        private static List<TipoImpressao> filaImpressao;

        /// <summary>
        /// While true, the worker stops taking documents. This class only reads it.
        /// </summary>
        public static bool imprimindo { get; set; }

        /// <summary>
        /// Realiza a inicialização da Thread para monitoramento da fila de impressão
        /// </summary>
        public static void IniciarMonitoramento()
        {
            // The thread and queue are created on the first call only, so later calls keep any
            // documents already queued.
            if (monitoraImpressao == null)
            {
                // As a background thread, the worker does not keep the process alive.
                monitoraImpressao = new Thread(ValidarFila) { IsBackground = true };
                filaImpressao = new List<TipoImpressao>();
            }

            // This check stops a second call from starting the already running thread again.
            if (!monitoraImpressao.IsAlive)
                monitoraImpressao.Start();
        }

        /// <summary>
        /// Controla a fila de impressão para que não duplique documentos sendo impressos
        /// </summary>
        private static void ValidarFila()
        {
            // monitoraImpressao.IsAlive is true while this method runs on that thread, so the loop
            // lasts as long as the process.
            do
            {
                // The whole queue is drained in one pass unless imprimindo turns true, which
                // leaves the rest for a later poll.
                while (!imprimindo && filaImpressao.Count > 0)
                {
                    log.Debug($"Documentos fila impressao => {filaImpressao.Count}");
                    TipoImpressao documentoAserImpresso;
                    // Only the take and remove are locked, so a slow printer does not block
                    // AdicionarDocumentoFila.
                    lock (filaImpressao)
                    {
                        //Captura o primeiro da fila
                        documentoAserImpresso = filaImpressao.First();
                        //Remove o Atual da Fila
                        filaImpressao.Remove(documentoAserImpresso);
                    }

                    try
                    {
                        // Each TDocumento maps to one printer call. An unknown type is only
                        // logged, and it is already out of the queue.
                        switch (documentoAserImpresso.tipo)
                        {
                            case TDocumento.CANCELAMENTO:
                                documentoAserImpresso.impressora.ImprimirCancelamento(documentoAserImpresso.impressao);
                                break;
                            case TDocumento.COMPROVANTE_PAGAMENTO:
                                documentoAserImpresso.impressora.ImprimirComprovantePagamento(documentoAserImpresso.impressao);
                                break;
                            case TDocumento.RESUMO_DIARIO:
                                documentoAserImpresso.impressora.ImprimirResumoDiario(documentoAserImpresso.impressao);
                                break;
                            case TDocumento.RG:
                                documentoAserImpresso.impressora.ImprimirRelatorioGerencial(documentoAserImpresso.impressao);
                                break;
                            case TDocumento.VENDA:
                                documentoAserImpresso.impressora.ImprimirVenda(documentoAserImpresso.impressao);
                                break;
                            case TDocumento.PRE_VENDA:
                                documentoAserImpresso.impressora.ImprimirPreVenda(documentoAserImpresso.impressao);
                                break;
                            default:
                                log.Info($"Tipo desconhecido => {documentoAserImpresso.tipo}");
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed print is logged and not queued again, and the loop moves on to
                        // the next document.
                        log.Error(ex);
                    }
                }
                //Realiza o controle de Tempo para validar a fila de impressão
                Thread.Sleep(1000);

            } while (monitoraImpressao.IsAlive);
        }

        /// <summary>
        /// Realiza adição de registro na fila de impressão
        /// </summary>
        /// <param name="tipoImpressao"></param>
        public static void AdicionarDocumentoFila(TipoImpressao tipoImpressao)
        {
            log.Debug($"Documentos na fila => {filaImpressao.Count} - Adicionado {tipoImpressao.tipo}");
            // This lock matches the one in ValidarFila, so adding and taking never change the list
            // at the same time.
            lock (filaImpressao)
                filaImpressao.Add(tipoImpressao);
            log.Debug($"Documentos na fila atualizada => {filaImpressao.Count}");
        }
    }
}
