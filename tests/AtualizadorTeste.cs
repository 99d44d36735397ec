using System.Reflection;
using System.Windows.Forms;
using Atualizador.Formularios;
using Atualizador.Utils;
using Xunit;

namespace Testes
{
    public class AtualizadorTeste
    {
        private static void Preencher(Form form, string campo, string valor)
        {
            ((Control)form.GetType().GetField(campo, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = valor;
        }

        private static void Clicar(Form form, string botao)
        {
            form.GetType().GetMethod(botao + "_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        [Fact]
        public void CampoEmBrancoMostraSuaMensagem()
        {
            using (var form = new frmAtualizador())
            {
                Preencher(form, "txtSenhaManager", "");
                var mensagens = Dialogos.Capturar(() => Clicar(form, "btnTestarConexao"));
                Assert.Equal(new[] { Mensagem.MSG_ERRO_SENHA_NAO_INFORMADA }, mensagens);
            }
        }
    }
}
