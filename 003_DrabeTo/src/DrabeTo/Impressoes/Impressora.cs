/*
 * Composes and prints sale receipts, cancellations, payment slips, management reports, daily
 * summaries and pre-sale slips on top of device steps that subclasses supply: port open and close,
 * text output, barcode, QR code and paper cut. Most public print methods run the same cycle: open
 * the port, raise Gerenciador.imprimindo, store the solution type in tipoSolucao, build text
 * blocks padded to colunasDocumento with the Funcoes helpers, send them through Imprimir, cut the
 * paper and call Concluir to clear the flag and close the port. Exceptions are logged and still
 * end in Concluir. Configurar must run first because it sets the column width. SAT and NFC-e
 * receipts get different headers, totals and footers, and NFC-e QR payloads are built here and
 * closed with a SHA-1 digest.
 */
using DrabeTo.Entidades;
using DrabeTo.Excecoes;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace DrabeTo.Impressoes
{
    public abstract class Impressora : ImpressaoBase
    {
        /// <summary>
        /// Width in characters that every Centralizar, AlinharEsquerda, FormatarLinha and
        /// dashed-line call pads to; it stays 0 until Configurar copies
        /// DadosImpressora.numeroColunas into it.
        /// </summary>
        public int colunasDocumento { get; private set; }

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Solution type of the current job, stored by the public print methods;
        /// ImprimirIdentificacaoDocumento, ImprimirItens and ImprimirFinanceiro read it instead of
        /// taking a parameter, so it must be set before they run.
        /// </summary>
        private TSolucao tipoSolucao;
        private DadosImpressora dadosImpressora;
        /// <summary>
        /// The three tax totals grow item by item in FormatarValoresItem and are zeroed at the
        /// start of ImprimirVenda, so they cover one sale; they are protected so subclasses can
        /// read them.
        /// </summary>
        protected decimal totalTributosEstadual;
        protected decimal totalTributosFederal;
        protected decimal totalTributosMunicipal;

        private bool viaConsumidor = true;

        protected Impressora()
        {
        }

        /// <summary>
        /// Checks the port name, lets the subclass set up the device, and then stores the column
        /// width and settings that the print methods use.
        /// </summary>
        public override void Configurar(DadosImpressora impressora)
        {
            // A null, empty or blank port fails before the subclass hook runs, so no device setup
            // or monitoring starts and colunasDocumento keeps its old value.
            if (string.IsNullOrWhiteSpace(impressora.porta))
                throw new ValidacaoException("Porta da impressora não informada");
            // Runs before colunasDocumento and dadosImpressora are assigned, so if the subclass
            // setup throws, the stored settings stay unchanged.
            ConfigurarImpressora(impressora);
            colunasDocumento = impressora.numeroColunas;
            dadosImpressora = impressora;
            Gerenciador.IniciarMonitoramento();
        }

        /// <returns>
        /// Retorna a instância do objeto impressora.
        /// </returns>
        public override ImpressaoBase GetImpressora()
        {
            return this;
        }

        /// <summary>
        /// Builds the totals block of a cancelled NFC-e: the DANFE title, a dashed line, gross
        /// total, then discount and surcharge lines only when positive, and the net total, all sent
        /// in one Imprimir call.
        /// </summary>
        private void ImprimirTotaisCancelamentoNfce(Impressao impressao)
        {
            string conteudo = ObterInformacaoDanfe();
            conteudo += Funcoes.GetLinhaTracejada(colunasDocumento);
            conteudo += Funcoes.FormatarLinha("Total bruto:", impressao.venda.totalItensVenda.ToString("0.00"), colunasDocumento);
            // Manual and promotional discounts are shown as one figure; for example 3.00 manual
            // plus 1.50 promotional prints "Desconto: 4.50".
            decimal totalDesconto = impressao.venda.valorDesconto + impressao.venda.totalDescontoPromocional;
            if (totalDesconto > 0)
                conteudo += Funcoes.FormatarLinha("Desconto:", totalDesconto.ToString("0.00"), colunasDocumento);
            if (impressao.venda.valorAcrescimo > 0)
                conteudo += Funcoes.FormatarLinha("Acréscimo:", impressao.venda.valorAcrescimo.ToString("0.00"), colunasDocumento);
            conteudo += Funcoes.FormatarLinha("Total líquido:", impressao.venda.totalLiquido.ToString("0.00"), colunasDocumento);
            Imprimir(conteudo);
        }

        /// <summary>
        /// Lays out the NFC-e cancellation: a bold cancellation banner, the company header, the
        /// totals, the banner again, the fiscal and protocol data, the customer block in
        /// cancellation style and the NFC-e QR code.
        /// </summary>
        private void ImprimirDanfeCancelamento(Impressao impressao)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.ObterInformacaoDanfeCancelamento(colunasDocumento), true);
            ImprimirCabecalhoNfce(impressao?.detalhamento.empresa);
            ImprimirTotaisCancelamentoNfce(impressao);
            Imprimir(Funcoes.ObterInformacaoDanfeCancelamento(colunasDocumento), true);
            ImprimirDadosFiscaisDanfeCancelamento(impressao);
            ImprimirCliente(impressao.venda, true, false);
            ImprimirQRCODE(GerarQRCODENFCe(impressao), Constantes.TAMANHO_MODULO_QR_CODE_NFCE, Constantes.ALINHAMENTO_QR_CODE_NFCE);
        }

        /// <summary>
        /// Prints a cancellation receipt; the NFC-e path uses ImprimirDanfeCancelamento, and the
        /// SAT path prints the header, the extract identification marked CANCELAMENTO, the
        /// customer, the total and the SAT details twice, each under the bold "cancelled" title.
        /// </summary>
        public override void ImprimirCancelamento(Impressao impressao)
        {
            try
            {
                log.Info($"CFe => {impressao?.venda?.numeroCFe}");
                AbrirPorta(impressao.dadosImpressora.porta);
                // Raised after the port opens and lowered by Concluir on both the success and
                // error paths.
                Gerenciador.imprimindo = true;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                // Any solution type other than SAT goes to the NFC-e cancellation layout.
                if (!TSolucao.SAT.Equals(impressao.detalhamento.tipoSolucao))
                {
                    ImprimirDanfeCancelamento(impressao);
                }
                else
                {
                    ImprimirCabecalhoNfce(impressao?.detalhamento.empresa);
                    ImprimirIdentificacaoDocumento(impressao.venda.numeroCFe, true);
                    Imprimir(Funcoes.AlinharEsquerda("DADOS DO CUPOM FISCAL ELETRÔNICO CANCELADO", colunasDocumento), true);
                    ImprimirCliente(impressao.venda, true, true);
                    Imprimir(Funcoes.FormatarLinha("TOTAL R$", impressao.venda.totalLiquido.ToString("0.00"), colunasDocumento), true);
                    ImprimirDetalhamentoSAT(impressao);
                    Imprimir(Funcoes.GetLinhaTracejada(colunasDocumento));
                    Imprimir(Funcoes.AlinharEsquerda("DADOS DO CUPOM FISCAL ELETRÔNICO CANCELADO", colunasDocumento), true);
                    ImprimirDetalhamentoSAT(impressao);
                }
                // The cut comes before Concluir because Concluir closes the port.
                CortarPapel();
                Concluir();
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the paper is still cut and the port closed,
                // so the flag is cleared and the next job starts from a closed port.
                log.Error(ex);
                CortarPapel();
                Concluir();
            }
        }

        /// <summary>
        /// Prints the non-fiscal card payment slip: company header, customer only when present, a
        /// date/CDC/document line, the payment summary and then the free text lines supplied in
        /// documentoVinculado.conteudoImpressao.
        /// </summary>
        public override void ImprimirComprovantePagamento(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                AbrirPorta(impressao.dadosImpressora.porta);
                Gerenciador.imprimindo = true;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                // A null line list becomes an empty list so the foreach below runs zero times and
                // the slip ends after the payment summary.
                impressao.detalhamento.documentoVinculado.conteudoImpressao = impressao.detalhamento.documentoVinculado.conteudoImpressao ?? new List<string>();
                ImprimirCabecalhoNfce(impressao.detalhamento?.empresa);
                if (impressao.venda.cliente != null)
                {
                    log.Debug("ImprimirCliente");
                    ImprimirCliente(impressao.venda, false, false);
                }
                // Three-column line: the emission time in Constantes.FORMATO_DATA_HORA, the CDC
                // number, and a document description that Funcoes derives from the sale and the
                // solution type.
                string conteudo = Funcoes.FormatarLinha(impressao.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA), $"CDC:{impressao.detalhamento.documentoVinculado.cdc}", Funcoes.ObterDescricaoDocumento(impressao.venda, tipoSolucao), colunasDocumento);
                conteudo += Funcoes.Centralizar(string.Empty, colunasDocumento);
                conteudo += Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL", colunasDocumento);
                conteudo += Funcoes.Centralizar("COMPROVANTE CRÉDITO OU DÉBITO", colunasDocumento);
                Imprimir(conteudo, true);
                conteudo = Funcoes.Centralizar(impressao.detalhamento.documentoVinculado.formaPagamento, colunasDocumento);
                conteudo += Funcoes.Centralizar(string.Empty, colunasDocumento);
                conteudo += Funcoes.FormatarLinha("Valor do pagamento R$", impressao.detalhamento.documentoVinculado.valorPagamento.ToString("0.00"), colunasDocumento);
                conteudo += Funcoes.FormatarLinha("Quantidade de parcelas:", impressao.detalhamento.documentoVinculado.quantidadeParcelas.ToString(), colunasDocumento);
                conteudo += Funcoes.Centralizar(string.Empty, colunasDocumento);
                foreach (string c in impressao.detalhamento.documentoVinculado.conteudoImpressao)
                {
                    // Each supplied line is centered or left-aligned by Funcoes.CentralizarLinha's
                    // test, and the text is trimmed before padding.
                    if (Funcoes.CentralizarLinha(c))
                    {
                        conteudo += Funcoes.Centralizar(c?.Trim(), colunasDocumento);
                    }
                    else if ("CORTAR_PAPEL".Equals(c))
                    {
                        // A "CORTAR_PAPEL" line is a marker, not text: it prints what has built
                        // up, cuts, and starts a new buffer, so one list can produce several
                        // slips.
                        Imprimir(conteudo);
                        CortarPapel();
                        conteudo = string.Empty;
                    }
                    else
                    {
                        conteudo += Funcoes.AlinharEsquerda(c?.Trim(), colunasDocumento);
                    }
                }

                // Prints whatever remains after the last marker; Imprimir ignores a blank buffer,
                // so a list that ends with the marker only produces the final cut.
                Imprimir(conteudo);
                CortarPapel();
                Concluir();
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                // Unlike the other print methods, this error path does not cut the paper; it only
                // clears the flag and closes the port.
                log.Error(ex);
                Concluir();
            }
        }

        /// <summary>
        /// Prints a management report: company name, header, a date/GRG/COO line, the non-fiscal
        /// notice, the report title, and then one line per record according to the record's first
        /// column and its column count.
        /// </summary>
        public override void ImprimirRelatorioGerencial(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                AbrirPorta(impressao.dadosImpressora.porta);
                Gerenciador.imprimindo = true;
                Imprimir(Funcoes.Centralizar(impressao.detalhamento?.empresa.nomeFantasia, colunasDocumento));
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                ImprimirCabecalhoNfce(impressao.detalhamento?.empresa);
                DocumentoVinculado documentoVinculado = impressao.detalhamento.documentoVinculado;
                string conteudo = Funcoes.FormatarLinha(documentoVinculado.emissao.ToString(Constantes.FORMATO_DATA_HORA), $"GRG:{documentoVinculado.grg}", $"COO:{documentoVinculado.coo}", colunasDocumento);
                conteudo += Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL", colunasDocumento);
                Imprimir(conteudo);
                conteudo = Funcoes.Centralizar(documentoVinculado.tituloRelatorio, colunasDocumento);
                // Output builds up in conteudo and is flushed only by a CORTAR_PAPEL record or
                // after the loop, so a long report is sent in a few large blocks.
                foreach (RegistroImpressao registro in documentoVinculado.registros)
                {
                    // The first column is checked for two markers: CORTAR_PAPEL flushes and cuts,
                    // and LINHA_TRACEJADA adds a dashed line; any other value is treated as data.
                    switch (registro.colunas[0])
                    {
                        case "CORTAR_PAPEL":
                            Imprimir(conteudo);
                            CortarPapel();
                            conteudo = string.Empty;
                            break;

                        case "LINHA_TRACEJADA":
                            conteudo += Funcoes.GetLinhaTracejada(colunasDocumento);
                            break;

                        default:
                            // A record with two or three columns becomes one label/value line
                            // through FormatarLinha; continue moves straight to the next record.
                            switch (registro.colunas.Count)
                            {
                                case 2:
                                    conteudo += Funcoes.FormatarLinha(registro.colunas[0], registro.colunas[1], colunasDocumento);
                                    continue;

                                case 3:
                                    conteudo += Funcoes.FormatarLinha(registro.colunas[0], registro.colunas[1], registro.colunas[2], colunasDocumento);
                                    continue;
                            }
                            // Records with one column, or with more than three, print only their
                            // first column, centered or left-aligned by the same test used for
                            // payment slips.
                            string info = registro.colunas[0];
                            if (Funcoes.CentralizarLinha(info))
                            {
                                conteudo += Funcoes.Centralizar(info?.Trim(), colunasDocumento);
                            }
                            else
                            {
                                conteudo += Funcoes.AlinharEsquerda(info, colunasDocumento);
                            }
                            continue;
                    }
                }
                Imprimir(conteudo);
                CortarPapel();
                Concluir();
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Concluir();
            }
        }

        /// <summary>
        /// Prints the daily movement summary in a fixed order: header, the date/PDV/COO line, the
        /// bold title with the solution type, the movement date, and then the totals, payment
        /// methods, ICMS and non-fiscal sections.
        /// </summary>
        public override void ImprimirResumoDiario(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                AbrirPorta(impressao.dadosImpressora.porta);
                Gerenciador.imprimindo = true;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                ImprimirCabecalhoNfce(impressao?.detalhamento.empresa);
                // The PDV number is left-padded to three digits, so PDV 7 prints as "PDV: 007".
                Imprimir(Funcoes.FormatarLinha($"Data Emissão: {impressao.movimentoDiario.dataEmissao:dd/MM/yyyy}", $"PDV: {impressao.numeroPdv.ToString().PadLeft(3, '0')}", $"COO: {impressao.movimentoDiario.contadores.cooReducaoZ}", colunasDocumento));
                Imprimir(Funcoes.Centralizar($"MOVIMENTO DIÁRIO ({tipoSolucao})", colunasDocumento), true);
                Imprimir(Funcoes.AlinharEsquerda($"Movimento do dia: {impressao.movimentoDiario.dataAbertura:dd/MM/yyyy}", colunasDocumento));
                ImprimirTotalizadores(impressao);
                ImprimirMeiosPagamento(impressao);
                ImprimirIcms(impressao);
                ImprimirTotalizadoresNaoFiscais(impressao);
                CortarPapel();
                Concluir();
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Concluir();
            }
        }

        /// <summary>
        /// Prints a pre-sale slip framed by "not a fiscal document" notices and an item list
        /// without tax or payment data; when two copies are requested, a store copy is queued after
        /// the first one.
        /// </summary>
        public override void ImprimirPreVenda(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                AbrirPorta(impressao.dadosImpressora.porta);
                bool viaCliente = !TViaImpressao.ESTABELECIMENTO.Equals(impressao.venda.viaImpressao);
                ImprimirCabecalhoNfce(impressao?.detalhamento.empresa);
                string textoQuaseFiscal = Funcoes.Centralizar($"{(viaCliente ? " Via Consumidor" : "Via Estabelecimento")}", colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar($"Comprovante de Pré-Venda {impressao.venda.serieDocumento.numero}", colunasDocumento);
                textoQuaseFiscal += Funcoes.GetLinhaTracejada(colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL - NÃO É VÁLIDO COMO", colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar("RECIBO E COMO GARANTIA DE MERCADORIA - NÃO", colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar("COMPROVA PAGAMENTO", colunasDocumento);
                textoQuaseFiscal += Funcoes.GetLinhaTracejada(colunasDocumento);
                Imprimir(textoQuaseFiscal);
                // With preVenda true, ImprimirItens skips the apportionment lines and prints the
                // NFC-e style totals whatever the solution type.
                ImprimirItens(impressao.venda, true);
                textoQuaseFiscal = Funcoes.GetLinhaTracejada(colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar("NÃO É DOCUMENTO FISCAL - NÃO É VÁLIDO COMO", colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar("RECIBO E COMO GARANTIA DE MERCADORIA - NÃO", colunasDocumento);
                textoQuaseFiscal += Funcoes.Centralizar("COMPROVA PAGAMENTO", colunasDocumento);
                Imprimir(textoQuaseFiscal);
                CortarPapel();
                // The queued copy has imprimeDuasVias cleared and its copy set to ESTABELECIMENTO,
                // so when it prints it is labelled as the store copy and does not queue another
                // copy.
                if (impressao.imprimeDuasVias)
                {
                    viaConsumidor = false;
                    impressao.imprimeDuasVias = false;
                    impressao.venda.viaImpressao = TViaImpressao.ESTABELECIMENTO;
                    AdicionarPreVendaFila(impressao);
                }
                Concluir();
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Concluir();
            }
        }

        /// <summary>
        /// Prints a sale as a SAT extract or an NFC-e DANFE, cuts, and queues a second copy when
        /// imprimeDuasVias is set.
        /// </summary>
        public override void ImprimirVenda(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                AbrirPorta(impressao.dadosImpressora.porta);
                Gerenciador.imprimindo = true;
                // The tax totals are zeroed here so the values that FormatarValoresItem adds up
                // cover only this sale's items.
                totalTributosEstadual = 0;
                totalTributosFederal = 0;
                totalTributosMunicipal = 0;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                // SAT gets its own fuller header and the extract number from numeroCFe; every
                // other type uses the NFC-e header and the series document number.
                if (TSolucao.SAT.Equals(tipoSolucao))
                {
                    ImprimirCabecalhoSat(impressao?.detalhamento.empresa);
                    log.Info($"CFe => {impressao.venda.numeroCFe}");
                    ImprimirIdentificacaoDocumento(impressao.venda.numeroCFe);
                    ImprimirSAT(impressao, true);
                }
                else
                {
                    ImprimirCabecalhoNfce(impressao?.detalhamento.empresa);
                    log.Info($"NFc-e => {impressao.venda.serieDocumento.numero}");
                    ImprimirIdentificacaoDocumento(impressao.venda.serieDocumento.numero);
                    ImprimirNFCe(impressao);
                }
                CortarPapel();
                if (impressao.imprimeDuasVias)
                {
                    viaConsumidor = false;
                    impressao.imprimeDuasVias = false;
                    AdicionarVendaFila(impressao);
                }
                else
                    viaConsumidor = true;
                Concluir();
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                CortarPapel();
                Concluir();
            }
        }

        #region Metodos abstratos

        /// <summary>
        /// Hooks that each concrete printer implements: device setup, port handling, paper cut,
        /// text formatting and output, barcode and QR printing, the items header and the per-item
        /// and tax summary text.
        /// </summary>
        protected abstract void AnalisarRetorno(int retorno);

        protected abstract void ConfigurarImpressora(DadosImpressora impressora);

        protected abstract void CortarPapel();

        protected abstract void FecharPorta();

        protected abstract void AbrirPorta(string porta);

        protected abstract string FormatarConteudo(string conteudo);

        protected abstract string FormatarInformacaoTributos();

        protected abstract string FormatarValoresItem(VendaItem item, decimal totalTributos);

        protected abstract void ImprimirCodigoBarras(string conteudo);

        protected abstract void ImprimirQRCODE(string conteudo, int tamanho, int alinhamento);

        protected abstract void ImprimirTexto(string conteudo, bool negrito);

        protected abstract void ImprimirCabecalhoItens();

        /// <summary>
        /// NFC-e style header: a bold block with CNPJ, legal name and trade name, then a plain line
        /// with the address and "city-UF"; a null city leaves just the "-".
        /// </summary>
        private void ImprimirCabecalhoNfce(Empresa empresa)
        {
            log.Info("Inicio");
            string nomeEmpresa = Funcoes.Centralizar($"CNPJ:{empresa.cnpj} {empresa.razaoSocial}", colunasDocumento);
            nomeEmpresa += Funcoes.Centralizar(empresa.nomeFantasia, colunasDocumento);
            Imprimir(nomeEmpresa, true);
            string municipio = $"{empresa.cidade?.nome}-{empresa.cidade?.uf}";
            nomeEmpresa = Funcoes.Centralizar($"{empresa.endereco}, {empresa.numero}, {empresa.bairro}, {municipio}", colunasDocumento);
            Imprimir(nomeEmpresa);
        }

        /// <summary>
        /// SAT style header: trade name, legal name and street address, then city and complement on
        /// one or two lines, the formatted identification, the phone when present, and a closing
        /// dashed line.
        /// </summary>
        private void ImprimirCabecalhoSat(Empresa empresa)
        {
            log.Info("Inicio");
            string nomeEmpresa = Funcoes.Centralizar(empresa.nomeFantasia, colunasDocumento);
            nomeEmpresa += Funcoes.Centralizar(empresa.razaoSocial, colunasDocumento);
            string municipio = $"{empresa.cidade?.nome}-{empresa.cidade?.uf}";
            nomeEmpresa += Funcoes.Centralizar($"{empresa.endereco}, {empresa.numero}, {empresa.bairro}", colunasDocumento);
            // The 2 subtracted covers the ", " separator; with 48 columns, a 15-character
            // "city-UF" and a 20-character complement give 35 < 46, so both fit on one centered
            // line.
            if (municipio.Length + empresa.complemento.Length < colunasDocumento - 2)
            {
                nomeEmpresa += Funcoes.Centralizar($"{municipio}, {empresa.complemento}", colunasDocumento);
            }
            else
            {
                nomeEmpresa += Funcoes.Centralizar(municipio, colunasDocumento);
                nomeEmpresa += Funcoes.Centralizar($"{empresa.complemento}", colunasDocumento);
            }
            nomeEmpresa += Funcoes.Centralizar(empresa.identificacaoFormatada, colunasDocumento);
            if (!string.IsNullOrWhiteSpace(empresa.telefone))
            {
                nomeEmpresa += Funcoes.Centralizar($"Telefone:{Funcoes.FormatarTelefone(empresa.telefone)}", colunasDocumento);
            }
            nomeEmpresa += Funcoes.GetLinhaTracejada(colunasDocumento);
            Imprimir(nomeEmpresa);
        }

        /// <summary>
        /// Daily totals section: gross sales, cancelled sales, ICMS discount and surcharge, a
        /// dashed line and net sales, each formatted with two decimals.
        /// </summary>
        private void ImprimirTotalizadores(Impressao impressao)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.Centralizar("TOTALIZADORES", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("VENDA BRUTA DIÁRIA:", $"{impressao.totais.totaisVendasMovimento.valorBruto.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("VENDAS CANCELADAS:", $"{impressao.movimentoDiario.TotalVendaCancelado.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("DESCONTO ICMS:", $"{impressao.movimentoDiario.icms.valorDesconto.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("ACRÉSCIMO ICMS:", $"{impressao.movimentoDiario.icms.valorAcrescimo.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.GetLinhaTracejada(colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("VENDA LÍQUIDA:", $"{impressao.totais.totaisVendasMovimento.valorLiquido.ToString("0.00")}", colunasDocumento));
        }

        /// <summary>
        /// Payment method section, one line per configured method; the id is padded to two digits
        /// (3 becomes "03"), and Funcoes.GetValorTotalTipoPagamento supplies the accumulated
        /// amount.
        /// </summary>
        private void ImprimirMeiosPagamento(Impressao impressao)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.Centralizar("MEIOS PAGAMENTO", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Nº:  Meio Pagamento:", "Valor Acumulado (R$)", colunasDocumento));
            foreach (FormaPagamento formaPagamento in impressao.formasPagamento)
                Imprimir(Funcoes.FormatarLinha($"{formaPagamento.id.ToString().PadLeft(2, '0')}   {formaPagamento.descricao}", $"{Funcoes.GetValorTotalTipoPagamento(formaPagamento, impressao)}", colunasDocumento));
        }

        /// <summary>
        /// ICMS section: one line per rate with its base and computed tax, a total line, and then
        /// the substitution, exempt, non-incident and other amounts taken straight from the daily
        /// ICMS data.
        /// </summary>
        private void ImprimirIcms(Impressao impressao)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.Centralizar("ICMS", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Totalizador:", "Base Cálculo", "Imposto (R$)", colunasDocumento));
            decimal totalBase = 0;
            decimal totalImpostos = 0;
            foreach (DradaRen.Objetos.AliquotaMovimentoDiario aliquotaMovimento in impressao.movimentoDiario.aliquotas)
            {
                // The rate is a percentage, so a rate of 18 on a base of 200.00 gives 0.18 ×
                // 200.00 = 36.00; these per-line values are summed for the total line.
                decimal imposto = (aliquotaMovimento.aliquota.valor / 100) * aliquotaMovimento.baseCalculo;
                Imprimir(Funcoes.FormatarLinha($"{aliquotaMovimento.aliquota.id.ToString().PadLeft(2, '0')}T{aliquotaMovimento.aliquota.valor.ToString().PadLeft(2, '0')}%", $"{Funcoes.FormatarDecimal(aliquotaMovimento.baseCalculo, Constantes.NUMERO_DECIMAIS_VALOR)}", $"{Funcoes.FormatarDecimal(imposto, Constantes.NUMERO_DECIMAIS_VALOR)}", colunasDocumento));
                totalBase += aliquotaMovimento.baseCalculo;
                totalImpostos += imposto;
            }
            Imprimir(Funcoes.GetLinhaTracejada(colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Total ICMS:", $"{Funcoes.FormatarDecimal(totalBase, Constantes.NUMERO_DECIMAIS_VALOR)}", $"{Funcoes.FormatarDecimal(totalImpostos, Constantes.NUMERO_DECIMAIS_VALOR)}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Não Tributados", "Valor Acumulado (R$)", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Substituição =", $"{impressao.movimentoDiario.icms.valorSubstituicao.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Isento =", $"{impressao.movimentoDiario.icms.valorIsento.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Não Incidente =", $"{impressao.movimentoDiario.icms.valorNaoIncidente.ToString("0.00")}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Outros =", $"{impressao.movimentoDiario.icms.valorOutros.ToString("0.00")}", colunasDocumento));
        }

        /// <summary>
        /// Non-fiscal totals section for withdrawals ("Sangria") and cash supplies ("Suprimento"),
        /// followed by their combined total.
        /// </summary>
        private void ImprimirTotalizadoresNaoFiscais(Impressao impressao)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.Centralizar("TOTALIZADORES NÃO FISCAIS", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Nº  Operação:", "Valor Acumulado (R$)", colunasDocumento));
            // Default entries keep the two lines printable when the list has no match; their id is
            // whatever the TotalizadorNaoFiscal constructor leaves.
            TotalizadorNaoFiscal sangria = new TotalizadorNaoFiscal("Sangria");
            TotalizadorNaoFiscal suprimento = new TotalizadorNaoFiscal("Suprimento");
            // Matching is case-insensitive on the description, and a later match replaces an
            // earlier one; other totalizers in the list are ignored.
            foreach (TotalizadorNaoFiscal totalizador in impressao.totais.totaisNaoFiscais)
            {
                if ("SANGRIA".Equals(totalizador.descricao.ToUpper()))
                {
                    sangria = totalizador;
                }
                else if ("SUPRIMENTO".Equals(totalizador.descricao.ToUpper()))
                {
                    suprimento = totalizador;
                }
            }
            // Only the id and description come from the matched totalizer; the amounts come from
            // totalSangriaSuprimento.
            Imprimir(Funcoes.FormatarLinha($"{sangria.id}  {sangria.descricao}", $"{Funcoes.FormatarDecimal(impressao.totais.totalSangriaSuprimento.totalSangria, Constantes.NUMERO_DECIMAIS_VALOR)}", colunasDocumento));
            Imprimir(Funcoes.FormatarLinha($"{suprimento.id}  {suprimento.descricao}", $"{Funcoes.FormatarDecimal(impressao.totais.totalSangriaSuprimento.totalSuprimento, Constantes.NUMERO_DECIMAIS_VALOR)}", colunasDocumento));
            Imprimir(Funcoes.GetLinhaTracejada(colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Total Operações Não Fiscais", $"{Funcoes.FormatarDecimal(impressao.totais.totalSangriaSuprimento.totalSuprimento + impressao.totais.totalSangriaSuprimento.totalSangria, Constantes.NUMERO_DECIMAIS_VALOR)}", colunasDocumento));
        }

        /// <summary>
        /// Prints the bold identification block that ends with a dashed line; it depends on
        /// tipoSolucao being set already.
        /// </summary>
        private void ImprimirIdentificacaoDocumento(long numeroExtrato = 0, bool cancelamento = false)
        {
            log.Info("Imprimindo");
            string conteudo = string.Empty;
            // For SAT the block shows the extract number, the SAT title and, when cancelling, a
            // CANCELAMENTO line; for every other type numeroExtrato is ignored and the DANFE title
            // from ObterInformacaoDanfe is used.
            if (TSolucao.SAT.Equals(tipoSolucao))
            {
                conteudo = Funcoes.Centralizar($"Extrato {numeroExtrato}", colunasDocumento);
                conteudo += Funcoes.Centralizar("CUPOM FISCAL ELETRONICO - SAT", colunasDocumento);
                if (cancelamento)
                    conteudo += Funcoes.Centralizar("CANCELAMENTO", colunasDocumento);
            }
            else
            {
                conteudo = ObterInformacaoDanfe();
            }
            Imprimir(conteudo + Funcoes.GetLinhaTracejada(colunasDocumento), true);
        }

        /// <summary>
        /// Prints the items header and every item that is not cancelled, with its values and
        /// adjustments, and adds up the gross, surcharge and discount totals that the SAT totals
        /// block needs.
        /// </summary>
        private void ImprimirItens(Venda venda, bool preVenda = false)
        {
            log.Info("Imprimindo");
            ImprimirCabecalhoItens();
            string conteudo = string.Empty;
            // Apportionment lines are added only for SAT sales that have an apportionment, and
            // never on pre-sale slips.
            bool alertaRateio = TSolucao.SAT.Equals(tipoSolucao) && venda.possuiRateio;
            decimal valorBruto = 0;
            decimal valorOutrasDespesas = 0;
            decimal totalDesconto = 0;
            int cont = 0;
            foreach (VendaItem item in venda.itens)
            {
                if (!item.cancelado)
                {
                    // Only the first printed item of a non-SAT sale in the homologation
                    // environment gets the homologation notice in place of its description; cont
                    // counts printed items, so cancelled items are skipped.
                    conteudo += ObterDadosItem(item, cont == 0 && !TSolucao.SAT.Equals(tipoSolucao) && venda.ambienteEmissao == Constantes.AMBIENTE_HOMOLOGACAO);
                    ++cont;
                    conteudo += Funcoes.AlinharEsquerda(FormatarValoresItem(item), colunasDocumento);
                    valorBruto += item.valorBruto;
                    // Adjustment lines appear only when the item reports a changed value, and each
                    // line is shown only when its amount is positive.
                    if (item.PossuiAlteracaoValor())
                    {
                        if (item.valorOutrasDespesas > 0)
                        {
                            conteudo += Funcoes.FormatarLinha("Acréscimo sobre o item", $"{item.valorOutrasDespesas.ToString("0.00")}", colunasDocumento);
                            valorOutrasDespesas += item.valorOutrasDespesas;
                        }
                        decimal descontoItem = item.valorDesconto + item.totalDescontoPromocional;
                        if (descontoItem > 0)
                        {
                            conteudo += Funcoes.FormatarLinha("Desconto sobre o item", $"{descontoItem.ToString("0.00")}", colunasDocumento);
                            totalDesconto += descontoItem;
                        }
                    }
                    // The apportionment shown is surcharge minus discount: 1.50 surcharge and 0.40
                    // discount print "Rateio de acréscimo" 1.10, while a result of zero or less is
                    // labelled as a discount.
                    if (!preVenda && alertaRateio)
                    {
                        decimal valorRateio = item.totalRateioAcrescimo - item.totalRateioDesconto;
                        conteudo += Funcoes.FormatarLinha($"Rateio de {(valorRateio > 0 ? "acréscimo" : "desconto")} sobre subtotal", $"{valorRateio.ToString("0.00")}", colunasDocumento);
                    }
                }
            }
            Imprimir(conteudo + Funcoes.GetLinhaTracejada(colunasDocumento));
            // SAT sales get the detailed totals built from the sums above; NFC-e sales and all
            // pre-sale slips get the NFC-e totals.
            if (!preVenda && TSolucao.SAT.Equals(tipoSolucao))
                ImprimirTotaisSAT(venda, valorBruto, valorOutrasDespesas, totalDesconto);
            else
                ImprimirTotaisNFCe(venda);
        }

        /// <summary>
        /// Prints each non-change payment with its method description, and a change line when the
        /// paid amount is more than the sale value; NFC-e adds a bold column header first.
        /// </summary>
        private void ImprimirFinanceiro(Venda venda)
        {
            log.Info("Imprimindo");
            string conteudo = string.Empty;
            decimal totalPagamentos = 0;
            if (!TSolucao.SAT.Equals(tipoSolucao))
            {
                Imprimir(Funcoes.FormatarLinha("FORMA DE PAGAMENTO", "Valor pago", colunasDocumento), true);
            }
            foreach (VendaFinanceiro financeiro in venda.financeiro)
            {
                // Entries flagged as change are left out of both the listing and the sum, because
                // the change is recomputed below.
                if (!financeiro.troco)
                {
                    totalPagamentos += financeiro.valor;
                    conteudo += Funcoes.FormatarLinha(financeiro.formaPagamento?.tipo?.descricao, $"{financeiro.valor.ToString("0.00")}", colunasDocumento);
                }
            }
            // The authorized total is the reference for change, except for contingency sales,
            // which use totalLiquido.
            decimal valorTotalPagamentoLiquido = venda.valorTotalAutorizado;
            if (venda.emitidoContingencia)
                valorTotalPagamentoLiquido = venda.totalLiquido;
            // For example, 50.00 paid against a 42.30 total gives a change line of 7.70; zero or
            // negative results print no change line.
            decimal troco = totalPagamentos - valorTotalPagamentoLiquido;
            if (troco > 0)
                conteudo += Funcoes.FormatarLinha("Troco R$", $"{troco.ToString("0.00")}", colunasDocumento);
            conteudo += Funcoes.GetLinhaTracejada(colunasDocumento);
            Imprimir(conteudo);
        }

        /// <summary>
        /// Prints the customer block; the flags choose between SAT, NFC-e sale and NFC-e
        /// cancellation layouts, and the block is sent without bold.
        /// </summary>
        private void ImprimirCliente(Venda venda, bool cancelamento, bool sat)
        {
            log.Info("Imprimindo");
            // Only a non-SAT cancellation puts dashed lines both before and after the block.
            string conteudo = (sat || !cancelamento) ? string.Empty : Funcoes.GetLinhaTracejada(colunasDocumento);
            VendaCliente cliente = venda.cliente;
            // A customer with no CPF/CNPJ, or a missing customer, prints "CONSUMIDOR NÃO
            // IDENTIFICADO" and no address.
            if (string.IsNullOrWhiteSpace(venda.cliente?.cpfCnpj))
            {
                conteudo += Funcoes.Centralizar("CONSUMIDOR NÃO IDENTIFICADO", colunasDocumento);
            }
            else
            {
                String nome = string.IsNullOrWhiteSpace(cliente.nomeRazao) ? string.Empty : cliente.nomeRazao.Trim();
                // Outside SAT, a homologation-environment sale prints the fixed name
                // Constantes.RAZAO_CLIENTE_HOMOLOGACAO_NFE in place of the customer's name.
                if (!sat)
                    if (venda.ambienteEmissao == Constantes.AMBIENTE_HOMOLOGACAO)
                        nome = Constantes.RAZAO_CLIENTE_HOMOLOGACAO_NFE;
                // The label is CNPJ when the document length equals Constantes.TAMANHO_CNPJ and
                // CPF otherwise.
                conteudo += Funcoes.Centralizar($"CONSUMIDOR {(cliente.cpfCnpj.Length == Constantes.TAMANHO_CNPJ ? "CNPJ" : "CPF")}" + $" : {Funcoes.FormatarCPFCNPJ(cliente.cpfCnpj)} {nome}", colunasDocumento);
                if (!string.IsNullOrWhiteSpace(cliente.endereco))
                {
                    if (sat)
                        conteudo += Funcoes.Centralizar($"{cliente.endereco}", colunasDocumento);
                    else
                        conteudo += Funcoes.Centralizar($"{cliente.endereco}, {cliente.numero} - {cliente.complemento}, {cliente.bairro}, {cliente.cidade?.nome}-{cliente.cidade?.uf}", colunasDocumento);
                }
            }
            if (!sat && cancelamento)
                conteudo += Funcoes.GetLinhaTracejada(colunasDocumento);
            Imprimir(conteudo, false);
        }

        /// <summary>
        /// Works out the item's state, federal and municipal taxes from its value with
        /// apportionment, adds each to the per-sale totals, and passes their sum to the subclass's
        /// item formatter.
        /// </summary>
        private string FormatarValoresItem(VendaItem item)
        {
            totalTributosEstadual += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoEstadual);
            totalTributosFederal += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoFederal);
            totalTributosMunicipal += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoMunicipal);
            // The three amounts are computed a second time so the value handed to the item line
            // covers only this item and not the running totals.
            decimal totalTributos = Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoEstadual)
                + Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoFederal)
                + Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoMunicipal);
            return FormatarValoresItem(item, totalTributos);
        }

        /// <summary>
        /// Prints operator, salesperson and DAV/PV messages, then the observations, and on
        /// non-pre-sale receipts the tax summary, its source line and any exempted ICMS.
        /// </summary>
        private void ImprimirInformacaoContribuinte(Venda venda, bool preVenda = false)
        {
            log.Info("Imprimindo");
            string conteudo = string.Empty;
            if (!string.IsNullOrWhiteSpace(venda.nomeOperador))
                conteudo += Funcoes.AlinharEsquerda($"Operador: {venda.nomeOperador}", colunasDocumento);
            if (!string.IsNullOrWhiteSpace(venda.nomeVendedor))
                conteudo += Funcoes.AlinharEsquerda($"Vendedor: {venda.nomeVendedor}", colunasDocumento);
            if (!string.IsNullOrWhiteSpace(venda.mensagemDav))
                conteudo += Funcoes.AlinharEsquerda(venda.mensagemDav, colunasDocumento);
            if (!string.IsNullOrWhiteSpace(venda.mensagemPv))
                conteudo += Funcoes.AlinharEsquerda(preVenda ? $"Romaneios:{venda.mensagemPv}" : venda.mensagemPv, colunasDocumento);
            Imprimir(conteudo);
            // When both observations exist, the second follows the first on its own line; when
            // only observacaoDavPv exists, it takes the "Observações:" label itself.
            if (!string.IsNullOrWhiteSpace(venda.observacao))
            {
                Imprimir(Funcoes.AlinharEsquerda($"Observações: {venda.observacao}", colunasDocumento));
                if (!string.IsNullOrWhiteSpace(venda.observacaoDavPv))
                    Imprimir(Funcoes.AlinharEsquerda(venda.observacaoDavPv, colunasDocumento));
            }
            else if (!string.IsNullOrWhiteSpace(venda.observacaoDavPv))
                Imprimir(Funcoes.AlinharEsquerda($"Observações: {venda.observacaoDavPv}", colunasDocumento));
            // The tax summary text comes from the subclass's FormatarInformacaoTributos.
            if (!preVenda)
            {
                conteudo = FormatarInformacaoTributos();
                conteudo += Funcoes.AlinharEsquerda($"Fonte: {venda.fonteTributos} (Conforme lei federal 12.741/2012)", colunasDocumento);
                if (venda.valorDesonerado > 0)
                    conteudo += Funcoes.AlinharEsquerda($"Valor ICMS Desonerado: {venda.valorDesonerado.ToString("0.00")}", colunasDocumento);
            }
            Imprimir(conteudo);
        }

        private void ImprimirDadosFiscaisDanfeCancelamento(Impressao impressao)
        {
            if (impressao.venda.emitidoHomologacao)
            {
                Imprimir(Funcoes.Centralizar("EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO - SEM VALOR FISCAL", colunasDocumento), true);
                PularLinha();
            }
            string conteudo = Funcoes.Centralizar($"Consulte pela chave de acesso em {impressao.detalhamento?.urlSefaz.Replace("http://", "")}", colunasDocumento);
            Imprimir(conteudo);
            string chave = Funcoes.FormatarChaveAutorizacao(impressao.venda?.chaveAutorizacao ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(chave))
            {
                Imprimir(Funcoes.Centralizar(chave, colunasDocumento));
                PularLinha();
            }
            ImprimirDadosProtocoloCancelamento(impressao);
        }

        /// <summary>
        /// Prints the NFC-e number padded to nine digits (123 becomes "000000123"), the series and
        /// the emission time, followed by the authorization and cancellation protocols when
        /// present.
        /// </summary>
        private void ImprimirDadosProtocoloCancelamento(Impressao impressao)
        {
            string conteudo = Funcoes.Centralizar($"NFC-e {impressao.venda?.serieDocumento?.numero.ToString().PadLeft(9, '0')} Série {impressao.venda?.serieDocumento?.serie} {impressao.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}", colunasDocumento);
            if (!string.IsNullOrWhiteSpace(impressao.venda.protocoloAutorizacao))
                conteudo += Funcoes.Centralizar($"Protocolo de autorização {impressao.venda.protocoloAutorizacao}", colunasDocumento);
            if (!string.IsNullOrWhiteSpace(impressao.venda.protocoloCancelamento))
                conteudo += Funcoes.Centralizar($"Protocolo de cancelamento {impressao.venda.protocoloCancelamento}", colunasDocumento);
            Imprimir(conteudo);
        }

        /// <summary>
        /// The line labelled as the authorization date is filled from the sale's emission time.
        /// </summary>
        private void ImprimirProtocoloAutorizacao(Venda venda)
        {
            Imprimir(Funcoes.Centralizar($"Protocolo de autorização {venda.protocoloAutorizacao}", colunasDocumento));
            Imprimir(Funcoes.Centralizar($"Data de autorização {venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}", colunasDocumento));
        }

        /// <summary>
        /// Bold contingency notice; the flag leaves out the trailing dashed line when the notice
        /// closes the detail block.
        /// </summary>
        private void ImprimirNotificacaoContingencia(bool imprimirSeparacaoBloco = true)
        {
            string texto = Funcoes.Centralizar("EMITIDA EM CONTINGÊNCIA", colunasDocumento);
            texto += Funcoes.Centralizar("Pendente de autorização", colunasDocumento);
            if (imprimirSeparacaoBloco)
                texto += Funcoes.GetLinhaTracejada(colunasDocumento);
            Imprimir(texto, true);
        }

        /// <summary>
        /// NFC-e body order: contingency notice when relevant, items, payments, fiscal details, QR
        /// code and finally contributor and tax information.
        /// </summary>
        private void ImprimirNFCe(Impressao impressao)
        {
            log.Info("Iniciar");
            if (impressao.venda.emitidoContingencia)
            {
                ImprimirNotificacaoContingencia();
            }
            ImprimirItens(impressao.venda);
            ImprimirFinanceiro(impressao.venda);
            ImprimirDetalhamentoNFCe(impressao);
            ImprimirQRCODE(GerarQRCODENFCe(impressao), Constantes.TAMANHO_MODULO_QR_CODE_NFCE, Constantes.ALINHAMENTO_QR_CODE_NFCE);
            ImprimirInformacaoContribuinte(impressao.venda);
        }

        #endregion Metodos abstratos

        #region Metodo comum

        /// <summary>
        /// Central output path: blank or null text is dropped, and anything else goes through the
        /// subclass's FormatarConteudo before ImprimirTexto.
        /// </summary>
        protected void Imprimir(string conteudo, bool negrito = false)
        {
            if (!string.IsNullOrWhiteSpace(conteudo))
                ImprimirTexto(FormatarConteudo(conteudo), negrito);
        }

        /// <summary>
        /// Ends every job: clears the printing flag, then closes the port; any exception here is
        /// discarded so the catch blocks that call this method do not throw again.
        /// </summary>
        private void Concluir()
        {
            try
            {
                log.Info("Fim");
                Gerenciador.imprimindo = false;
                FecharPorta();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Virtual so a subclass can replace the DANFE title used in NFC-e identification and in
        /// cancellation totals.
        /// </summary>
        protected virtual string ObterInformacaoDanfe()
        {
            return Funcoes.Centralizar("Documento Auxiliar da Nota Fiscal de Consumidor Eletrônica", colunasDocumento);
        }

        /// <summary>
        /// In homologation mode the item's code is printed on its own line followed by the
        /// no-fiscal-value notice, with no description; otherwise the line is "code - description".
        /// </summary>
        protected virtual string ObterDadosItem(VendaItem item, bool itemHomologacao)
        {
            if (itemHomologacao)
                return Funcoes.AlinharEsquerda(item.codigo, colunasDocumento) + Funcoes.AlinharEsquerda("NOTA FISCAL EMITIDA EM AMBIENTE DE HOMOLOGACAO SEM VALOR FISCAL", colunasDocumento);
            return Funcoes.AlinharEsquerda($"{item.codigo} - {item.descricao}", colunasDocumento);
        }

        /// <summary>
        /// Calls ImprimirTexto directly because Imprimir would drop this blank padded line.
        /// </summary>
        private void PularLinha()
        {
            ImprimirTexto(FormatarConteudo(Funcoes.AlinharEsquerda(string.Empty, colunasDocumento)), false);
        }

        /// <summary>
        /// The SAT body runs customer, items, payments, contributor information and then the SAT
        /// details; the sat parameter is not read.
        /// </summary>
        private void ImprimirSAT(Impressao impressao, bool sat = false)
        {
            log.Info("Imprimindo");
            ImprimirCliente(impressao.venda, false, true);
            ImprimirItens(impressao.venda);
            ImprimirFinanceiro(impressao.venda);
            ImprimirInformacaoContribuinte(impressao.venda);
            ImprimirDetalhamentoSAT(impressao);
        }

        /// <summary>
        /// Prints the SAT totals from the sums gathered in ImprimirItens, then the subtotal
        /// surcharge and discount when positive, the bold net total and a dashed line.
        /// </summary>
        private void ImprimirTotaisSAT(Venda venda, decimal totalProdutos, decimal valorAcrescimoItens, decimal valorDescontoItens)
        {
            log.Info("Imprimindo");
            string conteudo = Funcoes.FormatarLinha("Total bruto dos itens", totalProdutos.ToString("0.00"), colunasDocumento);
            if (valorAcrescimoItens != 0)
                conteudo += Funcoes.FormatarLinha("Total de acréscimo sobre os itens", valorAcrescimoItens.ToString("0.00"), colunasDocumento);
            if (valorDescontoItens != 0)
                conteudo += Funcoes.FormatarLinha("Total de desconto sobre os itens", valorDescontoItens.ToString("0.00"), colunasDocumento);
            if (venda.valorAcrescimo > 0)
                conteudo += Funcoes.FormatarLinha("Total de acréscimo no subtotal R$", venda.valorAcrescimo.ToString("0.00"), colunasDocumento);
            if (venda.valorDesconto + venda.totalDescontoPromocional > 0)
                conteudo += Funcoes.FormatarLinha("Total de desconto no subtotal R$", (venda.valorDesconto + venda.totalDescontoPromocional).ToString("0.00"), colunasDocumento);
            Imprimir(conteudo);
            Imprimir(Funcoes.FormatarLinha("VALOR TOTAL", venda.totalLiquido.ToString("0.00"), colunasDocumento), true);
            Imprimir(Funcoes.GetLinhaTracejada(colunasDocumento));
        }

        /// <summary>
        /// SAT footer: the bold serial number, the emission time, the key text prepared by
        /// Funcoes.GerarCodigoBarrasSAT, the key as a barcode, and the SAT QR code.
        /// </summary>
        private void ImprimirDetalhamentoSAT(Impressao impressao)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.Centralizar($"SAT Nº {impressao?.detalhamento?.numeroSerie}", colunasDocumento), true);
            Imprimir(Funcoes.Centralizar(impressao?.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO), colunasDocumento));
            Imprimir(Funcoes.Centralizar(Funcoes.GerarCodigoBarrasSAT(impressao.venda?.chaveAutorizacao), colunasDocumento), true);
            ImprimirCodigoBarras(impressao.venda?.chaveAutorizacao ?? string.Empty);
            ImprimirQRCODE(Funcoes.GerarQRCODESAT(impressao.venda), Constantes.TAMANHO_MODULO_QR_CODE_SAT, Constantes.ALINHAMENTO_QR_CODE_SAT);
        }

        #endregion Metodo comum

        #region Metodos NFCE

        /// <summary>
        /// Public entry point for the NFC-e QR payload: contingency sales get the longer payload
        /// with day, total and digest, and all others get the online payload.
        /// </summary>
        public static string GerarQRCODENFCe(Impressao impressao)
        {
            if (!impressao.venda.emitidoContingencia)
                return GerarQRCODENFCeOnline(impressao);
            return GerarQRCODENFCeContingencia(impressao);
        }

        /// <summary>
        /// NFC-e detail block: homologation warning, lookup address, access key, customer,
        /// number/series/time line, and then either the contingency copy label and notice or the
        /// authorization protocol.
        /// </summary>
        private void ImprimirDetalhamentoNFCe(Impressao impressao)
        {
            log.Info("Imprimindo");
            if (impressao.venda.emitidoHomologacao)
            {
                Imprimir(Funcoes.Centralizar("EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO - SEM VALOR FISCAL", colunasDocumento));
            }
            string conteudo = Funcoes.Centralizar($"Consulte pela chave de acesso em {impressao.detalhamento?.urlSefaz.Replace("http://", "")}", colunasDocumento);
            Imprimir(conteudo);
            string chave = Funcoes.FormatarChaveAutorizacao(impressao.venda?.chaveAutorizacao ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(chave))
            {
                Imprimir(Funcoes.Centralizar(chave, colunasDocumento));
                PularLinha();
            }
            ImprimirCliente(impressao.venda, false, false);
            Imprimir(Funcoes.Centralizar($"NFC-e {impressao.venda?.serieDocumento?.numero.ToString().PadLeft(9, '0')} Série {impressao.venda?.serieDocumento?.serie} {impressao.venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}", colunasDocumento));
            if (impressao.venda.emitidoContingencia)
            {
                if (!impressao.venda.viaImpressao.Equals(TViaImpressao.TODOS))
                {
                    Imprimir(Funcoes.Centralizar((impressao.venda.viaImpressao.Equals(TViaImpressao.CONSUMIDOR) ? "Via Consumidor" : "Via Estabelecimento"), colunasDocumento));
                }
                else
                {
                    Imprimir(Funcoes.Centralizar((viaConsumidor ? "Via Consumidor" : "Via Estabelecimento"), colunasDocumento));
                }
                ImprimirNotificacaoContingencia(false);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(impressao.venda.protocoloAutorizacao))
                    ImprimirProtocoloAutorizacao(impressao.venda);
            }
        }

        /// <summary>
        /// NFC-e totals: item count and gross value, then surcharge and discount lines when
        /// positive.
        /// </summary>
        private void ImprimirTotaisNFCe(Venda venda)
        {
            log.Info("Imprimindo");
            Imprimir(Funcoes.FormatarLinha("Qtde. Total de Itens", venda.quantidadeItens.ToString(), colunasDocumento));
            Imprimir(Funcoes.FormatarLinha("Valor Total R$", venda.totalItensVenda.ToString("0.00"), colunasDocumento));
            string acrescimoDesconto = string.Empty;
            if (venda.valorAcrescimo > 0)
                acrescimoDesconto += Funcoes.FormatarLinha("Acréscimo R$", venda.valorAcrescimo.ToString("0.00"), colunasDocumento);
            decimal totalDesconto = venda.valorDesconto + venda.totalDescontoPromocional;
            if (totalDesconto > 0)
                acrescimoDesconto += Funcoes.FormatarLinha("Desconto R$", totalDesconto.ToString("0.00"), colunasDocumento);
            Imprimir(acrescimoDesconto);
            // "Valor a Pagar" appears only when some surcharge or discount changed the amount, so
            // a sale without adjustments shows only the gross value.
            if (venda.valorAcrescimo > 0 || venda.valorDesconto > 0 || venda.totalDescontoPromocional > 0)
                Imprimir(Funcoes.FormatarLinha("Valor a Pagar R$", $"{venda.totalLiquido.ToString("0.00")}", colunasDocumento));
        }

        /// <summary>
        /// Joins the SEFAZ lookup address and the contingency payload as "url?p=payload".
        /// </summary>
        private static string GerarQRCODENFCeContingencia(Impressao impressao)
        {
            string urlConsSefaz = impressao.detalhamento.urlSefazConsulta;
            string qrCode = GerarUrlQRCODENFCeContingencia(impressao.venda);
            return $"{urlConsSefaz}?p={qrCode}";
        }

        private static string GerarUrlQRCODENFCeContingencia(Venda venda)
        {
            // Removes every "NFe" from the stored key, so a key saved as "NFe" followed by digits
            // gives just the digits.
            string chaveAcesso = venda.chaveAutorizacao.Replace("NFe", string.Empty);
            string dia = venda.dataHoraEmissao.Day.ToString("00");
            string totalNota = Funcoes.FormatarDecimalEUA(venda.valorTotalAutorizado, Constantes.NUMERO_DECIMAIS_VALOR);
            string digestValueHex = ConverteStringParaHexadecimalQrCode(venda.digitValue, true);
            // Fields are joined with '|': key, QR version, environment, day of emission padded to
            // two digits (the 5th becomes "05"), the authorized total, the hex digest value and
            // the token parsed as an integer, which drops leading zeros ("000001" becomes 1).
            string qrCode = $"{chaveAcesso ?? string.Empty}|{Constantes.VERSAO_QR_CODE}|{venda.ambienteEmissao}|{dia}|{totalNota}|{digestValueHex}|{int.Parse(venda.token)}";
            // The hash covers the payload followed directly by the CSC; the CSC is not part of the
            // payload itself, and the hash is added as its last field.
            string dados = CalcularSHA1($"{qrCode}{venda.csc}", Encoding.ASCII);
            qrCode += $"|{dados}";
            return qrCode;
        }

        /// <summary>
        /// Turns each character of the text into hexadecimal without zero padding; null is treated
        /// as empty and yields an empty string.
        /// </summary>
        public static string ConverteStringParaHexadecimalQrCode(string conteudo, bool digest)
        {
            string stringHex = string.Empty;
            char[] arrayConteudo = (conteudo ?? string.Empty).ToCharArray();
            foreach (char c in arrayConteudo)
            {
                int intValue = Convert.ToInt32(c);
                // With digest true each character's code point is written in upper-case hex, so
                // "ab" (97, 98) becomes "6162".
                stringHex += String.Format("{0:X}", digest ? intValue : c);
            }
            // When digest is false the result is cut to at most 40 characters.
            if (!digest)
                stringHex = stringHex.Substring(0, stringHex.Length > 40 ? 40 : stringHex.Length);
            return stringHex;
        }

        /// <summary>
        /// Joins the SEFAZ lookup address and the online payload as "url?p=payload".
        /// </summary>
        private static string GerarQRCODENFCeOnline(Impressao impressao)
        {
            string urlConsSefaz = impressao.detalhamento.urlSefazConsulta;
            string qrCode = GerarUrlQRCODENFCe(impressao.venda);
            return $"{urlConsSefaz}?p={qrCode}";
        }

        private static string GerarUrlQRCODENFCe(Venda venda)
        {
            string chaveAcesso = venda.chaveAutorizacao.Replace("NFe", string.Empty);
            // Online payload: key, QR version, environment and the token as an integer, with the
            // CSC hash added below as a fifth field.
            string qrCode = $"{chaveAcesso ?? string.Empty}|{Constantes.VERSAO_QR_CODE}|{venda.ambienteEmissao}|{int.Parse(venda.token)}";
            string dados = CalcularSHA1($"{qrCode}{venda.csc}", Encoding.ASCII);
            qrCode += $"|{dados}";
            return qrCode;
        }

        /// <summary>
        /// Hashes the text's bytes in the given encoding with SHA-1 and returns 40 upper-case hex
        /// characters.
        /// </summary>
        public static string CalcularSHA1(string text, Encoding enc)
        {
            try
            {
                byte[] buffer = enc.GetBytes(text);
                SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
                // BitConverter.ToString separates the bytes as "AB-CD-..."; removing the dashes
                // leaves the plain hex digest.
                return BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "");
            }
            catch (Exception ex)
            {
                // Any failure is thrown again as a plain Exception that keeps only the original
                // message.
                throw new Exception(ex.Message);
            }
        }

        #endregion Metodos NFCE
    }
}
