/*
 * Turns sale, cancellation, payment-receipt, management-report, daily-summary and pre-sale data
 * into lists of RegistroImpressaoSpool lines and hands each list to an FrmImpressao instance,
 * which prints it to the printer named in Configurar. Every public Imprimir method raises
 * Gerenciador.imprimindo, resets the shared column width and solution type, and builds the
 * document from header, identification, body and fiscal blocks in a fixed order. The shared
 * numeroColunas field is set and reset by many helpers, so later lines use whatever width the
 * previous helper left. SAT documents end with a QR code and a barcode image. NFC-e documents are
 * split into content before and after the QR code. On any exception the job is logged, the paper
 * is fed and cut, and the busy flag is cleared.
 */
using DrabeTo.Entidades;
using DrabeTo.Formularios;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using DradaRen.Objetos;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Printing;
using QuadeNo.Impressoes;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DrabeTo.Impressoes
{
    /// <summary>
    /// Spool-based printer driver: every document is assembled in memory and then printed as one
    /// FrmImpressao job, unless a CORTAR_PAPEL marker splits it into several jobs.
    /// </summary>
    public class Spooler : ImpressaoBase
    {
        /// <summary>
        /// Printer queue name, copied from DadosImpressora.fabricante in Configurar. It is compared
        /// with PrintQueue.FullName in the paper-feed routines and passed to every FrmImpressao
        /// job.
        /// </summary>
        private string nomeImpressora;
        private DadosImpressora dadosImpressao;
        /// <summary>
        /// Chooses between the SAT and NFC-e layouts in the header, identification, item and
        /// payment helpers. It is assigned from impressao.detalhamento at the start of every print
        /// entry except ImprimirPreVenda.
        /// </summary>
        private TSolucao tipoSolucao;
        /// <summary>
        /// Running tax totals. FormatarValoresItem adds to them for each printed item,
        /// ImprimirVenda zeroes them before building a sale, and FormatarInformacaoTributos reads
        /// them in the contributor block.
        /// </summary>
        private decimal totalTributosEstadual;
        private decimal totalTributosFederal;
        private decimal totalTributosMunicipal;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Prints plain text through the form in one call. Bold is the default.
        /// </summary>
        private void ImprimirTexto(string conteudo, float tamanho, bool negrito = true)
        {
            FrmImpressao fm = new FrmImpressao(nomeImpressora, conteudo, tamanho);
            fm.ImprimirTextoSpool(negrito);
        }

        /// <summary>
        /// Prints a single image through the form. The current tipoSolucao is passed along with the
        /// image.
        /// </summary>
        private void ImprimirImagem(Image imagem, bool codigoBarras = false)
        {
            FrmImpressao fm = new FrmImpressao(nomeImpressora, imagem, tipoSolucao, codigoBarras);
            fm.ImprimirQRCodeSpool();
        }

        /// <summary>
        /// Prints an accumulated line list as one document. Every flush point of the builders below
        /// goes through here, including the CORTAR_PAPEL splits.
        /// </summary>
        private void ImprimirImagemDocumento(List<RegistroImpressaoSpool> conteudo)
        {
            FrmImpressao fm = new FrmImpressao(conteudo, nomeImpressora);
            fm.ImprimirImagemDocumento();
        }

        /// <summary>
        /// Prints a SAT extract: the text lines plus the QR code and barcode images. The
        /// cancelamento flag is forwarded to the form.
        /// </summary>
        private void ImprimirImagemQrCodeSat(Venda venda, Image imagemQrCode, Image imagemCodigoBarras, List<RegistroImpressaoSpool> conteudo, bool cancelamento = false)
        {
            FrmImpressao fm = new FrmImpressao(venda, nomeImpressora, imagemQrCode, imagemCodigoBarras, conteudo, cancelamento);
            fm.ImprimirImagemDocumentoSpoolSat();
        }

        /// <summary>
        /// Prints an NFC-e DANFE in three parts: conteudo before the QR image, the image itself,
        /// and conteudoPosQRCode after it. danfeCancelamento is forwarded to the form.
        /// </summary>
        private void ImprimirImagemQrCodeNfce(Venda venda, Image imagem, List<RegistroImpressaoSpool> conteudo, List<RegistroImpressaoSpool> conteudoPosQRCode, bool danfeCancelamento = false, bool codigoBarras = false)
        {
            FrmImpressao fm = new FrmImpressao(venda, conteudo, conteudoPosQRCode, nomeImpressora, imagem, 5, danfeCancelamento);
            fm.ImprimirImagemDocumentoSpool();
        }

        /// <summary>
        /// Returns an empty string passed through AlinharEsquerda at the current numeroColunas
        /// width. It is appended to the "SEM VALOR FISCAL" line to add a blank line after it.
        /// </summary>
        private string PularLinha()
        {
            return Funcoes.AlinharEsquerda(string.Empty, numeroColunas);
        }
        /// <summary>
        /// Must run before any print call. It stores the printer name and data and starts the
        /// Gerenciador monitor.
        /// </summary>
        public override void Configurar(DadosImpressora dados)
        {
            nomeImpressora = dados.fabricante;
            dadosImpressao = dados;
            Gerenciador.IniciarMonitoramento();
            log.Info($"Impressora => {nomeImpressora}");
        }

        public override ImpressaoBase GetImpressora()
        {
            return this;
        }

        /// <summary>
        /// Builds the NFC-e cancellation DANFE. The steps are: fixed cancellation lines, header,
        /// identification, totals, closing cancellation lines, fiscal and protocol data, a
        /// separator, and finally the QR code image with any paper-feed lines placed after it.
        /// </summary>
        public void ImprimirDanfeCancelamento(Impressao impressao)
        {
            List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
            // The width is fixed at 100 here because this method is also reached without going
            // through ImprimirCancelamento.
            numeroColunas = 100;

            // The same helper is called twice: with false before the header and with true after
            // the totals, so the cancellation notice frames the document.
            Funcoes.ObterInformacaoDanfeCancelamento(numeroColunas, ref conteudoImpressao, false);
            GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
            GetIdentificacaoDocumento(ref conteudoImpressao, impressao.venda.serieDocumento.numero);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Total bruto:", impressao.venda.totalItensVenda.ToString("0.00"), numeroColunas)));
            // Only one adjustment line is printed. If the sale has both a discount and a
            // surcharge, only the discount is shown.
            if (impressao.venda.valorDesconto > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Desconto:", impressao.venda.valorDesconto.ToString("0.00"), numeroColunas)));
            }
            else if (impressao.venda.valorAcrescimo > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Acréscimo:", impressao.venda.valorAcrescimo.ToString("0.00"), numeroColunas)));
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Total líquido:", impressao.venda.totalLiquido.ToString("0.00"), numeroColunas)));
            // Closing cancellation block. It must come after "Total líquido" so the notice follows
            // the totals.
            Funcoes.ObterInformacaoDanfeCancelamento(numeroColunas, ref conteudoImpressao, true);
            ImprimirDadosFiscaisDanfeCancelamento(impressao, ref conteudoImpressao);

            Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50, false), fontedadosConsumidor, false));
            List<RegistroImpressaoSpool> conteudoPosQRCode = new List<RegistroImpressaoSpool>();
            // When advancing paper is configured, two CR LF pairs and a "." entry are queued after
            // the QR code, so the feed happens below the image.
            if (impressao.dadosImpressora.avancarPapel)
            {
                conteudoPosQRCode.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                conteudoPosQRCode.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                conteudoPosQRCode.Add(new RegistroImpressaoSpool($".", false));
            }
            // The QR code is 120x120 with the third argument 10, built from the NFC-e QR content.
            // Passing true as danfeCancelamento marks this as the cancellation layout.
            ImprimirImagemQrCodeNfce(impressao.venda, Funcoes.GerarImagemQRCode(120, 120, 10, Funcoes.GerarQRCODENFCe(impressao)), conteudoImpressao, conteudoPosQRCode, true);
        }

        /// <summary>
        /// Adds, in order: the homologation warning (homologation sale only), the consultation URL,
        /// a blank line, the formatted access key when one exists, and then the protocol lines.
        /// </summary>
        private void ImprimirDadosFiscaisDanfeCancelamento(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            // In homologation the first line is centered at 80 columns. The second line uses
            // numeroColunas and PularLinha adds a blank line after it.
            if (impressao.venda.emitidoHomologacao)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO", 80)));
                conteudoImpressao.Add(new RegistroImpressaoSpool($"{Funcoes.Centralizar("SEM VALOR FISCAL", numeroColunas)}{PularLinha()}"));
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("Consulte pela chave de acesso em", numeroColunas)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{impressao.detalhamento?.urlSefaz.Replace("http://", "")}", numeroColunas)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
            // A null chaveAutorizacao becomes an empty string before formatting. The key line is
            // then skipped if the result is blank.
            string chAutorizacao = Funcoes.FormatarChaveAutorizacao(impressao.venda?.chaveAutorizacao ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(chAutorizacao))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(chAutorizacao, 70)));
            }
            ImprimirDadosProtocoloCancelamento(impressao, ref conteudoImpressao);
        }

        /// <summary>
        /// Prints the NFC-e number, series and emission time, then the authorization and
        /// cancellation protocols, each only when it is not blank.
        /// </summary>
        private void ImprimirDadosProtocoloCancelamento(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            // The document number is zero-padded to 9 digits, so 123 prints as 000000123.
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"NFC-e {impressao.venda?.serieDocumento?.numero.ToString().PadLeft(9, '0')} Série {impressao.venda?.serieDocumento?.serie} {impressao.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}", 80)));
            if (!string.IsNullOrWhiteSpace(impressao.venda.protocoloAutorizacao))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Protocolo de autorização {impressao.venda.protocoloAutorizacao}", 80)));
            }
            if (!string.IsNullOrWhiteSpace(impressao.venda.protocoloCancelamento))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Protocolo de cancelamento {impressao.venda.protocoloCancelamento}", 80)));
            }
        }

        /// <summary>
        /// Cancellation entry point. Non-SAT solutions go to ImprimirDanfeCancelamento. SAT builds
        /// a cancellation extract with header, "Extrato" number plus the CANCELAMENTO line,
        /// customer, total and SAT details, then prints it with the QR code and barcode.
        /// </summary>
        public override void ImprimirCancelamento(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                // Busy flag read by Gerenciador. Every exit path below clears it again, including
                // the catch.
                Gerenciador.imprimindo = true;
                numeroColunas = 100;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                // Only an explicit SAT solution takes the extract branch. Every other TSolucao
                // value prints an NFC-e DANFE.
                if (!TSolucao.SAT.Equals(impressao.detalhamento.tipoSolucao))
                {
                    ImprimirDanfeCancelamento(impressao);
                }
                else
                {
                    List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
                    GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
                    // The third argument true adds the CANCELAMENTO line under the SAT title.
                    GetIdentificacaoDocumento(ref conteudoImpressao, impressao.venda.numeroCFe, true);
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("DADOS DO CUPOM FISCAL ELETRÔNICO CANCELADO", 65)));
                    // The sat flag true makes GetCliente print only the street of the address, not
                    // the full address.
                    GetCliente(impressao.venda, ref conteudoImpressao, true, true);
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("TOTAL R$", impressao.venda.totalLiquido.ToString("0.00"), 90)));
                    GetDetalhamentoSAT(impressao, ref conteudoImpressao);

                    if (impressao.dadosImpressora.avancarPapel)
                    {
                        conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                        conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                        conteudoImpressao.Add(new RegistroImpressaoSpool($".", false));
                    }
                    // SAT images are a 160x160 QR code (third argument 16) and a 280x33 barcode
                    // built from the access key, with an empty key when it is null.
                    ImprimirImagemQrCodeSat(impressao.venda, Funcoes.GerarImagemQRCode(160, 160, 16, Funcoes.GerarQRCODESAT(impressao.venda)), Funcoes.GerarImagemCodigoBarras(280, 33, impressao.venda?.chaveAutorizacao ?? string.Empty), conteudoImpressao, true);
                }
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                // On failure the error is logged, the paper is fed and cut through the raw printer
                // path, and the busy flag is released. The exception does not reach the caller.
                log.Error(ex);
                CortarPapel();
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Prints a non-fiscal card payment receipt. Free-text lines from documentoVinculado are
        /// appended after the fixed block, and each CORTAR_PAPEL entry prints what has accumulated
        /// so far as a separate document.
        /// </summary>
        public override void ImprimirComprovantePagamento(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                numeroColunas = 100;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                // A null line list is replaced by an empty one, so the foreach below prints
                // nothing instead of throwing.
                impressao.detalhamento.documentoVinculado.conteudoImpressao = impressao.detalhamento.documentoVinculado.conteudoImpressao != null ? impressao.detalhamento.documentoVinculado.conteudoImpressao : new List<string>();
                List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
                GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
                // The customer block is only printed when a cliente object exists.
                if (impressao.venda.cliente != null)
                {
                    GetCliente(impressao.venda, ref conteudoImpressao, false, false);
                }
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
                // From here on the width is 80. The fixed lines that pass 90, 94 or 105 use those
                // literal widths instead.
                numeroColunas = 80;
                // This FormatarLinha overload takes three text parts plus a width: the emission
                // time, the CDC number and the document description.
                conteudoImpressao.Add(new RegistroImpressaoSpool($"{Funcoes.FormatarLinha(impressao.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA), $"CDC:{impressao.detalhamento.documentoVinculado.cdc}", Funcoes.ObterDescricaoDocumento(impressao.venda, tipoSolucao), numeroColunas)}"));
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL", 90)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("COMPROVANTE CRÉDITO OU DÉBITO", numeroColunas)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(impressao.detalhamento.documentoVinculado.formaPagamento, 105)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(string.Empty, numeroColunas)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Valor do pagamento R$", impressao.detalhamento.documentoVinculado.valorPagamento.ToString("0.00"), 90)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Quantidade de parcelas:", impressao.detalhamento.documentoVinculado.quantidadeParcelas.ToString(), 94)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(string.Empty, numeroColunas)));

                // Each stored line is routed in this order: first checked with CentralizarLinha
                // (centered if true), then compared with CORTAR_PAPEL (flush), and otherwise
                // left-aligned. The text is trimmed in both printed branches.
                foreach (string conteudo in impressao.detalhamento.documentoVinculado.conteudoImpressao)
                {
                    if (Funcoes.CentralizarLinha(conteudo))
                    {
                        conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(conteudo?.Trim(), numeroColunas)));
                    }
                    else if ("CORTAR_PAPEL".Equals(conteudo))
                    {
                        // Flushes the buffer as one printed document and starts a fresh list for
                        // the lines after the marker.
                        ImprimirImagemDocumento(conteudoImpressao);
                        conteudoImpressao = new List<RegistroImpressaoSpool>();
                    }
                    else
                    {
                        conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda(conteudo?.Trim(), numeroColunas)));
                    }
                }
                // Prints whatever remains after the last marker. If the marker was the final line,
                // this list is empty.
                ImprimirImagemDocumento(conteudoImpressao);
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Prints a management report. It uses a fixed header, the emission/GRG/COO line and the
        /// report title, then one output line per registro, where colunas[0] can also be a
        /// CORTAR_PAPEL or LINHA_TRACEJADA marker.
        /// </summary>
        public override void ImprimirRelatorioGerencial(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                numeroColunas = 100;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
                Funcoes.Centralizar(impressao?.detalhamento.empresa.nomeFantasia, numeroColunas);
                GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
                DocumentoVinculado documentoVinculado = impressao.detalhamento.documentoVinculado;
                // Emission time, GRG and COO go on one line. This FormatarLinha overload takes a
                // trailing false flag.
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha(documentoVinculado.emissao.ToString(Constantes.FORMATO_DATA_HORA), $"GRG:{documentoVinculado.grg}", $"COO:{documentoVinculado.coo}", 80, false)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
                // The column width changes three times in this method: 100 for the header, 92 for
                // the "not fiscal" line, and 50 for the report rows.
                numeroColunas = 92;
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL", numeroColunas)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(documentoVinculado.tituloRelatorio, 110)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
                numeroColunas = 50;
                Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);
                // colunas[0] is read before any count check, so a registro with an empty colunas
                // list throws. The catch then logs the error and cuts the paper.
                foreach (RegistroImpressao registroImpressao in documentoVinculado.registros)
                {
                    switch (registroImpressao.colunas[0])
                    {
                        // Prints everything gathered so far and continues with a new list, so one
                        // report can come out as several printed parts.
                        case "CORTAR_PAPEL":
                            ImprimirImagemDocumento(conteudoImpressao);
                            conteudoImpressao = new List<RegistroImpressaoSpool>();
                            break;
                        case "LINHA_TRACEJADA":
                            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fontedadosConsumidor, false));
                            break;
                        default:
                            // Two or three columns go through the matching FormatarLinha overload
                            // at width 50. Any other count prints only the first column,
                            // left-aligned at 100, and the rest is dropped.
                            switch (registroImpressao.colunas.Count)
                            {
                                case 2:
                                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha(registroImpressao.colunas[0], registroImpressao.colunas[1], numeroColunas), fontedadosConsumidor, false));
                                    break;
                                case 3:
                                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha(registroImpressao.colunas[0], registroImpressao.colunas[1], registroImpressao.colunas[2], numeroColunas), fontedadosConsumidor, false));
                                    break;
                                default:
                                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda(registroImpressao.colunas[0], 100), false));
                                    break;
                            }
                            break;
                    }
                }
                // When advancing paper is configured, two CR LF pairs and a "." entry are queued
                // after the content.
                if (impressao.dadosImpressora.avancarPapel)
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                    conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                    conteudoImpressao.Add(new RegistroImpressaoSpool($".", false));
                }
                ImprimirImagemDocumento(conteudoImpressao);

                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Prints the daily summary. The sequence is: header, emission/PDV/COO line, title,
        /// movement date, then four blocks in order: totalizers, payment methods, ICMS, and
        /// non-fiscal totalizers.
        /// </summary>
        public override void ImprimirResumoDiario(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
                Gerenciador.imprimindo = true;
                numeroColunas = 100;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
                // The PDV number is zero-padded to 3 digits, so PDV 7 prints as 007. Dates use the
                // dd/MM/yyyy pattern.
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Emissão:{string.Format("{0:dd/MM/yyyy}", impressao.movimentoDiario.dataEmissao)}", $"PDV:{impressao.numeroPdv.ToString().PadLeft(3, '0')}", $"COO:{impressao.movimentoDiario.contadores.cooReducaoZ}", 80)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"MOVIMENTO DIÁRIO ({tipoSolucao})", numeroColunas)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Movimento do dia: {string.Format("{0:dd/MM/yyyy}", impressao.movimentoDiario.dataAbertura)}", numeroColunas)));

                // GetTotalizadores sets numeroColunas to 48, and the three blocks after it keep
                // that width because nothing resets it.
                GetTotalizadores(impressao, ref conteudoImpressao);
                GetMeiosPagamento(impressao, ref conteudoImpressao);
                GetIcms(impressao, ref conteudoImpressao);
                GetTotalizadoresNaoFiscais(impressao, ref conteudoImpressao);

                if (impressao.dadosImpressora.avancarPapel)
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                    conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                    conteudoImpressao.Add(new RegistroImpressaoSpool($".", false));
                }
                ImprimirImagemDocumento(conteudoImpressao);
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Prints a SAT extract or an NFC-e DANFE for a sale. When two copies are requested, it
        /// queues a second job for the same Impressao after clearing the two-copy flag.
        /// </summary>
        public override void ImprimirVenda(Impressao impressao)
        {
            try
            {
                List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                // Tax totals are cleared per sale because FormatarValoresItem only adds to them.
                // Without this reset, values from the previous sale would carry over.
                totalTributosEstadual = totalTributosFederal = totalTributosMunicipal = 0;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                numeroColunas = 100;
                GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
                // The document number comes from numeroCFe for SAT and from serieDocumento.numero
                // for NFC-e.
                if (TSolucao.SAT.Equals(tipoSolucao))
                {
                    GetIdentificacaoDocumento(ref conteudoImpressao, impressao.venda.numeroCFe);
                    ImprimirSAT(ref conteudoImpressao, impressao);
                }
                else
                {
                    GetIdentificacaoDocumento(ref conteudoImpressao, impressao.venda.serieDocumento.numero);
                    ImprimirNFCe(ref conteudoImpressao, impressao);
                }
                // The second copy is requested by re-queueing. imprimeDuasVias is cleared first,
                // so the re-queued job prints once and does not queue again.
                if (impressao.imprimeDuasVias)
                {
                    viaConsumidor = false;
                    impressao.imprimeDuasVias = false;

                    // The 7000 ms pause is taken before queueing the second copy.
                    Thread.Sleep(7000);//Espera a impressão para não sobrepor
                    AdicionarVendaFila(impressao);
                }
                // A 2000 ms pause runs after every sale, before the busy flag is released.
                Thread.Sleep(2000);
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Prints a table-check pre-sale, which is not a fiscal document. The layout is: header,
        /// copy label, disclaimer, customer, items with pre-sale formatting, contributor lines, and
        /// the disclaimer again. A second copy is re-queued as the establishment copy.
        /// </summary>
        public override void ImprimirPreVenda(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                List<RegistroImpressaoSpool> conteudoImpressao = new List<RegistroImpressaoSpool>();
                // Any viaImpressao other than ESTABELECIMENTO counts as the customer copy, and
                // this picks the label printed below.
                bool viaCliente = !TViaImpressao.ESTABELECIMENTO.Equals(impressao.venda.viaImpressao);
                numeroColunas = 100;
                Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);

                GetCabecalho(impressao?.detalhamento.empresa, conteudoImpressao);
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{(viaCliente ? " Via Consumidor" : "Via Estabelecimento")}", numeroColunas)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Conferência de Mesa {impressao.venda.identificacaoObservacaoFisco}", 90)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fontedadosConsumidor, false));

                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL - NÃO É VÁLIDO COMO", 75)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("RECIBO E COMO GARANTIA DE MERCADORIA", 75)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("NÃO COMPROVA PAGAMENTO", 85)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fontedadosConsumidor, false));

                // The pre-sale passes true to GetItens and GetInformacaoContribuinte. This shows
                // cancelled items marked as such, omits the tax column, and skips the tax summary.
                GetCliente(impressao.venda, ref conteudoImpressao, false);
                GetItens(impressao.venda, ref conteudoImpressao, true);
                GetInformacaoContribuinte(impressao.venda, ref conteudoImpressao, true);

                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL - NÃO É VÁLIDO COMO", 75)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("RECIBO E COMO GARANTIA DE MERCADORIA", 75)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("NÃO COMPROVA PAGAMENTO", 85)));

                if (impressao.dadosImpressora.avancarPapel)
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                    conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                    conteudoImpressao.Add(new RegistroImpressaoSpool($".", false));
                }
                // The whole pre-sale is printed before the second copy is queued, so the two jobs
                // never share a buffer.
                ImprimirImagemDocumento(conteudoImpressao);

                if (impressao.imprimeDuasVias)
                {
                    viaConsumidor = false;
                    impressao.imprimeDuasVias = false;
                    // Setting the copy to ESTABELECIMENTO makes the queued copy print "Via
                    // Estabelecimento". Clearing imprimeDuasVias stops it from queueing a third
                    // copy.
                    impressao.venda.viaImpressao = TViaImpressao.ESTABELECIMENTO;
                    AdicionarPreVendaFila(impressao);
                }

                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Error-path paper cut. It finds the queue whose FullName equals nomeImpressora, waits for
        /// each job there to stop printing, then sends two CR LF pairs and the cut sequence as raw
        /// strings.
        /// </summary>
        private void CortarPapel()
        {
            StringBuilder cutCommand = new StringBuilder();

            // The cut sequence is the ESC character (27) followed by 'm' (109).
            cutCommand.Append((char)27);
            cutCommand.Append((char)109);
            // Every local print queue is listed, and only the queue whose FullName exactly matches
            // the configured name is examined.
            PrintServer servidorImpressao = new PrintServer();
            foreach (PrintQueue queue in servidorImpressao.GetPrintQueues())
            {
                if (queue.FullName.Equals(nomeImpressora))
                {
                    queue.Refresh();
                    foreach (PrintSystemJobInfo job in queue.GetPrintJobInfoCollection())
                    {
                        // Busy-waits with Refresh until the job reports it is no longer printing.
                        // There is no timeout, so a job that never finishes blocks here.
                        while (job.IsPrinting)
                        {
                            job.Refresh();
                        }
                    }
                }
            }
            // The feeds are sent through RawPrinterHelper, outside the FrmImpressao spool path.
            RawPrinterHelper.SendStringToPrinter(nomeImpressora, "\r\n\r\n");
            RawPrinterHelper.SendStringToPrinter(nomeImpressora, "\r\n\r\n");
            RawPrinterHelper.SendStringToPrinter(nomeImpressora, cutCommand.ToString());
        }

        /// <summary>
        /// Same wait on the matching queue as CortarPapel, but it only sends the two CR LF pairs,
        /// with no cut sequence.
        /// </summary>
        private void AvancarPapel()
        {
            PrintServer servidorImpressao = new PrintServer();
            foreach (PrintQueue queue in servidorImpressao.GetPrintQueues())
            {
                if (queue.FullName.Equals(nomeImpressora))
                {
                    queue.Refresh();
                    foreach (PrintSystemJobInfo job in queue.GetPrintJobInfoCollection())
                    {
                        while (job.IsPrinting)
                        {
                            job.Refresh();
                        }
                    }
                }
            }
            RawPrinterHelper.SendStringToPrinter(nomeImpressora, "\r\n\r\n");
            RawPrinterHelper.SendStringToPrinter(nomeImpressora, "\r\n\r\n");
        }

        /// <summary>
        /// Prints the SANGRIA and SUPRIMENTO lines with their accumulated values and their sum. The
        /// id and description come from the matching totaisNaoFiscais entries, and the amounts come
        /// from totalSangriaSuprimento.
        /// </summary>
        private void GetTotalizadoresNaoFiscais(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            Font fonte = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("TOTALIZADORES NÃO FISCAIS", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Nº  Operação:", "Valor Acumulado (R$)", numeroColunas)));
            // Defaults built only from a description, so each line still prints when the totals
            // list has no matching entry.
            var sangria = new TotalizadorNaoFiscal("Sangria");
            var suprimento = new TotalizadorNaoFiscal("Suprimento");
            // Descriptions are compared after ToUpper, so "Sangria" matches. When several entries
            // match, the last one wins.
            foreach (TotalizadorNaoFiscal totalNaoFiscal in impressao.totais.totaisNaoFiscais)
            {
                if ("SANGRIA".Equals(totalNaoFiscal.descricao.ToUpper()))
                {
                    sangria = totalNaoFiscal;
                }
                else if ("SUPRIMENTO".Equals(totalNaoFiscal.descricao.ToUpper()))
                {
                    suprimento = totalNaoFiscal;
                }
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"{sangria.id}  {sangria.descricao}", $"{Funcoes.FormatarDecimal(impressao.totais.totalSangriaSuprimento.totalSangria, Constantes.NUMERO_DECIMAIS_VALOR)}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"{suprimento.id}  {suprimento.descricao}", $"{Funcoes.FormatarDecimal(impressao.totais.totalSangriaSuprimento.totalSuprimento, Constantes.NUMERO_DECIMAIS_VALOR)}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fonte, false));
            // The non-fiscal total is suprimento plus sangria. For example, 100.00 and 50.00 give
            // 150.00.
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Total Operações Não Fiscais", $"{Funcoes.FormatarDecimal(impressao.totais.totalSangriaSuprimento.totalSuprimento + impressao.totais.totalSangriaSuprimento.totalSangria, Constantes.NUMERO_DECIMAIS_VALOR)}", numeroColunas), fonte, false));
        }

        /// <summary>
        /// Prints one line per tax rate with its calculation base and tax, then the totals of both,
        /// then the non-taxed amounts stored in movimentoDiario.icms.
        /// </summary>
        private void GetIcms(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            Font fonte = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("ICMS", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Totalizador:", "Base Cálculo", "Imposto (R$)", numeroColunas), fonte, false));
            decimal valorBaseCalculo;
            decimal valorIcms;
            valorBaseCalculo = valorIcms = 0;
            foreach (AliquotaMovimentoDiario aliquotaMovimentoDiario in impressao.movimentoDiario.aliquotas)
            {
                // The tax is the rate percentage applied to the base. For example, rate 18 on a
                // base of 200.00 gives 18 / 100 * 200 = 36.00.
                decimal imposto = aliquotaMovimentoDiario.aliquota.valor / 100 * aliquotaMovimentoDiario.baseCalculo;
                // The label is the id padded to 2 digits, then "T", then the rate padded to 2
                // characters and "%". For example, id 1 with rate 7 prints "01T07%".
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"{aliquotaMovimentoDiario.aliquota.id.ToString().PadLeft(2, '0')}T{aliquotaMovimentoDiario.aliquota.valor.ToString().PadLeft(2, '0')}%", $"{Funcoes.FormatarDecimal(aliquotaMovimentoDiario.baseCalculo, Constantes.NUMERO_DECIMAIS_VALOR)}", $"{Funcoes.FormatarDecimal(imposto, Constantes.NUMERO_DECIMAIS_VALOR)}", numeroColunas), fonte, false));
                valorBaseCalculo += aliquotaMovimentoDiario.baseCalculo;
                valorIcms += imposto;
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Total ICMS:", $"{Funcoes.FormatarDecimal(valorBaseCalculo, Constantes.NUMERO_DECIMAIS_VALOR)}", $"{Funcoes.FormatarDecimal(valorIcms, Constantes.NUMERO_DECIMAIS_VALOR)}", numeroColunas), fonte, false));
            // The non-taxed lines print the stored icms values directly. They are not summed.
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Não Tributados", "Valor Acumulado (R$)", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Substituição =", $"{impressao.movimentoDiario.icms.valorSubstituicao.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Isento =", $"{impressao.movimentoDiario.icms.valorIsento.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Não Incidente =", $"{impressao.movimentoDiario.icms.valorNaoIncidente.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Outros =", $"{impressao.movimentoDiario.icms.valorOutros.ToString("0.00")}", numeroColunas), fonte, false));
        }

        /// <summary>
        /// Lists every payment method with its accumulated value from
        /// Funcoes.GetValorTotalTipoPagamento, with ids zero-padded to two digits (3 becomes 03).
        /// </summary>
        private void GetMeiosPagamento(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            Font fonte = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("MEIOS PAGAMENTO", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Nº:  Meio Pagamento:", "Valor Acumulado (R$)", numeroColunas), fonte, false));
            foreach (FormaPagamento formaPagamento in impressao.formasPagamento)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"{formaPagamento.id.ToString().PadLeft(2, '0')}   {formaPagamento.descricao}", $"{Funcoes.GetValorTotalTipoPagamento(formaPagamento, impressao)}", numeroColunas), fonte, false));
            }
        }

        /// <summary>
        /// Prints gross sales, cancellations, ICMS discount and surcharge, a separator, then net
        /// sales. It also leaves numeroColunas at 48 for the blocks that follow in
        /// ImprimirResumoDiario.
        /// </summary>
        private void GetTotalizadores(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            Font fonte = new Font("Lucida Console", 6.5F, FontStyle.Bold);
            numeroColunas = 48;
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("TOTALIZADORES", numeroColunas), fonte, false));
            fonte = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("VENDA BRUTA DIÁRIA:", $"{impressao.totais.totaisVendasMovimento.valorBruto.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("VENDAS CANCELADAS:", $"{impressao.movimentoDiario.icms.valorCancelamento.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("DESCONTO ICMS:", $"{impressao.movimentoDiario.icms.valorDesconto.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("ACRÉSCIMO ICMS:", $"{impressao.movimentoDiario.icms.valorAcrescimo.ToString("0.00")}", numeroColunas), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fonte, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("VENDA LÍQUIDA:", $"{impressao.totais.totaisVendasMovimento.valorLiquido.ToString("0.00")}", numeroColunas), fonte, false));
        }

        /// <summary>
        /// Adds operator, seller, DAV and PV messages and observations when they are not blank. For
        /// fiscal documents it then adds the tax summary built from the running totals, its source,
        /// and any exempted ICMS amount.
        /// </summary>
        private void GetInformacaoContribuinte(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao, bool preVenda = false)
        {
            if (!string.IsNullOrWhiteSpace(venda.nomeOperador))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Operador: {venda.nomeOperador}", 100)));
            }
            if (!string.IsNullOrWhiteSpace(venda.nomeVendedor))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Vendedor: {venda.nomeVendedor}", 100)));
            }
            // mensagemDav prints with no label. mensagemPv gets the "Romaneios:" prefix only on a
            // pre-sale.
            if (!string.IsNullOrWhiteSpace(venda.mensagemDav))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"{venda.mensagemDav}", 100)));
            }
            if (!string.IsNullOrWhiteSpace(venda.mensagemPv))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"{(preVenda ? "Romaneios:" : "")} {venda.mensagemPv}", 100)));
            }
            // If observacao exists, it takes the "Observações:" label and observacaoDavPv follows
            // unlabeled. Otherwise observacaoDavPv takes the label itself.
            if (!string.IsNullOrWhiteSpace(venda.observacao))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Observações: {venda.observacao}", 100)));
                if (!string.IsNullOrWhiteSpace(venda.observacaoDavPv))
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"{venda.observacaoDavPv}", 100)));
                }
            }
            else if (!string.IsNullOrWhiteSpace(venda.observacaoDavPv))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Observações: {venda.observacaoDavPv}", 100)));
            }
            // This must run after GetItens, because FormatarInformacaoTributos reads the totals
            // that GetItens accumulated.
            if (!preVenda)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(FormatarInformacaoTributos()));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Fonte: {venda.fonteTributos} (Conforme lei federal 12.741/2012)", 100)));
                if (venda.valorDesonerado > 0)
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"Valor ICMS Desonerado: {venda.valorDesonerado.ToString("0.00")}", 100)));
                }
            }
        }

        /// <summary>
        /// Builds the "Valor aprox trib" line from the federal, state and municipal running totals,
        /// left-aligned at 100.
        /// </summary>
        private string FormatarInformacaoTributos()
        {
            return Funcoes.AlinharEsquerda($"Valor aprox trib- Fed {Funcoes.FormatarValorMonetario(totalTributosFederal, false)} Est {Funcoes.FormatarValorMonetario(totalTributosEstadual, false)} Mun {Funcoes.FormatarValorMonetario(totalTributosMunicipal, false)}", 100);
        }

        /// <summary>
        /// Prints "CONSUMIDOR NÃO IDENTIFICADO" when there is no CPF/CNPJ or no cliente at all.
        /// Otherwise it prints the document type and number, the name, and the address: only the
        /// street for SAT, or the full street/number/complement/district/city line otherwise.
        /// </summary>
        public void GetCliente(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao, bool cancelamento, bool sat = false)
        {
            VendaCliente cliente = venda.cliente;
            // A null cliente and a blank cpfCnpj are treated the same way.
            if (string.IsNullOrWhiteSpace(cliente?.cpfCnpj))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("CONSUMIDOR NÃO IDENTIFICADO", 90)));
            }
            else
            {
                string nomeRazao = string.IsNullOrWhiteSpace(cliente.nomeRazao) ? string.Empty : cliente.nomeRazao.Trim();
                // The label is CNPJ only when the raw length equals Constantes.TAMANHO_CNPJ. Any
                // other length prints as CPF.
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"CONSUMIDOR {(Constantes.TAMANHO_CNPJ.Equals(cliente?.cpfCnpj?.Length) ? "CNPJ" : "CPF")}" + $" : {Funcoes.FormatarCPFCNPJ(cliente?.cpfCnpj)}", 80)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{nomeRazao}", 80)));
                if (!string.IsNullOrWhiteSpace(cliente.endereco))
                {
                    if (sat)
                    {
                        conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{cliente.endereco}", 80)));
                    }
                    else
                    {
                        conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{cliente.endereco}, {cliente.numero} - {cliente.complemento}, {cliente.bairro}, {cliente.cidade}", numeroColunas)));
                    }
                }
            }
        }

        /// <summary>
        /// String-building variant of GetCliente, written into conteudoImpressao by ref. It returns
        /// how many "\r\n" sequences the aligned address lines contain. That count is 0 for an
        /// unidentified consumer, for SAT, or for a missing address.
        /// </summary>
        public int GetClienteSpooler(ref string conteudoImpressao, Venda venda, bool cancelamento, bool sat = false)
        {
            int qtdQuebraLinha = 0;
            VendaCliente cliente = venda.cliente;
            if (string.IsNullOrWhiteSpace(cliente?.cpfCnpj))
            {
                conteudoImpressao = Funcoes.AlinharEsquerda("CONSUMIDOR NÃO IDENTIFICADO", numeroColunas);
                return 0;
            }
            else
            {
                string nomeRazao = string.IsNullOrWhiteSpace(cliente.nomeRazao) ? string.Empty : cliente.nomeRazao.Trim();
                // For a CNPJ the label includes a line break before "CNPJ", and that break is not
                // added to the returned count.
                conteudoImpressao = Funcoes.AlinharEsquerda($"CONSUMIDOR {(Constantes.TAMANHO_CNPJ.Equals(cliente?.cpfCnpj?.Length) ? "\r\nCNPJ" : "CPF")}" + $" : {Funcoes.FormatarCPFCNPJ(cliente?.cpfCnpj)}", numeroColunas);
                conteudoImpressao += Funcoes.AlinharEsquerda($"{nomeRazao}", numeroColunas);
                if (!string.IsNullOrWhiteSpace(cliente.endereco))
                {
                    if (sat)
                    {
                        conteudoImpressao += Funcoes.AlinharEsquerda($"{cliente.endereco}", numeroColunas);
                    }
                    else
                    {
                        // Each count runs the same AlinharEsquerda call at numeroColunas and
                        // counts the "\r\n" matches in its output.
                        qtdQuebraLinha += Regex.Matches(Funcoes.AlinharEsquerda($"{cliente.endereco}, {cliente.numero} - {cliente.complemento}", numeroColunas), "\r\n").Count;
                        conteudoImpressao += Funcoes.AlinharEsquerda($"{cliente.endereco}, {cliente.numero}-{cliente.complemento}", numeroColunas);
                        qtdQuebraLinha += Regex.Matches(Funcoes.AlinharEsquerda($" {cliente.bairro}, {cliente.cidade}", numeroColunas), "\r\n").Count;
                        conteudoImpressao += Funcoes.AlinharEsquerda($" {cliente.bairro}, {cliente.cidade}", numeroColunas);
                    }
                }
            }
            return qtdQuebraLinha;
        }

        /// <summary>
        /// Prints the authorization protocol and date centered at numeroColunas plus 3 and plus 6,
        /// followed by a blank line.
        /// </summary>
        public void GetProtocoloAutorizacao(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Protocolo de autorização {venda.protocoloAutorizacao}", numeroColunas + 3)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Data de autorização {venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}", numeroColunas + 6)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
        }

        /// <summary>
        /// Lists each non-change payment with its value and prints a change line when the paid sum
        /// exceeds the reference total. It ends with a separator and leaves numeroColunas at 49.
        /// </summary>
        public void GetFinanceiro(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            decimal totalFinanceiro = 0;
            var fonteFormaPagamento = new Font("Lucida Console", 6.5F, FontStyle.Bold);
            // Only NFC-e gets the "FORMA DE PAGAMENTO / Valor pago" header. SAT lists payments
            // without it.
            if (!TSolucao.SAT.Equals(tipoSolucao))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("FORMA DE PAGAMENTO", "Valor pago", 47), fonteFormaPagamento, false));
            }
            numeroColunas = 49;
            var fonteFormaPagamentoComum = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            foreach (VendaFinanceiro financeiro in venda.financeiro)
            {
                // Entries flagged as troco are neither printed nor summed.
                if (!financeiro.troco)
                {
                    totalFinanceiro += financeiro.valor;
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha(Funcoes.AlinharEsquerda(financeiro.formaPagamento?.tipo?.descricao, 20, false), financeiro.valor.ToString("0.00"), numeroColunas), fonteFormaPagamentoComum, false));
                }
            }
            // The reference total is the authorized amount, or the net total for contingency
            // sales.
            var valorTotalFormasPagamento = venda.valorTotalAutorizado;
            if (venda.emitidoContingencia)
            {
                valorTotalFormasPagamento = venda.totalLiquido;
            }
            // Change is paid minus reference. For example, payments of 50.00 and 30.00 against
            // 72.50 give 7.50. A zero or negative result prints no line.
            var totalTroco = totalFinanceiro - valorTotalFormasPagamento;
            if (totalTroco > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Troco R$", totalTroco.ToString("0.00"), numeroColunas), fonteFormaPagamentoComum, false));
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fonteFormaPagamentoComum, false));
        }

        /// <summary>
        /// Fixed column caption printed above the items.
        /// </summary>
        private string GetCabecalhoItens()
        {
            return "Código  Descrição  Qtde  UN   Vl Unit  Vl Total";
        }

        /// <summary>
        /// Prints the item caption and each item's description and value lines, with per-item
        /// surcharge, discount and apportionment lines. It accumulates the gross product total and
        /// the item adjustments, then prints SAT or NFC-e totals.
        /// </summary>
        private void GetItens(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao, bool preVenda = false)
        {
            conteudoImpressao.Add(new RegistroImpressaoSpool(GetCabecalhoItens(), true));
            // Apportionment lines appear only for SAT fiscal sales whose venda.possuiRateio is
            // set.
            bool possuiRateioItens = !preVenda && TSolucao.SAT.Equals(tipoSolucao) && venda.possuiRateio;
            decimal totalProdutos = 0;
            decimal valorAcrescimoItens = 0;
            decimal valorDescontoItens = 0;
            int i = 0;
            foreach (VendaItem item in venda.itens)
            {
                // Cancelled items are skipped on fiscal documents but kept on a pre-sale, where
                // they are marked below.
                if (!item.cancelado || preVenda)
                {
                    // Only the first printed item of an NFC-e issued in the homologation
                    // environment gets the homologation notice in place of its description.
                    bool itemHomologacao = !preVenda && i == 0 && !TSolucao.SAT.Equals(tipoSolucao) && Constantes.AMBIENTE_HOMOLOGACAO.Equals(venda.ambienteEmissao);
                    ObterDadosItem(item, ref conteudoImpressao, itemHomologacao);

                    // i counts printed items only, so the homologation check always targets the
                    // first visible item.
                    i++;
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda(FormatarValoresItem(item, preVenda), numeroColunas), false));
                    totalProdutos += item.valorBruto;
                    // Adjustment lines are checked only when item.PossuiAlteracaoValor returns
                    // true.
                    if (item.PossuiAlteracaoValor())
                    {
                        if (item.valorOutrasDespesas > 0)
                        {
                            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Acréscimo sobre o item", item.valorOutrasDespesas.ToString("0.00"), 80), false));
                            valorAcrescimoItens += item.valorOutrasDespesas;
                        }
                        // The item discount combines the regular and promotional discounts. For
                        // example, 1.00 + 0.50 prints 1.50.
                        decimal desconto = item.valorDesconto + item.totalDescontoPromocional;
                        if (desconto > 0)
                        {
                            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Desconto sobre o item ", desconto.ToString("0.00"), 80), false));
                            valorDescontoItens += desconto;
                        }
                    }
                    // On a pre-sale a cancelled item is printed in full, followed by an "ITEM
                    // CANCELADO" line.
                    if (item.cancelado && preVenda)
                    {
                        conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda("ITEM CANCELADO", numeroColunas), false));
                    }
                    // The net apportionment is surcharge minus discount. A positive value is
                    // labeled "acréscimo", and zero or negative is labeled "desconto", printed
                    // with its sign.
                    if (possuiRateioItens)
                    {
                        decimal totalRateio = item.totalRateioAcrescimo - item.totalRateioDesconto;
                        conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha("Rateio de " + (totalRateio > 0 ? "acréscimo" : "desconto") + " sobre subtotal", totalRateio.ToString("0.00"), 80), false));
                    }
                }
            }
            var fonteTotais = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50, false), fonteTotais, false));
            // Only SAT fiscal sales use the itemized totals. NFC-e and all pre-sales use
            // GetTotaisNFCe.
            if (!preVenda && TSolucao.SAT.Equals(tipoSolucao))
            {
                GetTotaisSAT(venda, ref conteudoImpressao, totalProdutos, valorAcrescimoItens, valorDescontoItens);
            }
            else
            {
                GetTotaisNFCe(venda, ref conteudoImpressao);
            }
        }

        /// <summary>
        /// Prints the item count and total, then surcharge and discount lines when they are
        /// non-zero. "Valor a Pagar" is printed only when at least one adjustment exists.
        /// </summary>
        private void GetTotaisNFCe(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            Font fonteTotais = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            // This width stays at 49 for the lines that follow in the caller.
            numeroColunas = 49;
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Quantidade Total de Itens", venda.quantidadeItens.ToString(), numeroColunas), fonteTotais, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Valor Total R$", venda.totalItensVenda.ToString("0.00"), numeroColunas), fonteTotais, false));
            if (venda.valorAcrescimo > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Acréscimo R$", venda.valorAcrescimo.ToString("0.00"), numeroColunas), fonteTotais, false));
            }
            // The discount is the regular plus promotional amount, shown negative. For example,
            // 5.00 + 2.00 prints -7.00.
            if (venda.valorDesconto + venda.totalDescontoPromocional > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Desconto R$", (-1 * (venda.valorDesconto + venda.totalDescontoPromocional)).ToString("0.00"), numeroColunas), fonteTotais, false));
            }
            if (venda.valorAcrescimo > 0 || venda.valorDesconto > 0 || venda.totalDescontoPromocional > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Valor a Pagar R$", venda.totalLiquido.ToString("0.00"), numeroColunas), fonteTotais, false));
            }
        }

        /// <summary>
        /// Computes the item's federal, state and municipal taxes on GetValorComRateio. Each one is
        /// added to its running field and to totalTributos, which is then shown on the item's value
        /// line.
        /// </summary>
        private string FormatarValoresItem(VendaItem item, bool preVenda)
        {
            totalTributosEstadual += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoEstadual);
            totalTributosFederal += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoFederal);
            totalTributosMunicipal += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoMunicipal);
            decimal totalTributos = Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoEstadual) + Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoFederal) + Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoMunicipal);
            return FormatarValoresItem(item, totalTributos, preVenda);
        }

        /// <summary>
        /// Builds one fixed-width value line from the quantity, unit, unit value, tax (omitted on a
        /// pre-sale) and gross total.
        /// </summary>
        private string FormatarValoresItem(VendaItem item, decimal totalTributos, bool preVenda)
        {
            // The quantity gets three decimals and an "x" and is right-aligned in 15 characters,
            // so 2.5 becomes "2.500x" with leading spaces.
            string qtd = $"{item.quantidade.ToString("0.000")}x".PadLeft(15);
            string unidade = Funcoes.FormatarLinha(item.unidade, TAlinhamento.CENTRALIZADO, 8, false);
            string valorUnitario = Funcoes.FormatarLinha($"{Funcoes.FormatarValorMonetario(item.valorUnitario, false)}", TAlinhamento.CENTRALIZADO, 12, false);
            string totalTributosFormatado = Funcoes.FormatarLinha($"R$({totalTributos.ToString("0.00")})*", TAlinhamento.CENTRALIZADO, 10, false);
            string valorTotal = Funcoes.FormatarLinha($"{Funcoes.FormatarValorMonetario(item.valorBruto, false)}", TAlinhamento.DIREITA, 14, false);
            // Pre-sales drop the 10-character tax column, so their lines are shorter than fiscal
            // ones.
            return $"{qtd}{unidade}{valorUnitario}{(preVenda ? "" : totalTributosFormatado)}{valorTotal}";
        }

        /// <summary>
        /// Prints either the homologation notice with only the item code, or the usual "code -
        /// description" line, at the current width.
        /// </summary>
        private void ObterDadosItem(VendaItem item, ref List<RegistroImpressaoSpool> conteudoImpressao, bool itemHomologacao)
        {
            if (itemHomologacao)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"{item.codigo}", numeroColunas), false));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda("NOTA FISCAL EMITIDA EM AMBIENTE DE HOMOLOGACAO -", numeroColunas), false));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda("SEM VALOR FISCAL", numeroColunas), false));
            }
            else
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.AlinharEsquerda($"{item.codigo} - {item.descricao}", numeroColunas), false));
            }
        }

        /// <summary>
        /// Prints the company name, trade name, address, city/state, CNPJ or SAT identification,
        /// optional phone, and a separator. Some lines use numeroColunas, so the caller's width
        /// affects them.
        /// </summary>
        private void GetCabecalho(Empresa empresa, List<RegistroImpressaoSpool> conteudoImpressao)
        {
            log.Info("Inicio");
            Font fonteCabecalho = new Font("Lucida Sans Typewriter Regular", 6, FontStyle.Bold);
            // Names longer than 40 characters are centered at width 60, and shorter ones at 100.
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(empresa.razaoSocial, empresa.razaoSocial.Length > 40 ? 60 : 100), fonteCabecalho, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(empresa.nomeFantasia, empresa.nomeFantasia.Length > 40 ? 60 : 100), fonteCabecalho, false));
            string cidadeUf = $"{empresa.cidade?.nome}-{empresa.cidade?.uf}";
            // When both district and complement are blank, the short address line at the end is
            // used.
            if (!string.IsNullOrWhiteSpace(empresa.bairro + empresa.complemento))
            {
                // Street, number and district share one line when their combined length is below
                // 78. Otherwise the district gets its own line.
                if ((empresa.endereco.Length + empresa.numero.Length + empresa.bairro.Length) < 78)
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{empresa.endereco}, {empresa.numero}, {empresa.bairro}", 80)));
                }
                else
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{empresa.endereco}, {empresa.numero}", 80)));
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{empresa.bairro}", 80)));
                }
                // City-state and complement share a line when their length is below numeroColunas
                // minus 2. At width 100, that means below 98.
                if ((cidadeUf.Length + empresa.complemento.Length) < (numeroColunas - 2))
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{cidadeUf}, {empresa.complemento}", numeroColunas)));
                }
                else
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{cidadeUf}", numeroColunas)));
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{empresa.complemento}", numeroColunas)));
                }
            }
            else
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{empresa.endereco}, {empresa.numero}, {empresa.cidade}", 80)));
            }
            // SAT prints the company's preformatted identification. NFC-e prints the formatted
            // CNPJ.
            if (TSolucao.SAT.Equals(tipoSolucao))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(empresa.identificacaoFormatada, 80)));
            }
            else
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"CNPJ:{Funcoes.FormatarCNPJ(empresa.cnpj)}", numeroColunas)));
            }
            if (!string.IsNullOrWhiteSpace(empresa.telefone))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Telefone:{Funcoes.FormatarTelefone(empresa.telefone)}", numeroColunas)));
            }

            Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50, false), fontedadosConsumidor, false));
        }

        /// <summary>
        /// SAT documents get the extract number, the SAT title and, for cancellations, a
        /// CANCELAMENTO line. NFC-e gets the two DANFE title lines. Both end with a separator.
        /// </summary>
        private void GetIdentificacaoDocumento(ref List<RegistroImpressaoSpool> conteudoImpressao, long numeroExtrato = 0, bool cancelamento = false)
        {
            if (TSolucao.SAT.Equals(tipoSolucao))
            {
                // The extract number is centered at numeroColunas plus 2. When no number is
                // passed, it defaults to 0.
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"Extrato {numeroExtrato}", numeroColunas + 2)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("CUPOM FISCAL ELETRONICO - SAT", 80)));
                if (cancelamento)
                {
                    conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("CANCELAMENTO", 90)));
                }
            }
            else
            {
                ObterInformacaoDanfe(ref conteudoImpressao);
            }
            Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50, false), fontedadosConsumidor, false));
        }

        /// <summary>
        /// Prints the two DANFE title lines as bold entries (second argument true).
        /// </summary>
        private void ObterInformacaoDanfe(ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("Documento Auxiliar da Nota Fiscal", 90), true));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("de Consumidor Eletrônica", numeroColunas), true));
        }

        /// <summary>
        /// SAT sale body: customer, items, payments, contributor block and SAT details, in that
        /// order. Then come the barcode text line, any paper feed, and the print call with QR code
        /// and barcode images.
        /// </summary>
        private void ImprimirSAT(ref List<RegistroImpressaoSpool> conteudoImpressao, Impressao impressao)
        {
            log.Info($"CFe => {impressao.venda.numeroCFe}");
            GetCliente(impressao.venda, ref conteudoImpressao, false, true);
            GetItens(impressao.venda, ref conteudoImpressao);
            GetFinanceiro(impressao.venda, ref conteudoImpressao);
            GetInformacaoContribuinte(impressao.venda, ref conteudoImpressao);
            GetDetalhamentoSAT(impressao, ref conteudoImpressao);

            // The access-key barcode text is added as a text line. The barcode image is passed
            // separately below.
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(Funcoes.GerarCodigoBarrasSAT(impressao.venda?.chaveAutorizacao), 65)));

            if (impressao.dadosImpressora.avancarPapel)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                conteudoImpressao.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                conteudoImpressao.Add(new RegistroImpressaoSpool($".", false));
            }

            // The same image sizes as the SAT cancellation are used, with false so the form prints
            // the sale layout.
            ImprimirImagemQrCodeSat(impressao.venda, Funcoes.GerarImagemQRCode(160, 160, 16, Funcoes.GerarQRCODESAT(impressao.venda)), Funcoes.GerarImagemCodigoBarras(280, 33, impressao.venda?.chaveAutorizacao ?? string.Empty), conteudoImpressao, false);
        }

        /// <summary>
        /// Prints the SAT serial number and the emission time, both centered at 100.
        /// </summary>
        private void GetDetalhamentoSAT(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"SAT Nº {impressao?.detalhamento?.numeroSerie}", 100)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(impressao?.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO), 100)));
        }

        /// <summary>
        /// SAT totals: the gross product sum, the item surcharge and discount when non-zero, the
        /// subtotal surcharge and discount when positive, and the net total, followed by a
        /// separator.
        /// </summary>
        private void GetTotaisSAT(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao, decimal totalProdutos, decimal valorAcrescimoItens, decimal valorDescontoItens)
        {
            Font fonteTotais = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            // Width 49 is used for the totals and stays in effect afterwards.
            numeroColunas = 49;
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Total bruto dos itens", totalProdutos.ToString("0.00"), numeroColunas), fonteTotais, false));
            if (valorAcrescimoItens != 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Total de acréscimo sobre os itens", valorAcrescimoItens.ToString("0.00"), numeroColunas), fonteTotais, false));
            }
            if (valorDescontoItens != 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Total de desconto sobre os itens", valorDescontoItens.ToString("0.00"), numeroColunas), fonteTotais, false));
            }
            if (venda.valorAcrescimo > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Total de acréscimo no subtotal R$", venda.valorAcrescimo.ToString("0.00"), numeroColunas), fonteTotais, false));
            }
            // Unlike the NFC-e totals, the subtotal discount here prints as a positive number.
            if (venda.valorDesconto + venda.totalDescontoPromocional > 0)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"Total de desconto no subtotal R$", (venda.valorDesconto + venda.totalDescontoPromocional).ToString("0.00"), numeroColunas), fonteTotais, false));
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.FormatarLinha($"VALOR TOTAL", venda.totalLiquido.ToString("0.00"), numeroColunas), fonteTotais, false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fonteTotais, false));
        }

        /// <summary>
        /// NFC-e sale body. It adds any contingency notice, the items, payments and access details
        /// before the QR code, and puts the contributor and tax lines in a separate list printed
        /// after the QR code.
        /// </summary>
        private void ImprimirNFCe(ref List<RegistroImpressaoSpool> conteudoImpressao, Impressao impressao)
        {
            log.Info($"NFe => {impressao.venda.serieDocumento.numero}");
            // Contingency sales show the notice here with a separator, and again in
            // GetDadosAutorizacao without one.
            if (impressao.venda.emitidoContingencia)
            {
                ImprimirNotificacaoContingencia(ref conteudoImpressao);
            }
            GetItens(impressao.venda, ref conteudoImpressao);
            GetFinanceiro(impressao.venda, ref conteudoImpressao);
            GetDetalhamentoNFCe(impressao, ref conteudoImpressao);
            // The authorization block uses width 80.
            numeroColunas = 80;
            GetDadosAutorizacao(impressao.venda, ref conteudoImpressao);
            // The lines in this list print below the QR image. The tax totals are already complete
            // here because GetItens ran earlier.
            List<RegistroImpressaoSpool> conteudoPosQRCode = new List<RegistroImpressaoSpool>();
            GetInformacaoContribuinte(impressao.venda, ref conteudoPosQRCode);
            if (impressao.dadosImpressora.avancarPapel)
            {
                conteudoPosQRCode.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                conteudoPosQRCode.Add(new RegistroImpressaoSpool($"\r\n\r\n", false));
                conteudoPosQRCode.Add(new RegistroImpressaoSpool($".", false));
            }
            ImprimirImagemQrCodeNfce(impressao.venda, Funcoes.GerarImagemQRCode(120, 120, 10, Funcoes.GerarQRCODENFCe(impressao)), conteudoImpressao, conteudoPosQRCode);
            // The method leaves numeroColunas at 120.
            numeroColunas = 120;
        }

        /// <summary>
        /// Adds the contingency notice without a separator for contingency sales, then always adds
        /// a dashed separator.
        /// </summary>
        private void GetDadosAutorizacao(Venda venda, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            if (venda.emitidoContingencia)
            {
                ImprimirNotificacaoContingencia(ref conteudoImpressao, false);
            }
            Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50, false), fontedadosConsumidor, false));
        }

        /// <summary>
        /// Prints the "EMITIDA EM CONTINGÊNCIA / Pendente de autorização" lines, followed by a
        /// separator unless imprimirSeparacaoBloco is false.
        /// </summary>
        private void ImprimirNotificacaoContingencia(ref List<RegistroImpressaoSpool> conteudoImpressao, bool imprimirSeparacaoBloco = true)
        {
            Font fontedadosConsumidor = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("EMITIDA EM CONTINGÊNCIA", 95), false));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("Pendente de autorização", 100), false));
            if (imprimirSeparacaoBloco)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.GetLinhaTracejada(50), fontedadosConsumidor, false));
            }
        }

        public void GetDetalhamentoNFCe(Impressao impressao, ref List<RegistroImpressaoSpool> conteudoImpressao)
        {
            if (impressao.venda.emitidoHomologacao)
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO", 75)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("SEM VALOR FISCAL", 100)));
                conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
            }
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar("Consulte pela chave de acesso em", 85)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar($"{impressao.detalhamento?.urlSefaz.Replace("http://", "")}", 85)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(string.Empty));
            // The access key is centered at 70, and this width stays in effect until the caller
            // changes it.
            numeroColunas = 70;
            string chAutorizacao = Funcoes.FormatarChaveAutorizacao(impressao.venda?.chaveAutorizacao ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(chAutorizacao))
            {
                conteudoImpressao.Add(new RegistroImpressaoSpool(Funcoes.Centralizar(chAutorizacao, numeroColunas)));
            }
        }

        /// <summary>
        /// Lets callers set the width directly. Any public Imprimir method resets it at its start.
        /// </summary>
        public void SetNumeroColunas(int numero)
        {
            numeroColunas = numero;
        }
        /// <summary>
        /// Shared layout width used by most centering and alignment calls. Helpers overwrite it
        /// along the way, so its value depends on which helpers ran before.
        /// </summary>
        private int numeroColunas = 60;
        /// <summary>
        /// Starts true, and both two-copy paths set it to false before queueing the second copy.
        /// </summary>
        private bool viaConsumidor = true;
    }
}
