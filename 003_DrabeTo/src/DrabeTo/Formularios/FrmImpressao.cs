/*
 * Draws receipt pages with GDI+ through PrintDocument and then blocks until the named printer's
 * queue has no job still printing. Each constructor fills only the fields that one PrintPage
 * handler reads. The matching public Imprimir method attaches that handler, sets the printer name,
 * calls Print, pauses and then calls MonitorarFilaImpressao. Only the NFC-e handler spans several
 * pages: it consumes conteudoImpressao page by page and draws the image, authorization block and
 * trailing lines on the last page. The other handlers draw everything on one page at fixed pixel
 * offsets.
 */
using DrabeTo.Entidades;
using DrabeTo.Excecoes;
using DrabeTo.Impressoes;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Printing;
using System.Threading;
using System.Windows.Forms;

namespace DrabeTo.Formularios
{
    public partial class FrmImpressao : Form
    {
        /// <summary>
        /// Printer name. It is given to PrinterSettings.PrinterName and compared with each queue's
        /// FullName, so both must match exactly for the queue wait to find the printer.
        /// </summary>
        private string impressora;
        private string conteudo;
        /// <summary>
        /// Font size in points, read by ImprimeTexto.
        /// </summary>
        private float tamanho;
        private bool negrito;
        /// <summary>
        /// Main image drawn by every image handler; the SAT layout also uses its Height to place
        /// the repeated block when cancelamento is set.
        /// </summary>
        private Image imagem;
        /// <summary>
        /// Drawn only by the SAT handler, at the left edge and 45 px above the main image.
        /// </summary>
        private Image imagemCodigoBarras;
        private TSolucao tipoSolucao;
        /// <summary>
        /// In ImprimeQRCode with SAT, true draws the image at x = 0 instead of x = 50.
        /// </summary>
        private bool codigoBarras;
        private Venda venda;
        /// <summary>
        /// The NFC-e handler overwrites this field at each page break with the lines still to
        /// print, so the next PrintPage call starts where the previous page stopped.
        /// </summary>
        private List<Objetos.RegistroImpressaoSpool> conteudoImpressao;
        /// <summary>
        /// Lines drawn below the authorization block on the final NFC-e page, 15 px apart.
        /// </summary>
        private List<Objetos.RegistroImpressaoSpool> conteudoImpressaoPosQRCode;
        /// <summary>
        /// Set from the danfeCancelamento argument. It hides the protocol lines and pushes the
        /// NFC-e number down, so the lines that follow keep the same positions.
        /// </summary>
        private bool ocultarProtocoloAutorizacao;
        /// <summary>
        /// Makes the SAT handler draw the last two content lines and both images a second time,
        /// below the first copy.
        /// </summary>
        private bool cancelamento;

        public FrmImpressao()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// Supplies the whole text and font size that ImprimeTexto draws.
        /// </summary>
        public FrmImpressao(string impressora, string conteudo, float tamanho)
        {
            this.impressora = impressora;
            this.conteudo = conteudo;
            this.tamanho = tamanho;
        }

        /// <summary>
        /// Supplies the lines that ImprimeDocumento draws, with no images.
        /// </summary>
        public FrmImpressao(List<Objetos.RegistroImpressaoSpool> conteudo, string impressora)
        {
            this.impressora = impressora;
            this.conteudoImpressao = conteudo;
        }

        /// <summary>
        /// Supplies the SAT layout data used by ImprimirImagemDocumentoSpoolSat: the sale, both
        /// images, the lines and the cancellation flag.
        /// </summary>
        public FrmImpressao(Venda venda, string impressora, Image imagem, Image imagemCodigoBarras, List<Objetos.RegistroImpressaoSpool> conteudo, bool cancelamento)
        {
            this.impressora = impressora;
            this.venda = venda;
            this.imagem = imagem;
            this.conteudoImpressao = conteudo;
            this.imagemCodigoBarras = imagemCodigoBarras;
            this.cancelamento = cancelamento;
        }

        /// <summary>
        /// Supplies the NFC-e layout data used by ImprimirImagemDocumentoSpool: the sale for the
        /// number, dates and protocol, and the lines before and after the image.
        /// </summary>
        public FrmImpressao(Venda venda, List<Objetos.RegistroImpressaoSpool> conteudo, List<Objetos.RegistroImpressaoSpool> conteudoPosQRCode, string impressora, Image imagem, float tamanho, bool danfeCancelamento)
        {
            this.impressora = impressora;
            this.venda = venda;
            this.imagem = imagem;
            this.tamanho = tamanho;
            this.conteudoImpressao = conteudo;
            this.conteudoImpressaoPosQRCode = conteudoPosQRCode;
            this.ocultarProtocoloAutorizacao = danfeCancelamento;
        }

        /// <summary>
        /// Supplies ImprimeQRCode, which draws only the image, at a position chosen from
        /// tipoSolucao and codigoBarras.
        /// </summary>
        public FrmImpressao(string impressora, Image imagem, TSolucao tipoSolucao, bool codigoBarras)
        {
            this.impressora = impressora;
            this.imagem = imagem;
            this.tipoSolucao = tipoSolucao;
            this.codigoBarras = codigoBarras;
        }

        public void ImprimirTextoSpool(bool negrito = true)
        {
            using (PrintDocument pd = new PrintDocument())
            {
                this.negrito = negrito;
                pd.PrintPage += new PrintPageEventHandler(ImprimeTexto);
                pd.PrinterSettings.PrinterName = this.impressora;
                pd.Print();
                Thread.Sleep(500);
            }

            this.MonitorarFilaImpressao();
        }

        /// <summary>
        /// Prints the image alone through ImprimeQRCode. It pauses 500 ms before polling the queue,
        /// so a job not yet listed by then is not waited for.
        /// </summary>
        public void ImprimirQRCodeSpool()
        {
            using (PrintDocument pd = new PrintDocument())
            {
                pd.PrintPage += new PrintPageEventHandler(ImprimeQRCode);
                pd.PrinterSettings.PrinterName = this.impressora;
                pd.Print();
                Thread.Sleep(500);
            }
            this.MonitorarFilaImpressao();
        }

        /// <summary>
        /// Prints conteudoImpressao as plain lines through ImprimeDocumento, then follows the same
        /// 700 ms pause and queue wait as the other image methods.
        /// </summary>
        public void ImprimirImagemDocumento()
        {
            using (PrintDocument pd = new PrintDocument())
            {
                pd.PrintPage += new PrintPageEventHandler(ImprimeDocumento);
                pd.PrinterSettings.PrinterName = this.impressora;
                pd.Print();
                Thread.Sleep(700);
            }
            this.MonitorarFilaImpressao();
        }

        /// <summary>
        /// Prints the SAT layout on one page, then pauses and waits for the queue.
        /// </summary>
        public void ImprimirImagemDocumentoSpoolSat()
        {
            using (PrintDocument pd = new PrintDocument())
            {
                pd.PrintPage += new PrintPageEventHandler(ImprimeDocumentoImagemSat);
                pd.PrinterSettings.PrinterName = this.impressora;
                pd.Print();
                Thread.Sleep(700);
            }
            this.MonitorarFilaImpressao();
        }

        /// <summary>
        /// Prints the NFC-e layout. Print returns only after every page the handler requests
        /// through HasMorePages has been spooled; then the method pauses and waits for the queue.
        /// </summary>
        public void ImprimirImagemDocumentoSpool()
        {
            using (PrintDocument pd = new PrintDocument())
            {
                pd.PrintPage += new PrintPageEventHandler(ImprimeDocumentoImagemNfce);
                pd.PrinterSettings.PrinterName = this.impressora;
                pd.Print();
                Thread.Sleep(700);
            }
            this.MonitorarFilaImpressao();
        }

        /// <summary>
        /// Finds the local queue whose FullName equals impressora and waits on every job listed in
        /// it, whoever submitted it. If no queue matches, the method returns at once.
        /// </summary>
        public void MonitorarFilaImpressao()
        {
            PrintServer pServer = new PrintServer();
            var queues = pServer.GetPrintQueues();
            foreach (System.Printing.PrintQueue p in queues)
            {
                if (p.FullName.Equals(this.impressora))
                {
                    // Refresh comes first, so the job collection is read from the queue's current
                    // state rather than its state when the queues were listed.
                    p.Refresh();
                    var jobs = p.GetPrintJobInfoCollection();
                    foreach (System.Printing.PrintSystemJobInfo jobinfo in jobs)
                    {
                        // Spins with no pause or time limit, blocking the calling thread until the
                        // job stops reporting IsPrinting. Jobs added after the snapshot are not
                        // waited for.
                        while (jobinfo.IsPrinting)
                        {
                            jobinfo.Refresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the whole text in one DrawString call, wrapped to the printable width. It requests
        /// no further page, so text past the printable height stays off the page.
        /// </summary>
        private void ImprimeTexto(object sender, PrintPageEventArgs e)
        {
            PrintDocument print = sender as PrintDocument;
            if (print != null)
            {
                using (Font font = new Font("Lucida Sans Typewriter Regular", this.tamanho, FontStyle.Regular))
                {
                    using (SolidBrush brush = new SolidBrush(Color.Black))
                    {
                        e.Graphics.DrawString(this.conteudo, font, brush, new RectangleF(0, 0, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                    }
                }
            }
        }

        private void ImprimeDocumentoImagemSat(object sender, PrintPageEventArgs e)
        {
            PrintDocument print = sender as PrintDocument;
            if (print != null)
            {
                Spooler spooler = new Spooler();
                spooler.SetNumeroColunas(40);
                string conteudo = string.Empty;
                spooler.GetClienteSpooler(ref conteudo, this.venda, false, false);
                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    using (Bitmap canvasWrite = new Bitmap(Convert.ToInt32(Math.Truncate(this.imagem.Width * 2.5)), 500))
                    {
                        using (Graphics img = Graphics.FromImage(canvasWrite))
                        {
                            int pos = 0;
                            foreach (var item in this.conteudoImpressao)
                            {
                                e.Graphics.DrawString(item.conteudo, item.fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                // Fixed 10 px pitch whatever each item's font; 20 lines leave pos
                                // at 200, and the +5 below makes it 205.
                                pos += 10;
                            }
                            pos += 5;
                            // With pos 205 the barcode starts at y 205 and the main image at y
                            // 250.
                            e.Graphics.DrawImage(this.imagemCodigoBarras, 0, pos);
                            e.Graphics.DrawImage(imagem, 50, pos + 45);
                            if (this.cancelamento)
                            {
                                // Moves past the main image plus 65 px. With pos 205 and an image
                                // 180 px high, the repeated lines land at 450 and 460 and the
                                // second barcode at 475. At least two content lines are required,
                                // or the indexing throws.
                                pos += imagem.Height + 65;
                                e.Graphics.DrawString(this.conteudoImpressao[this.conteudoImpressao.Count - 2].conteudo, this.conteudoImpressao[this.conteudoImpressao.Count - 2].fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                pos += 10;
                                e.Graphics.DrawString(this.conteudoImpressao[this.conteudoImpressao.Count - 1].conteudo, this.conteudoImpressao[this.conteudoImpressao.Count - 1].fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                pos += 15;
                                e.Graphics.DrawImage(this.imagemCodigoBarras, 0, pos);
                                e.Graphics.DrawImage(imagem, 50, pos + 45);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paged NFC-e layout. Each call draws up to 71 lines and asks for another page while lines
        /// remain. The call that finishes the list adds the image, customer text, number,
        /// authorization data and trailing lines.
        /// </summary>
        private void ImprimeDocumentoImagemNfce(object sender, PrintPageEventArgs e)
        {
            PrintDocument print = sender as PrintDocument;
            if (print != null)
            {
                Spooler spooler = new Spooler();
                spooler.SetNumeroColunas(40);
                string conteudo = string.Empty;
                // Builds the customer text at 40 columns. The returned count of extra lines shifts
                // each authorization text down 4 px per line, e.g. 2 lines shift it by 8 px.
                int linhasAdicionaisCpf = spooler.GetClienteSpooler(ref conteudo, this.venda, false, false);
                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    using (var canvasWrite = new Bitmap(Convert.ToInt32(Math.Truncate(imagem.Width * 2.5)), 500))
                    {
                        using (Graphics img = Graphics.FromImage(canvasWrite))
                        {
                            int pos = 0;
                            // With an empty list nothing is drawn, not even the image, and no
                            // further page is requested.
                            if (this.conteudoImpressao.Count > 0)
                            {
                                List<Objetos.RegistroImpressaoSpool> conteudosRestantes = new List<Objetos.RegistroImpressaoSpool>();
                                // Working copy from which each drawn line is removed. After a page
                                // break it becomes the new conteudoImpressao.
                                conteudosRestantes.AddRange(this.conteudoImpressao);
                                foreach (var item in this.conteudoImpressao)
                                {
                                    e.Graphics.DrawString(item.conteudo, item.fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                    pos += 10;
                                    conteudosRestantes.Remove(item);
                                    // Breaks once 71 lines are on the page, reaching 710 px at 10
                                    // px each. For example, 150 lines print as pages of 71, 71 and
                                    // 8, and only the third page gets the image block.
                                    if ((this.conteudoImpressao.Count - conteudosRestantes.Count) > 70)
                                    {
                                        break;
                                    }

                                }
                                if ((this.conteudoImpressao.Count - conteudosRestantes.Count) > 70 && conteudosRestantes.Count > 0)
                                {
                                    this.conteudoImpressao = conteudosRestantes;
                                    e.HasMorePages = true;
                                }
                                else
                                {
                                    foreach (var item in conteudosRestantes)
                                    {
                                        e.Graphics.DrawString(item.conteudo, item.fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                        pos += 10;
                                    }
                                    e.HasMorePages = false;
                                    pos += 5;
                                    // Image at the left edge. The customer text and authorization
                                    // lines use a column from x = 124 and are positioned from this
                                    // same pos.
                                    e.Graphics.DrawImage(this.imagem, 0, pos);
                                    Font fonte = new Font("Lucida Sans Typewriter Regular", 6.25f, FontStyle.Regular);
                                    e.Graphics.DrawString(conteudo, fonte, brush, new RectangleF(124, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                    // Both branches reach the same end point. With the protocol
                                    // shown: number at pos+45, protocol at +70, date at +95. With
                                    // it hidden: number at +70, date still at +95. The trailing
                                    // lines start at +130 either way.
                                    pos += this.ocultarProtocoloAutorizacao ? 70 : 45;
                                    fonte = new Font("Lucida Sans Typewriter Regular", 6.5f, FontStyle.Regular);
                                    // Number padded to nine digits, e.g. 1234 prints as 000001234.
                                    // QUEBRA puts the issue time on a second line.
                                    e.Graphics.DrawString($"NFC-e nº: {venda.serieDocumento.numero.ToString().PadLeft(9, '0')} Série: {venda.serieDocumento.serie}{Constantes.QUEBRA}Emissão: {venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}", fonte, brush, new RectangleF(124, linhasAdicionaisCpf == 0 ? pos : pos + (linhasAdicionaisCpf * 4), print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                    // When the protocol is hidden, the authorization date is drawn
                                    // in this Arial 7 font. Otherwise the font is set back to
                                    // Lucida 6.5 after the protocol is drawn.
                                    fonte = new Font("Arial", 7, FontStyle.Regular);
                                    pos += 25;
                                    if (!this.ocultarProtocoloAutorizacao)
                                    {
                                        e.Graphics.DrawString($"Protocolo de autorização:{Constantes.QUEBRA}{venda.protocoloAutorizacao}", fonte, brush, new RectangleF(124, linhasAdicionaisCpf == 0 ? pos : pos + (linhasAdicionaisCpf * 4), print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                        fonte = new Font("Lucida Sans Typewriter Regular", 6.5f, FontStyle.Regular);
                                        pos += 25;
                                    }
                                    // Convert.ToDateTime parses with the current culture and
                                    // throws FormatException from inside the print handler if the
                                    // stored value does not parse.
                                    e.Graphics.DrawString($"Data de autorização:{Constantes.QUEBRA}{Convert.ToDateTime(venda.dataAutorizacaoXml).ToString(Constantes.FORMATO_DATA_HORA)}", fonte, brush, new RectangleF(124, linhasAdicionaisCpf == 0 ? pos : pos + (linhasAdicionaisCpf * 4), print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                    pos += 35;
                                    // Trailing lines use a 15 px pitch, wider than the 10 px used
                                    // for the body lines.
                                    foreach (var item in this.conteudoImpressaoPosQRCode)
                                    {
                                        e.Graphics.DrawString(item.conteudo, item.fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                        pos += 15;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ImprimeDocumento(object sender, PrintPageEventArgs e)
        {
            PrintDocument print = sender as PrintDocument;

            if (print != null)
            {
                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    using (Bitmap canvasWrite = new Bitmap(this.conteudoImpressao.Count * 10, 400))
                    {
                        using (Graphics img = Graphics.FromImage(canvasWrite))
                        {
                            int pos = 0;
                            foreach (var item in this.conteudoImpressao)
                            {
                                e.Graphics.DrawString(item.conteudo, item.fonte, brush, new RectangleF(0, pos, print.DefaultPageSettings.PrintableArea.Width, print.DefaultPageSettings.PrintableArea.Height));
                                pos += 10;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the image by solution type: SAT with a barcode at (0, 0), SAT without one at (50,
        /// 0), and any other solution at (70, 10).
        /// </summary>
        private void ImprimeQRCode(object sender, PrintPageEventArgs e)
        {
            if (sender is PrintDocument)
            {
                if (TSolucao.SAT.Equals(this.tipoSolucao))
                {
                    if (this.codigoBarras)
                    {
                        e.Graphics.DrawImage(imagem, 0, 0);
                    }
                    else
                    {
                        e.Graphics.DrawImage(imagem, 50, 0);
                    }
                }
                else
                {
                    e.Graphics.DrawImage(imagem, 70, 10);
                }
            }
        }
    }
}
