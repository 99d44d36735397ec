/*
 * Checks the PDF output of GerenciadorPdf. Each test builds the sale JSON with Impressao, passes
 * it to one entry point, requires the returned Retorno to report success and name the expected
 * file, then reads that PDF back as text with pdftotext. Report content is matched as lines of the
 * form field name, colon, value, such as "razaoSocial: ...". ImprimirNoPapel instead sends the job
 * to the CUPS queue named PDF, waits for its output file, rasterizes every page and measures where
 * the ink lies. Error cases expect codigo -1 in the returned JSON.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuadeNo;
using Xunit;

namespace Testes
{
    public class GerenciadorPdfTeste
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test writes its PDFs and page images
        /// to a fresh folder.
        /// </summary>
        private readonly string pasta = Ambiente.CriarPasta();

        /// <summary>A sale as DrabeTo sends it to QuadeNo: two items, one cancelled, paid in cash.</summary>
        public static JObject Impressao(string diretorioPdf, string impressora = "PDF")
        {
            // impressaoPdf is true only when a folder is given, so a null folder sends the job to
            // the print queue named by impressora instead. The live item totals 2 x 28 = 56,00,
            // matching totalItensVenda, valorTotalAutorizado and the single cash payment, while
            // the cancelled item must stay out of every report.
            return JObject.FromObject(new
            {
                numeroPdv = 1,
                dadosImpressora = new { fabricante = impressora, impressaoSpool = true, impressaoA4 = true, impressaoPdf = diretorioPdf != null, diretorioPdf },
                detalhamento = new
                {
                    empresa = new { razaoSocial = "EMPRESA EXEMPLO LTDA", nomeFantasia = "EMPRESA EXEMPLO", cnpj = "11222333000181", telefone = "4430001000", endereco = "Avenida Exemplo", numero = "100", complemento = "Sala 10", bairro = "Centro", cidade = new { nome = "Maringá", uf = "PR" } },
                    urlSefaz = "http://sefaz.example/nfce",
                    urlSefazConsulta = "http://sefaz.example/consulta",
                    numeroSerie = "900003726",
                    tipoSolucao = "NFCE",
                    fusoHorario = "-03:00"
                },
                venda = new
                {
                    serieDocumento = new { serie = 5, numero = 738 },
                    numeroCFe = 789654,
                    chaveAutorizacao = "41150911222333000181650050000007381000007384",
                    protocoloAutorizacao = "141150000302422",
                    dataHoraEmissao = new DateTime(2015, 9, 3, 9, 36, 25),
                    digitValue = "GbHMS+wv1hjVM82ds7oWvVm2OXo=",
                    token = "000001",
                    csc = "CSC",
                    assinaturaQrCode = "assinatura",
                    ambienteEmissao = 1,
                    formaEmissao = 1,
                    totalItensVenda = 56.00M,
                    valorTotalAutorizado = 56.00M,
                    nomeOperador = "SUPORTE",
                    nomeVendedor = "VENDEDOR EXEMPLO",
                    cliente = new { cpfCnpj = "11144477735", nomeRazao = "CLIENTE EXEMPLO" },
                    itens = new[]
                    {
                        new { codigo = "89102", descricao = "PRODUTO EXEMPLO", unidade = "UN", quantidade = 2M, valorUnitario = 28M, tributoFederal = 10M, cancelado = false },
                        new { codigo = "89103", descricao = "ITEM CANCELADO", unidade = "UN", quantidade = 1M, valorUnitario = 5M, tributoFederal = 0M, cancelado = true }
                    },
                    financeiro = new[] { new { valor = 56.00M, troco = false, formaPagamento = new { descricao = "DINHEIRO", tipo = new { codigo = "01", descricao = "Dinheiro" } } } }
                }
            });
        }

        public static string TextoPdf(string arquivo)
        {
            // -layout keeps the column arrangement, and the final - makes pdftotext write the text
            // to standard output, which comes back as the result.
            return Ambiente.Executar("pdftotext", "-layout " + arquivo + " -");
        }

        /// <summary>
        /// Runs one entry point, requires codigo 1 and a valor naming the expected file in the test
        /// folder, then returns that file's text.
        /// </summary>
        private string Gerar(Func<string, string> imprimir, JObject impressao, string arquivo)
        {
            var retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(imprimir(impressao.ToString()));
            Assert.Equal(1, retorno.codigo);
            // Backslashes become slashes and doubled slashes collapse, so "a\b" and "a//b" both
            // become "a/b" and can equal the Path.Combine result.
            Assert.Equal(Path.Combine(pasta, arquivo), retorno.valor.Replace('\\', '/').Replace("//", "/"));
            return TextoPdf(Path.Combine(pasta, arquivo));
        }

        /// <summary>
        /// Checks shared by every receipt: company, live item, net total and payment type appear,
        /// and the cancelled item does not.
        /// </summary>
        private static void AssertRecibo(string texto)
        {
            Assert.Contains("razaoSocial: EMPRESA EXEMPLO LTDA", texto);
            Assert.Contains("descricao: PRODUTO EXEMPLO", texto);
            Assert.DoesNotContain("ITEM CANCELADO", texto);
            Assert.Contains("totalLiquido: 56,00", texto);
            Assert.Contains("descricaoFormaPagamento: Dinheiro", texto);
        }

        [Fact]
        public void VendaNfce()
        {
            // The NFC-e file name carries the document number 738 padded to ten digits,
            // 0000000738.
            string texto = Gerar(j => GerenciadorPdf.ImprimirVenda(j, false), Impressao(pasta), "NFCE_CLIENTE_0000000738.PDF");
            AssertRecibo(texto);
            Assert.Contains("urlSefaz: http://sefaz.example/nfce", texto);
            Assert.Contains("qrCode: [imagem 140x140]", texto);
            // The expected 5,60 is tributoFederal 10 taken as a percentage of the 56,00 item.
            Assert.Contains("mensagemTributos: Valor aproximado dos tributos - Federal: R$ 5,60 ", texto);
            Assert.DoesNotContain("R$ R$", texto);

            // A folder placed where the PDF would go makes the next write fail, and the call must
            // still return a Retorno, with codigo -1.
            File.Delete(Path.Combine(pasta, "NFCE_CLIENTE_0000000738.PDF"));
            Directory.CreateDirectory(Path.Combine(pasta, "NFCE_CLIENTE_0000000738.PDF"));
            Assert.Equal(-1, JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(GerenciadorPdf.ImprimirVenda(Impressao(pasta).ToString(), false)).codigo);
        }

        [Fact]
        public void VendaSat()
        {
            // SAT receipts are named after numeroCFe 789654 padded to ten digits, not after the
            // document number.
            string texto = Gerar(j => GerenciadorPdf.ImprimirVenda(j, true), Impressao(pasta), "SAT_0000789654.PDF");
            AssertRecibo(texto);
            Assert.Contains("totalBrutoItens: 56,00", texto);
            Assert.Contains("barCode: [imagem 280x33]", texto);

            JObject comDesconto = Impressao(pasta);
            comDesconto["venda"]["itens"][0]["valorDesconto"] = 1M;
            // FrmRelatorio is driven directly, twice on one instance, and both calls write
            // SAT_0000789654.PDF into the same folder, so the text read is what the last call
            // left.
            var frm = new QuadeNo.Impressoes.FrmRelatorio();
            frm.ImprimirSat(comDesconto.ToObject<QuadeNo.Objetos.Impressao>());
            frm.ImprimirSat(comDesconto.ToObject<QuadeNo.Objetos.Impressao>());
            Assert.Contains("totalAlteracaoItem: -2,00", TextoPdf(Path.Combine(pasta, "SAT_0000789654.PDF")));
        }

        [Fact]
        public void PreVendaUmaEDuasVias()
        {
            JObject impressao = Impressao(pasta);
            impressao["venda"]["viaImpressao"] = "ESTABELECIMENTO";
            AssertRecibo(Gerar(GerenciadorPdf.ImprimirPreVenda, impressao, "PV_ESTABELECIMENTO_0000000738.PDF"));

            // With two copies in one file, the item and the total each appear twice, and one copy
            // section is marked for the consumer while the other is not.
            impressao["imprimeDuasVias"] = true;
            string texto = Gerar(GerenciadorPdf.ImprimirPreVenda, impressao, "PV_ESTABELECIMENTO_0000000738.PDF");
            // Splitting on a phrase gives one more piece than there are matches, so Length - 1
            // counts them; two matches give three pieces.
            Assert.Equal(2, texto.Split(new[] { "descricao: PRODUTO EXEMPLO" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(2, texto.Split(new[] { "totalLiquido: 56,00" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("RltPreVendaVia\nviaConsumidor: true\n", texto);
            Assert.Contains("RltPreVendaVia\nviaConsumidor: false\n", texto);
        }

        [Fact]
        public void CancelamentoNfce()
        {
            string texto = Gerar(j => GerenciadorPdf.ImprimirCancelamento(j, false), Impressao(pasta), "NFCE_CANC_CLIENTE_0000000738.PDF");
            AssertRecibo(texto);
            Assert.Contains("viaConsumidor: true", texto);
        }

        [Fact]
        public void CancelamentoSat()
        {
            string texto = Gerar(j => GerenciadorPdf.ImprimirCancelamento(j, true), Impressao(pasta), "SAT_CANC_0000789654.PDF");
            AssertRecibo(texto);
            Assert.Contains("numeroSerie: 900003726", texto);
        }

        /// <summary>Prints on the CUPS queue PDF and gives the ink's bounds on each page of the job, in hundredths of an inch.</summary>
        private List<Rectangle> ImprimirNoPapel(Func<string, string> imprimir, JObject impressao)
        {
            // The CUPS queue PDF is expected to write into a PDF folder under the user's home;
            // files already there are remembered so that only the new one is taken.
            string saida = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            string[] antes = Directory.Exists(saida) ? Directory.GetFiles(saida) : new string[0];

            Assert.Equal(1, JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(imprimir(impressao.ToString())).codigo);
            string pdf = null;
            // Polls every 200 ms for up to 100 rounds, about 20 seconds, until a new file appears
            // and pdfinfo can report its page count, which the loop takes as the file being
            // complete.
            for (int i = 0; i < 100 && (pdf == null || !Ambiente.Executar("pdfinfo", pdf).Contains("Pages:")); i++)
            {
                Thread.Sleep(200);
                pdf = Directory.Exists(saida) ? Directory.GetFiles(saida).Except(antes).FirstOrDefault() : null;
            }
            Assert.NotNull(pdf);

            // At 100 dots per inch one pixel is one hundredth of an inch, the unit PageSettings
            // uses, so the bounds need no scaling; -gray writes one 8-bit image per page.
            Ambiente.Executar("pdftoppm", "-r 100 -gray " + pdf + " " + Path.Combine(pasta, "pagina"));
            var paginas = new List<Rectangle>();
            foreach (string pgm in Directory.GetFiles(pasta, "pagina*.pgm").OrderBy(p => p))
            {
                byte[] dados = File.ReadAllBytes(pgm);
                // A binary PGM header puts the width and height on its second line; only the first
                // 20 bytes are decoded to read them.
                string[] tamanho = Encoding.ASCII.GetString(dados, 0, 20).Split('\n')[1].Split(' ');
                // With one byte per pixel the raster fills the last width x height bytes, so its
                // start is found from the end and the rest of the header never has to be parsed.
                int largura = int.Parse(tamanho[0]), altura = int.Parse(tamanho[1]), inicio = dados.Length - largura * altura;
                // The bounds start inverted, so the first dark pixel sets all four; a page with no
                // ink leaves them inverted.
                int esquerda = largura, topo = altura, direita = 0, baixo = 0;
                for (int y = 0; y < altura; y++)
                    for (int x = 0; x < largura; x++)
                        if (dados[inicio + y * largura + x] < 128)
                        {
                            esquerda = Math.Min(esquerda, x);
                            topo = Math.Min(topo, y);
                            direita = Math.Max(direita, x + 1);
                            baixo = Math.Max(baixo, y + 1);
                        }
                // Right and bottom are one past the last dark pixel, so width and height count
                // pixels exactly.
                paginas.Add(Rectangle.FromLTRB(esquerda, topo, direita, baixo));
                // Each image is deleted so a later call on the same folder cannot measure stale
                // pages.
                File.Delete(pgm);
            }
            return paginas;
        }

        [Fact]
        public void ImprimeNaFilaDoCupsDentroDasMargens()
        {
            // The queue's default page gives the printable area, the margins measured inward from
            // each paper edge, in hundredths of an inch.
            PageSettings pagina = new PrintDocument { PrinterSettings = { PrinterName = "PDF" } }.DefaultPageSettings;
            Rectangle margens = Rectangle.FromLTRB(pagina.Margins.Left, pagina.Margins.Top, pagina.PaperSize.Width - pagina.Margins.Right, pagina.PaperSize.Height - pagina.Margins.Bottom);
            // One unit of slack on each side absorbs rounding between the margin values and the
            // rendered pixels.
            margens.Inflate(1, 1);

            List<Rectangle> venda = ImprimirNoPapel(j => GerenciadorPdf.ImprimirVenda(j, false), Impressao(null));
            Assert.All(venda, tinta => Assert.True(margens.Contains(tinta), tinta + " fora de " + margens));

            JObject preVenda = Impressao(null);
            preVenda["imprimeDuasVias"] = true;
            // ToList takes a snapshot, so only the original payments are cloned and the payment
            // lines double.
            foreach (JToken pagamento in preVenda["venda"]["financeiro"].ToList())
                ((JArray)preVenda["venda"]["financeiro"]).Add(pagamento.DeepClone());
            List<Rectangle> duasVias = ImprimirNoPapel(GerenciadorPdf.ImprimirPreVenda, preVenda);
            Assert.Equal(2, duasVias.Count);
            Assert.All(duasVias, tinta => Assert.True(margens.Contains(tinta), tinta + " fora de " + margens));

            var retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(GerenciadorPdf.ImprimirVenda(Impressao(null, "NAO_EXISTE").ToString(), false));
            Assert.Equal(-1, retorno.codigo);
        }

        [Fact]
        public void EnviaAImpressoraUmArquivoQueOutroLe()
        {
            string arquivo = Path.Combine(pasta, "cupom.txt");
            File.WriteAllText(arquivo, "CUPOM EM ARQUIVO");
            // The file stays open elsewhere with only read access shared, so the send succeeds
            // only if SendFileToPrinter opens it for reading.
            using (new FileStream(arquivo, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(QuadeNo.Impressoes.RawPrinterHelper.SendFileToPrinter("ARQUIVO", arquivo));
        }

        [Fact]
        public void JsonInvalidoDevolveORetornoComOErro()
        {
            // Truncated JSON must not throw out of the call; it returns codigo -1 with a non-empty
            // message.
            var retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(GerenciadorPdf.ImprimirPreVenda("{ venda: "));
            Assert.Equal(-1, retorno.codigo);
            Assert.False(string.IsNullOrEmpty(retorno.mensagem));
        }
    }
}
