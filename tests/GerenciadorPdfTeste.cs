using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuadeNo;
using Xunit;

namespace Testes
{
    public class GerenciadorPdfTeste
    {
        private readonly string pasta = Ambiente.CriarPasta();

        /// <summary>A sale as DrabeTo sends it to QuadeNo: two items, one cancelled, paid in cash.</summary>
        public static JObject Impressao(string diretorioPdf, string impressora = "PDF")
        {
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
            return Ambiente.Executar("pdftotext", "-layout " + arquivo + " -");
        }

        private string Gerar(Func<string, string> imprimir, JObject impressao, string arquivo)
        {
            var retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(imprimir(impressao.ToString()));
            Assert.Equal(1, retorno.codigo);
            Assert.Equal(Path.Combine(pasta, arquivo), retorno.valor.Replace('\\', '/').Replace("//", "/"));
            return TextoPdf(Path.Combine(pasta, arquivo));
        }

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
            string texto = Gerar(j => GerenciadorPdf.ImprimirVenda(j, false), Impressao(pasta), "NFCE_CLIENTE_0000000738.PDF");
            AssertRecibo(texto);
            Assert.Contains("urlSefaz: http://sefaz.example/nfce", texto);
            Assert.Contains("qrCode: [imagem 140x140]", texto);
            Assert.Contains("mensagemTributos: Valor aproximado dos tributos - Federal: R$ 5,60 ", texto);
            Assert.DoesNotContain("R$ R$", texto);
        }

        [Fact]
        public void VendaSat()
        {
            string texto = Gerar(j => GerenciadorPdf.ImprimirVenda(j, true), Impressao(pasta), "SAT_0000789654.PDF");
            AssertRecibo(texto);
            Assert.Contains("totalBrutoItens: 56,00", texto);
            Assert.Contains("barCode: [imagem 280x33]", texto);
        }

        [Fact]
        public void PreVendaUmaEDuasVias()
        {
            JObject impressao = Impressao(pasta);
            impressao["venda"]["viaImpressao"] = "ESTABELECIMENTO";
            AssertRecibo(Gerar(GerenciadorPdf.ImprimirPreVenda, impressao, "PV_ESTABELECIMENTO_0000000738.PDF"));

            impressao["imprimeDuasVias"] = true;
            string texto = Gerar(GerenciadorPdf.ImprimirPreVenda, impressao, "PV_ESTABELECIMENTO_0000000738.PDF");
            Assert.Equal(2, texto.Split(new[] { "descricao: PRODUTO EXEMPLO" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(2, texto.Split(new[] { "totalLiquido: 56,00" }, StringSplitOptions.None).Length - 1);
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

        [Fact]
        public void ImprimeNaFilaDoCups()
        {
            string saida = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            int antes = Directory.Exists(saida) ? Directory.GetFiles(saida).Length : 0;

            var retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(GerenciadorPdf.ImprimirVenda(Impressao(null).ToString(), false));

            Assert.Equal(1, retorno.codigo);
            for (int i = 0; i < 100 && (!Directory.Exists(saida) || Directory.GetFiles(saida).Length == antes); i++)
                Thread.Sleep(200);
            Assert.Equal(antes + 1, Directory.GetFiles(saida).Length);

            retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(GerenciadorPdf.ImprimirVenda(Impressao(null, "NAO_EXISTE").ToString(), false));
            Assert.Equal(-1, retorno.codigo);
        }

        [Fact]
        public void JsonInvalidoDevolveORetornoComOErro()
        {
            var retorno = JsonConvert.DeserializeObject<QuadeNo.Objetos.Retorno>(GerenciadorPdf.ImprimirPreVenda("{ venda: "));
            Assert.Equal(-1, retorno.codigo);
            Assert.False(string.IsNullOrEmpty(retorno.mensagem));
        }
    }
}
