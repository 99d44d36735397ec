/*
 * Drives the printing service Servico end to end: each operation receives a JSON document, must
 * answer {"codigo":1,"mensagem":""}, and its output is then awaited where the chosen back end
 * sends it. Serial and USB back ends write text files in the folder named by DISPOSITIVOS_DIR, the
 * spooler back end prints to the CUPS queue PDF, and the A4 back end writes PDFs into a folder per
 * test. Output is awaited by polling rather than read at once. The last test starts the built
 * service under mono-service and calls it over SOAP on port 8095.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DrabeTo;
using DrabeTo.Formularios;
using DrabeTo.Objetos;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Testes
{
    public class ServicoTeste
    {
        /// <summary>
        /// One device folder is shared by every instance, and the static constructor sets
        /// DISPOSITIVOS_DIR before any Servico is created.
        /// </summary>
        private static readonly string dispositivos = Ambiente.CriarPasta();
        private static readonly string cups = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        private readonly string pdfs = Ambiente.CriarPasta();

        static ServicoTeste()
        {
            Environment.SetEnvironmentVariable("DISPOSITIVOS_DIR", dispositivos);
        }

        /// <summary>The printer data of each back end: the port file or CUPS queue that receives the job.</summary>
        private JObject Impressora(string backEnd)
        {
            // Each case sets the port whose file Imprimir reads; SPOOLER prints through the CUPS
            // queue without A4, and any other name, such as A4, gets A4 PDF output into pdfs.
            switch (backEnd)
            {
                case "BEMATECH": return JObject.FromObject(new { fabricante = backEnd, modelo = "BEMATECH_MP_4200_TH", porta = "COM9", numeroColunas = 48 });
                case "DARUMA": return JObject.FromObject(new { fabricante = backEnd, modelo = "DARUMA_DR800", porta = "COM5", numeroColunas = 48 });
                case "EPSON": return JObject.FromObject(new { fabricante = backEnd, modelo = "EPSON_TM_T20", porta = "USB", numeroColunas = 48 });
                case "ELGIN": return JObject.FromObject(new { fabricante = backEnd, modelo = "ELGIN_I9", porta = "USB", numeroColunas = 48 });
                case "SPOOLER": return JObject.FromObject(new { fabricante = "PDF", impressaoSpool = true, numeroColunas = 48 });
                default: return JObject.FromObject(new { fabricante = "PDF", impressaoSpool = true, impressaoA4 = true, impressaoPdf = true, diretorioPdf = pdfs });
            }
        }

        private JObject Documento(string backEnd, string solucao = "NFCE")
        {
            // Starts from the sale used by the PDF tests, printing to a queue, and adds the
            // sections the other operations read: a linked document with TEF lines and report
            // rows, the daily movement, the payment forms and the totals.
            JObject documento = GerenciadorPdfTeste.Impressao(null);
            documento["dadosImpressora"] = Impressora(backEnd);
            documento["detalhamento"]["tipoSolucao"] = solucao;
            documento["detalhamento"]["documentoVinculado"] = JObject.FromObject(new
            {
                emissao = new DateTime(2015, 9, 3),
                tituloRelatorio = "RELATORIO EXEMPLO",
                formaPagamento = "CARTAO DEBITO",
                valorPagamento = 20M,
                conteudoImpressao = new[] { "COMPROVANTE TEF EXEMPLO", "CORTAR_PAPEL", "SEGUNDA VIA TEF" },
                registros = new[] { new { colunas = new[] { "LINHA UNICA" } }, new { colunas = new[] { "LINHA_TRACEJADA" } }, new { colunas = new[] { "ESQUERDA", "DIREITA" } }, new { colunas = new[] { "UM", "DOIS", "TRES" } } }
            });
            documento["movimentoDiario"] = JObject.FromObject(new
            {
                dataAbertura = new DateTime(2015, 9, 3),
                dataEmissao = new DateTime(2015, 9, 3),
                vendaBruta = 56M,
                contadores = new { cooReducaoZ = 321 },
                icms = new { valorIsento = 1M },
                iss = new { valorIsento = 0M },
                aliquotas = new[] { new { aliquota = new { id = 1, valor = 18M }, baseCalculo = 56M } }
            });
            documento["formasPagamento"] = JArray.FromObject(new[] { new { id = 1, descricao = "DINHEIRO", tipo = new { codigo = "01", descricao = "Dinheiro" } } });
            documento["totais"] = JObject.FromObject(new
            {
                totaisFormasPagamento = documento["venda"]["financeiro"],
                totaisVendasMovimento = new { valorLiquido = 56M, valorBruto = 61M },
                totalSangriaSuprimento = new { totalSangria = 10M, totalSuprimento = 100M },
                totaisNaoFiscais = new[] { new { id = 1, descricao = "Sangria" } }
            });
            return documento;
        }

        private static string Ler(string arquivo)
        {
            // A missing file reads as empty text, so a wait can poll before the back end has
            // created it.
            return File.Exists(arquivo) ? Encoding.GetEncoding(860).GetString(File.ReadAllBytes(arquivo)) : "";
        }

        private static void Esperar(Func<bool> condicao, Func<string> descricao = null)
        {
            // Waits up to 150 rounds of 200 ms, about 30 seconds; the final check runs once more,
            // so a late success still passes and a failure reports descricao.
            for (int i = 0; i < 150 && !condicao(); i++)
                Thread.Sleep(200);
            Assert.True(condicao(), descricao?.Invoke());
        }

        /// <summary>
        /// Sends the job to each back end through the service, and returns what each one received:
        /// the device file's text, or the text of the A4 PDF.
        /// </summary>
        private void Imprimir(Func<Servico, string, string> operacao, Func<string, JObject> documento, string esperado, params string[] backEnds)
        {
            foreach (string backEnd in backEnds)
            {
                JObject json = documento(backEnd);
                // Two back ends write to a fixed device name instead of their porta field.
                string porta = backEnd == "ELGIN" ? "ELGIN i9(USB)" : backEnd == "SPOOLER" ? "PDF" : (string)json["dadosImpressora"]["porta"];
                string arquivo = Path.Combine(dispositivos, porta + ".txt");
                // Old output is removed first, so text left by an earlier back end or test cannot
                // satisfy the wait.
                File.Delete(arquivo);
                // The CUPS output count is taken before the call; the spooler case passes as soon
                // as a new file appears.
                int pdfsCups = PdfsCups().Length;

                Assert.Equal("{\"codigo\":1,\"mensagem\":\"\"}", operacao(new Servico(), json.ToString()));

                // A4 waits for a PDF holding the expected phrase; device files must hold both the
                // phrase and that back end's paper-cut marker, which shows the job ran to its end.
                if (backEnd == "A4")
                    Esperar(() => Directory.GetFiles(pdfs).Any(f => GerenciadorPdfTeste.TextoPdf(f).Contains(esperado)), () => backEnd);
                else if (backEnd == "SPOOLER")
                    Esperar(() => PdfsCups().Length > pdfsCups, () => backEnd);
                else
                    Esperar(() => Ler(arquivo).Contains(esperado) && (backEnd == "ELGIN" ? Ler(arquivo).Contains("\u001dV") : Ler(arquivo).Contains(backEnd == "DARUMA" ? "<sl>01</sl><gui></gui>" : "[GUILHOTINA]")), () => backEnd + ": " + Ler(arquivo));

                // PDFs are cleared after each back end so the next A4 wait cannot match this one's
                // file.
                foreach (string pdf in Directory.GetFiles(pdfs))
                    File.Delete(pdf);
            }
        }

        private static string[] PdfsCups()
        {
            return Directory.Exists(cups) ? Directory.GetFiles(cups) : new string[0];
        }

        /// <summary>Waits for a PDF that the CUPS queue PDF writes after the given ones, holding the given text.</summary>
        private static void EsperarPdfCups(string[] antes, string esperado)
        {
            Esperar(() => PdfsCups().Except(antes).Any(f => GerenciadorPdfTeste.TextoPdf(f).Contains(esperado)), () => esperado);
        }

        [Fact]
        public void ImprimeAVendaNfceESat()
        {
            Imprimir((s, j) => s.ImprimirVenda(j), b => Documento(b), "PRODUTO EXEMPLO", "BEMATECH", "EPSON", "ELGIN", "SPOOLER", "A4");
            Imprimir((s, j) => s.ImprimirVenda(j), b => Documento(b, "SAT"), "PRODUTO EXEMPLO", "DARUMA", "ELGIN", "SPOOLER", "A4");
            // COM9.txt is left from the NFC-e pass, since the SAT list does not include the back
            // end on that port.
            Assert.Contains("[QRCODE http://sefaz.example/consulta?", Ler(Path.Combine(dispositivos, "COM9.txt")));

            string[] antes = PdfsCups();
            JObject promocao = Documento("SPOOLER");
            // A promotional discount of 6,00 must add a "Valor a Pagar" line to the spooled
            // receipt.
            promocao["venda"]["totalDescontoPromocional"] = 6M;
            Assert.Equal("{\"codigo\":1,\"mensagem\":\"\"}", new Servico().ImprimirVenda(promocao.ToString()));
            EsperarPdfCups(antes, "Valor a Pagar R$");
        }

        [Fact]
        public void SpoolerImprimeTextoENfceDeSetentaEUmaLinhas()
        {
            string[] antes = PdfsCups();
            // FrmImpressao is used directly, without Servico, for plain text and for a 71-line
            // NFC-e image; each must reach the CUPS queue.
            new FrmImpressao("PDF", "TEXTO AVULSO", 8).ImprimirTextoSpool();
            EsperarPdfCups(antes, "TEXTO AVULSO");

            antes = PdfsCups();
            var linhas = Enumerable.Range(1, 71).Select(i => new RegistroImpressaoSpool("LINHA " + i)).ToList();
            var venda = GerenciadorPdfTeste.Impressao(null)["venda"].ToObject<DrabeTo.Entidades.Venda>();
            using (var qrCode = new Bitmap(100, 100))
                new FrmImpressao(venda, linhas, new List<RegistroImpressaoSpool>(), "PDF", qrCode, 5, false).ImprimirImagemDocumentoSpool();
            // The sale's authorization protocol number identifies the NFC-e page in the new PDF.
            EsperarPdfCups(antes, "141150000302422");
        }

        [Fact]
        public void ImprimeAPreVenda()
        {
            Imprimir((s, j) => s.ImprimirPreVenda(j), b => Documento(b), "PRODUTO EXEMPLO", "BEMATECH", "DARUMA", "ELGIN", "SPOOLER", "A4");
        }

        [Fact]
        public void ImprimeOCancelamentoNfceESat()
        {
            Imprimir((s, j) => s.ImprimirCancelamento(j), b => Documento(b), "EMPRESA EXEMPLO", "BEMATECH", "EPSON", "ELGIN", "SPOOLER", "A4");
            Assert.Contains("[QRCODE http://sefaz.example/consulta?", Ler(Path.Combine(dispositivos, "COM9.txt")));
            Imprimir((s, j) => s.ImprimirCancelamento(j), b => Documento(b, "SAT"), "EMPRESA EXEMPLO", "BEMATECH", "DARUMA", "ELGIN", "SPOOLER", "A4");
        }

        [Fact]
        public void ImprimeAPaginaDeTeste()
        {
            Imprimir((s, j) => s.ImprimirPaginaTeste(j), b => Documento(b), "123456789", "BEMATECH", "DARUMA", "ELGIN", "SPOOLER");
            string pagina = Ler(Path.Combine(dispositivos, "COM9.txt"));
            // The test page must carry today's date and no contingency notice.
            Assert.Contains(DateTime.Now.ToString("dd/MM/yyyy"), pagina);
            Assert.DoesNotContain("CONTINGÊNCIA", pagina.ToUpper());
        }

        [Fact]
        public void ImprimeOComprovanteDePagamento()
        {
            Imprimir((s, j) => s.ImprimirComprovantePagamento(j), b => Documento(b), "SEGUNDA VIA TEF", "BEMATECH", "EPSON", "ELGIN", "SPOOLER");
        }

        [Fact]
        public void ImprimeORelatorioGerencial()
        {
            Imprimir((s, j) => s.ImprimirRelatorioGerencial(j), b => Documento(b), "TRES", "BEMATECH", "DARUMA", "ELGIN", "SPOOLER");
            Assert.Contains("RELATORIO EXEMPLO", Ler(Path.Combine(dispositivos, "COM9.txt")));
        }

        [Fact]
        public void EmiteAReducaoZ()
        {
            Imprimir((s, j) => s.EmitirRelatorioReducaoZ(j), b => Documento(b), "321", "BEMATECH", "EPSON", "ELGIN", "SPOOLER");
            // The Z report must list the registered payment form DINHEIRO with its code.
            Assert.Contains("01   DINHEIRO", Ler(Path.Combine(dispositivos, "COM9.txt")));
        }

        [Fact]
        public void ErrosVoltamNoRetorno()
        {
            JObject desconhecido = Documento("BEMATECH");
            desconhecido["dadosImpressora"]["fabricante"] = "OUTRO";
            // Validation failures come back as codigo 0 with a message, while unparseable JSON
            // gives codigo -1.
            Assert.Equal("{\"codigo\":0,\"mensagem\":\"Fabricante inválido\"}", new Servico().ImprimirVenda(desconhecido.ToString()));

            JObject semPorta = Documento("DARUMA");
            semPorta["dadosImpressora"]["porta"] = "";
            Assert.Equal("{\"codigo\":0,\"mensagem\":\"Porta da impressora não informada\"}", new Servico().ImprimirPreVenda(semPorta.ToString()));

            Assert.StartsWith("{\"codigo\":-1,", new Servico().ImprimirCancelamento("{ venda: "));
        }

        /// <summary>
        /// Posts a SOAP 1.1 envelope with an empty request element for one operation, and sends
        /// SOAPAction in the default contract namespace for IServico.
        /// </summary>
        private static string Soap(string operacao)
        {
            using (var cliente = new WebClient())
            {
                cliente.Headers["SOAPAction"] = "\"http://tempuri.org/IServico/" + operacao + "\"";
                cliente.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                return cliente.UploadString("http://127.0.0.1:8095/impressao", "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operacao + " xmlns=\"http://tempuri.org/\"/></s:Body></s:Envelope>");
            }
        }

        [Fact]
        public void ServicoSobeAtendeEPara()
        {
            string saida = Path.Combine(Ambiente.Raiz, "003_DrabeTo", "bin", "Debug");
            // --no-daemon keeps mono-service in the foreground so Process follows it, and the lock
            // file sits in this test's pdfs folder, so a lock left by another run cannot block the
            // start.
            var info = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(pdfs, "lock") + " DrabeTo.exe") { WorkingDirectory = saida, UseShellExecute = false };
            using (Process servico = Process.Start(info))
            {
                string status = null;
                // Requests fail until the service listens, so WebException is swallowed and the
                // wait repeats until a reply arrives.
                Esperar(() =>
                {
                    try { status = Soap("ConsultarStatusDrabeTo"); }
                    catch (WebException) { }
                    return status != null;
                });
                Assert.Contains("{\"codigo\":1,", status);
                Assert.Contains("[\"PDF\"]", Soap("ConsultarImpressorasCadastradas"));
                Assert.Contains("url => http://127.0.0.1:8095/impressao", File.ReadAllText(Path.Combine(saida, "log", "DrabeTo.log")));

                // kill sends the default termination signal, and the service must then stop within
                // 20 seconds.
                Ambiente.Executar("kill", servico.Id.ToString());
                Assert.True(servico.WaitForExit(20000));
            }

            // With port 8095 already taken on loopback, the service must give up and exit with a
            // non-zero code.
            var ocupada = new TcpListener(IPAddress.Loopback, 8095);
            ocupada.Start();
            using (Process servico = Process.Start(info))
            {
                Assert.True(servico.WaitForExit(20000));
                Assert.NotEqual(0, servico.ExitCode);
            }
            ocupada.Stop();
        }
    }
}
