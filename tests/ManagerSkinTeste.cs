/*
 * Runs the FrmPrincipal form against a fresh Firebird database and an image folder built for each
 * test, driving it through its private controls by reflection. Each run fills the text boxes and
 * the check box, invokes the Executar click handler, and gathers the message boxes followed by the
 * log lines. Linhas then reads EN0630 back to show which images were stored.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using ManagerSkin;
using Xunit;

namespace Testes
{
    public class ManagerSkinTeste
    {
        private readonly string pasta = Ambiente.CriarPasta();
        private readonly string banco;
        private readonly string imagens;

        public ManagerSkinTeste()
        {
            // The seeded row 7/7/7 with a null image shows whether a run touched the table: the
            // successful runs leave it out of the result, and rejected runs leave it in place.
            banco = Ambiente.CriarBancoQuadator(pasta, "INSERT INTO EN0630 VALUES (7, 7, 7, NULL)");
            imagens = Path.Combine(pasta, "SKINS");
            foreach (string arquivo in new[] { "1024x768/Azul_Claro/01_CAIXA.jpg", "1024x768/Azul_Claro/02_VENDA_ITEM_CC.png", "UNIVERSAL/Roxo/30_INFO_ADICIONAL.jpg" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(imagens, arquivo)));
                // The .png entry is saved as PNG data under a .jpg name, yet row 0/0/2 is expected
                // to begin with the JPEG start bytes FF-D8.
                using (var imagem = new Bitmap(8, 8))
                    imagem.Save(Path.Combine(imagens, arquivo).Replace(".png", ".jpg"), arquivo.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
            }
        }

        private static T Campo<T>(Form form, string nome)
        {
            return (T)form.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private string[] Executar(string diretorioBanco, string senha = Ambiente.SenhaFirebird, bool infoAdicional = false, string log = null)
        {
            using (var form = new FrmPrincipal())
            {
                Campo<TextBox>(form, "txbDiretorioBanco").Text = diretorioBanco;
                Campo<TextBox>(form, "txbUsuarioBanco").Text = "SYSDBA";
                Campo<TextBox>(form, "txbSenhaBanco").Text = senha;
                Campo<TextBox>(form, "txbDiretorioImagens").Text = imagens;
                Campo<CheckBox>(form, "chkInfoAdicional").Checked = infoAdicional;
                // The handler runs with a null sender and null arguments inside Capturar, so its
                // message boxes close without a user.
                var mensagens = Dialogos.Capturar(() => form.GetType().GetMethod("btnExecutar_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null }));
                return mensagens.Concat(Campo<TextBox>(form, "txbLog").Lines).ToArray();
            }
        }

        private string[] Linhas()
        {
            using (var conexao = new FbConnection(Ambiente.StringFirebird(banco)))
            {
                conexao.Open();
                // Rows are ordered by the first three columns; the image column shows only its
                // first two bytes as hex, e.g. FF-D8, and is empty when the value is not a byte
                // array, as with a null.
                using (var leitor = new FbCommand("SELECT A0630_01, A0630_02, A0630_03, A0630_04 FROM EN0630 ORDER BY 1, 2, 3", conexao).ExecuteReader())
                    return Enumerable.Range(0, 100).TakeWhile(i => leitor.Read())
                        .Select(i => string.Format("{0}/{1}/{2}/{3}", leitor[0], leitor[1], leitor[2], leitor[3] is byte[] jpeg ? BitConverter.ToString(jpeg, 0, 2) : "")).ToArray();
            }
        }

        [Fact]
        public void CarregaAsImagensEncontradas()
        {
            string[] saida = Executar(pasta);

            Assert.Equal(new[] { "0/0/1/FF-D8", "0/0/2/FF-D8" }, Linhas());
            // The expected count is 6 x 11 looked-up names less the two images the constructor
            // placed.
            Assert.Equal(6 * 11 - 2, saida.Count(l => l.StartsWith("Arquivo não encontrado => ")));
            Assert.Contains(saida, l => l.EndsWith(@"SKINS\1024x768\Verde_Claro\11_PAGAMENTO.jpg"));
            Assert.Equal("Imagens atualizadas com sucesso", saida.Last(l => l.Length > 0));
        }

        [Fact]
        public void InfoAdicionalSoComACaixaMarcada()
        {
            string[] saida = Executar(pasta, infoAdicional: true);

            Assert.Equal(new[] { "0/0/1/FF-D8", "0/0/2/FF-D8", "2/9/30/FF-D8" }, Linhas());
            Assert.Contains(saida, l => l.EndsWith(@"SKINS\UNIVERSAL\Azul_Claro\30_INFO_ADICIONAL.jpg"));
            // With the box checked, 30_INFO_ADICIONAL is looked up under UNIVERSAL and not under a
            // resolution folder.
            Assert.DoesNotContain(saida, l => l.Contains(@"SKINS\1024x768\Azul_Claro\30_INFO_ADICIONAL.jpg"));
        }

        [Fact]
        public void CampoEmBrancoOuBancoInvalidoNaoTocaNoBanco()
        {
            // Each rejected input must stop before any write, leaving the seeded row as the only
            // one.
            Assert.Equal("Diretório do QUADATOR.FDB não informado!", Executar(" ").First());
            Assert.Equal("Dados para conexão inválidos!", Executar(pasta, senha: "errada").First());
            Assert.Equal("Caminho do banco de dados do QUADATOR inválido!", Executar(Path.Combine(pasta, "nao_existe")).First());
            Assert.Equal(new[] { "7/7/7/" }, Linhas());
        }
    }
}
