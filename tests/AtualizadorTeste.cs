/*
 * xUnit tests of the updater. xUnit builds a new instance per test, so the constructor gives each
 * test its own temp folder, a FERRAMENTAS_LOG path inside it and a freshly rebuilt BDEvleVia.
 * Dispose removes what the test wrote into the package folder beside the test host. Form tests
 * fill private controls through Preencher, then call private click handlers through Clicar and
 * compare the captured messages. The other tests call the update classes' steps in sequence, then
 * check copied files, database rows and the command lines read back by Comandos.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Atualizador.BD;
using Atualizador.Formularios;
using Atualizador.Objetos.Atualizacoes;
using Atualizador.Utils;
using Ionic.Zip;
using Xunit;

namespace Testes
{
    public class AtualizadorTeste : IDisposable
    {
        /// <summary>
        /// Seed rows inserted after the schema script into the BDEvleVia that each test's
        /// constructor rebuilds.
        /// </summary>
        private const string DadosManager =
            "INSERT INTO cidade VALUES (4115200, 'Maringá', 'PR');" +
            "INSERT INTO empresa (id, cnpj, razao_social, nome_fantasia, cidade_codigo_ibge) VALUES (1, '11222333000181', 'EMPRESA EXEMPLO LTDA', 'EMPRESA EXEMPLO', 4115200);" +
            "INSERT INTO pdv (id, identificacao_aplicativo) VALUES (1, 'QUADATOR');" +
            "INSERT INTO parametro VALUES (1, '0'), (5, '5.3.0');";

        /// <summary>
        /// A field initializer, so each test instance gets a folder of its own.
        /// </summary>
        private readonly string pasta = Ambiente.CriarPasta();
        /// <summary>
        /// Folder of the running executable, the test host here; tests write package files in it
        /// and Dispose deletes them.
        /// </summary>
        private readonly string pacote = Application.StartupPath;
        private readonly string log;

        public AtualizadorTeste()
        {
            log = Path.Combine(pasta, "ferramentas.log");
            // Set on the process, so programs started by the code under test inherit it; Comandos
            // reads the same file back.
            Environment.SetEnvironmentVariable("FERRAMENTAS_LOG", log);
            Ambiente.CriarBancoManager(DadosManager);
        }

        /// <summary>The update package lies beside the running program, here the test host.</summary>
        public void Dispose()
        {
            // Directory.Delete throws on a missing folder, hence the Exists check; File.Delete on
            // a missing file does not throw.
            foreach (string nome in new[] { "IDManager", "IDManagerCERTUTIL", "DrabeTo", "DrabeToCERTUTIL", "PAF", "SCRIPTS", "BKP_SOLUCAO_FISCAL" })
                if (Directory.Exists(Path.Combine(pacote, nome)))
                    Directory.Delete(Path.Combine(pacote, nome), true);
            foreach (string nome in new[] { "bemasat.xml", "BemaSAT.dll" })
                File.Delete(Path.Combine(pacote, nome));
        }

        private string Aplicacao(string caminho = "")
        {
            // With pasta /tmp/testes-1a2b3c4d, "IDManager/IDSolucao.xml" gives
            // /tmp/testes-1a2b3c4d/app/IDManager/IDSolucao.xml; the default "" gives the folder
            // with a trailing slash.
            return Path.Combine(pasta, "app") + "/" + caminho;
        }

        private static void Preencher(Form form, string campo, object valor)
        {
            // Reads a private instance field by name; an unknown name makes GetField return null
            // and the call fails. A CheckBox needs a bool and any other control a string, or the
            // cast throws.
            Control controle = (Control)form.GetType().GetField(campo, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            if (controle is CheckBox caixa)
                caixa.Checked = (bool)valor;
            else
                controle.Text = (string)valor;
        }

        private static string[] Clicar(Form form, string botao)
        {
            // Calls the private handler named botao plus "_Click" with null sender and arguments,
            // and returns what Dialogos.Capturar yields, which the tests compare with the expected
            // messages.
            return Dialogos.Capturar(() => form.GetType().GetMethod(botao + "_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null })).ToArray();
        }

        private frmAtualizador CriarForm(string banco, string senhaManager = Ambiente.SenhaPostgres)
        {
            var form = new frmAtualizador();
            Preencher(form, "txtSenhaManager", senhaManager);
            Preencher(form, "txtDiretorioPostgres", Path.Combine(Ambiente.Raiz, "stubs", "windows"));
            Preencher(form, "txtBancoQuadator", banco);
            Preencher(form, "txtSenhaQuadator", Ambiente.SenhaFirebird);
            Preencher(form, "txtDiretorioAplicacao", Aplicacao());
            return form;
        }

        private void Escrever(string caminho, string conteudo)
        {
            // Creates missing parent folders, so nested paths such as IDManager/bin/Servico.dll
            // can be written directly.
            Directory.CreateDirectory(Path.GetDirectoryName(caminho));
            File.WriteAllText(caminho, conteudo);
        }

        private string[] Comandos()
        {
            // With no log file, no logged tool ran, and an empty array lets Assert.Empty pass.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        [Fact]
        public void CampoEmBrancoMostraSuaMensagem()
        {
            // Each click must give exactly one message, and each step clears the previous error.
            // First the password is blank. Then no module is checked. Then DrabeTo is checked, but
            // pasta/app is never created here.
            using (var form = CriarForm("QUADATOR.FDB", senhaManager: ""))
            {
                Assert.Equal(new[] { Mensagem.MSG_ERRO_SENHA_NAO_INFORMADA }, Clicar(form, "btnTestarConexao"));

                Preencher(form, "txtSenhaManager", Ambiente.SenhaPostgres);
                Assert.Equal(new[] { Mensagem.MSG_ERRO_NENHUM_MODULO_SELECIONADO }, Clicar(form, "btnAtualizar"));

                Preencher(form, "chkDrabeTo", true);
                Assert.Equal(new[] { Mensagem.MSG_ERRO_DIRETORIO_INSTALACAO_INVALIDO }, Clicar(form, "btnAtualizar"));
            }
        }

        [Fact]
        public void TestaAsDuasConexoes()
        {
            // Three cases: both passwords right, a wrong Postgres password, and a Firebird file
            // that does not exist.
            string banco = Ambiente.CriarBancoQuadator(pasta);

            using (var form = CriarForm(banco))
                Assert.Equal(new[] { Mensagem.MSG_SUCC_CONEXAO_REALIZADA }, Clicar(form, "btnTestarConexao"));

            using (var form = CriarForm(banco, senhaManager: "errada"))
                Assert.Equal(new[] { Mensagem.MSG_ERRO_DADOS_INVALIDOS_BD }, Clicar(form, "btnTestarConexao"));

            using (var form = CriarForm(Path.Combine(pasta, "NAO_EXISTE.FDB")))
                Assert.Equal(new[] { Mensagem.MSG_ERRO_CAMINHO_INVALIDO_BD_QUADATOR }, Clicar(form, "btnTestarConexao"));
        }

        [Fact]
        public void LicencaRecusadaOuSemServicoNaoAtualizaNada()
        {
            string banco = Ambiente.CriarBancoQuadator(pasta, "INSERT INTO EN0600 VALUES (129, 'N')");
            // The package's DrabeTo.exe exists, so the assertions below show the license outcome
            // alone stopped the update.
            Escrever(Path.Combine(pacote, "DrabeTo", "DrabeTo.exe"), "novo");

            foreach (string porta in new[] { "8083", "9" })
            {
                // The config is rewritten on each pass so the updater reads the current port.
                Escrever(Aplicacao("IDManager/IDSolucao.xml"), "<configuracao><servicoLicencaIp>127.0.0.1</servicoLicencaIp><servicoLicencaPorta>" + porta + "</servicoLicencaPorta></configuracao>");

                using (var form = CriarForm(banco))
                {
                    Preencher(form, "chkDrabeTo", true);
                    string mensagem = Assert.Single(Clicar(form, "btnAtualizar"));
                    // With port 8083 the message must contain "Licença recusada"; with port 9 the
                    // empty string always matches, so only the single message and the missing
                    // success text are checked.
                    Assert.Contains(porta == "8083" ? "Licença recusada" : "", mensagem);
                    Assert.DoesNotContain(Mensagem.MSG_SUCC_LICENCA_ATUALIZADA, mensagem);
                }

                // After a refused license nothing is copied, no backup folder exists, the PDV
                // license stays NULL and no tool command is logged.
                Assert.False(Directory.Exists(Aplicacao("DrabeTo")));
                Assert.False(Directory.Exists(Path.Combine(pacote, "BKP_SOLUCAO_FISCAL")));
                Assert.Equal(DBNull.Value, Ambiente.ConsultarManager("SELECT licenca FROM pdv WHERE id = 1"));
                Assert.Empty(Comandos());
            }
        }

        [Fact]
        public void AtualizaOIDManager()
        {
            Escrever(Path.Combine(pacote, "IDManager", "IDManager.dll"), "nova versão");
            Escrever(Path.Combine(pacote, "IDManager", "bin", "Servico.dll"), "novo serviço");
            Escrever(Path.Combine(pacote, "SCRIPTS", "MANAGER_5.4.sql"), "INSERT INTO parametro VALUES (54, 'script 5.4');");
            // The existing config holds bancoPorta 1 and a logCaminho; the assertions below expect
            // the port rewritten to 5432 and logCaminho kept.
            Escrever(Aplicacao("IDManager/IDSolucao.xml"), "<configuracao><bancoPorta>1</bancoPorta><logCaminho>/var/log/id</logCaminho></configuracao>");

            ConexaoFactory.CriarConexao("postgres", Ambiente.SenhaPostgres, 5432, "");
            // The steps run in the order the updater needs: files, then scripts from version 5.3,
            // then config, then publishing and starting the service.
            var manager = new AtualizacaoManager(Aplicacao());
            manager.AtualizarArquivos("5.3", true);
            manager.ExecutarScripts("5.3");
            manager.AtualizarXMLConfiguracao("5.3", "5432", Ambiente.SenhaPostgres, "postgres");
            manager.PublicarServicoWindows();
            manager.IniciarServicoWindows();

            Assert.Equal("nova versão", File.ReadAllText(Aplicacao("IDManager/IDManager.dll")));
            Assert.Equal("novo serviço", File.ReadAllText(Aplicacao("IDManager/bin/Servico.dll")));
            // Only MANAGER_5.4.sql exists in the package, and coming from 5.3 it must have run,
            // putting row 54 into parametro.
            Assert.Equal("script 5.4", Ambiente.ConsultarManager("SELECT valor FROM parametro WHERE id = 54"));
            string configuracao = File.ReadAllText(Aplicacao("IDManager/IDSolucao.xml"));
            Assert.Contains("<bancoPorta>5432</bancoPorta>", configuracao);
            Assert.Contains("<logCaminho>/var/log/id</logCaminho>", configuracao);
            // Any logged line that starts with InstallUtil and ends with DradaRen.exe passes.
            Assert.Contains(Comandos(), c => c.StartsWith("InstallUtil") && c.EndsWith("DradaRen.exe"));
            Assert.Contains("cmd> net start IDManager", Comandos());
        }

        [Fact]
        public void AtualizaOIDManagerDaVersao51LevandoOSatAoSistema()
        {
            string sistema = Path.Combine(pasta, "system32");
            // Points the system folder at pasta/system32, so the test can read the SAT files
            // copied there.
            Environment.SetEnvironmentVariable("DIRETORIO_SISTEMA", sistema);
            Escrever(Path.Combine(pacote, "bemasat.xml"), "<config><Sistema><Porta>COM1</Porta></Sistema></config>");
            Escrever(Path.Combine(pacote, "BemaSAT.dll"), "sat");
            Escrever(Path.Combine(pacote, "IDManager", "IDManager.dll"), "nova versão");
            Escrever(Path.Combine(pacote, "IDManagerCERTUTIL", "certutil.exe"), "certutil");
            // "5.2".Replace(".", "") gives 52, so the scripts insert ids 52, 53 and 54; coming
            // from 5.1 all three must run, hence the count of 3.
            foreach (string versao in new[] { "5.2", "5.3", "5.4" })
                Escrever(Path.Combine(pacote, "SCRIPTS", "MANAGER_" + versao + ".sql"), "INSERT INTO parametro VALUES (" + versao.Replace(".", "") + ", 'script');");
            // The package's bemasat.xml says COM1 while the installed one says \\.\COM7; the
            // system copy must end up with Porta COM7.
            Escrever(Aplicacao("IDManager/Config/bemasat.xml"), @"<config><serial><port_name>\\.\COM7</port_name></serial></config>");

            ConexaoFactory.CriarConexao("postgres", Ambiente.SenhaPostgres, 5432, "");
            var manager = new AtualizacaoManager(Aplicacao());
            manager.AtualizarArquivos("5.1", true);
            manager.ExecutarScripts("5.1");
            manager.PublicarServicoWindows();
            manager.IniciarServicoWindows();

            Assert.Equal("sat", File.ReadAllText(Path.Combine(sistema, "BemaSAT.dll")));
            Assert.Contains("<Porta>COM7</Porta>", File.ReadAllText(Path.Combine(sistema, "bemasat.xml")));
            Assert.Equal("nova versão", File.ReadAllText(Aplicacao("IDManager/IDManager.dll")));
            // The package folder IDManagerCERTUTIL lands as IDManager/CERTUTIL.
            Assert.Equal("certutil", File.ReadAllText(Aplicacao("IDManager/CERTUTIL/certutil.exe")));
            Assert.Equal(3L, Ambiente.ConsultarManager("SELECT COUNT(*) FROM parametro WHERE id IN (52, 53, 54)"));
            Assert.Contains(Comandos(), c => c.StartsWith("InstallUtil") && c.EndsWith("DradaRen.exe"));
            Assert.Contains("cmd> net start IDManager", Comandos());
        }

        [Fact]
        public void AtualizaODrabeTo()
        {
            // Without a DrabeTo package folder the copy step must throw; Assert.Throws requires
            // exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => new AtualizacaoPrinter(Aplicacao()).AtualizarArquivos("5.3", false));

            Escrever(Path.Combine(pacote, "DrabeTo", "DrabeTo.exe"), "novo");
            Escrever(Path.Combine(pacote, "DrabeToCERTUTIL", "certutil.exe"), "certutil");

            var printer = new AtualizacaoPrinter(Aplicacao());
            printer.GerenciarRegistros();
            printer.AtualizarArquivos("5.3", true);
            printer.PublicarServicoWindows();
            printer.IniciarServicoWindows();

            Assert.Equal("novo", File.ReadAllText(Aplicacao("DrabeTo/DrabeTo.exe")));
            Assert.Equal("certutil", File.ReadAllText(Aplicacao("DrabeTo/CERTUTIL/certutil.exe")));
            Assert.Contains(Comandos(), c => c.StartsWith("InstallUtil") && c.EndsWith("DrabeTo.exe"));
            // Besides installing, the service start mode is set to auto through sc.
            Assert.Contains("cmd> sc config DrabeTo start= auto", Comandos());
        }

        [Fact]
        public void AtualizaOQuadaTor()
        {
            string banco = Ambiente.CriarBancoQuadator(pasta);
            Escrever(Path.Combine(pacote, "PAF", "QuadaTor.exe"), "novo");
            Escrever(Path.Combine(pacote, "PAF", "OPv.exe"), "opv");
            // Two statements separated by '@'; the count of 2 below shows both ran.
            Escrever(Path.Combine(pacote, "SCRIPTS", "PAF_5.4.sql"), "INSERT INTO EN0600 VALUES (154, 'a') @ INSERT INTO EN0600 VALUES (155, 'b')");
            // The ini has a comment and a key before its first section; both must survive, while
            // IP_WEBSERVICE goes from servidor/idmanager to servidor:9999.
            Escrever(Aplicacao("QuadaTor.ini"), "; antes das secoes\nMODO=1\n[SOLUCAOFISCAL]\nIP_WEBSERVICE=servidor/idmanager\n");

            ConexaoFactory.CriarConexao("SYSDBA", Ambiente.SenhaFirebird, banco);
            var quadator = new AtualizacaoQuadator(Aplicacao());
            quadator.AtualizarArquivos("5.3", false, false);
            quadator.ExecutarScripts("5.3");
            quadator.AtualizarSkinsQuadator("5.3");
            quadator.AtualizarIni();
            quadator.ReiniciarFirebird();

            // QuadaTor.exe is moved, not copied, from PAF to the app root, and OPv.exe goes into
            // an OPv subfolder.
            Assert.Equal("novo", File.ReadAllText(Aplicacao("QuadaTor.exe")));
            Assert.Equal("opv", File.ReadAllText(Aplicacao("OPv/OPv.exe")));
            Assert.False(File.Exists(Path.Combine(pacote, "PAF", "QuadaTor.exe")));
            Assert.Equal(2L, Ambiente.ConsultarQuadator(banco, "SELECT COUNT(*) FROM EN0600 WHERE A0600_01 IN (154, 155)"));
            Assert.Contains("IP_WEBSERVICE=servidor:9999", File.ReadAllText(Aplicacao("QuadaTor.ini")));
            Assert.StartsWith("; antes das secoes\nMODO=1\n", File.ReadAllText(Aplicacao("QuadaTor.ini")));
            Assert.Contains("cmd> regsvr32 /s capicom.dll", Comandos());
            Assert.Contains("cmd> net start FirebirdServerDefaultInstance", Comandos());
        }

        [Fact]
        public void SkinsAntesDa52VaoParaOBanco()
        {
            // The Where keeps file id 30 only under the UNIVERSAL resolution and every other id
            // only under the other resolutions: id 30 under another resolution, or id 7 under
            // UNIVERSAL, is left out.
            string banco = Ambiente.CriarBancoQuadator(pasta, "INSERT INTO EN0630 VALUES (9, 9, 9, NULL)");
            string skins = Path.Combine(pacote, "PAF", "Skins");
            Directory.CreateDirectory(skins);
            var skin = new Atualizador.Objetos.Skin();
            using (var zip = new ZipFile())
            using (var imagem = new System.Drawing.Bitmap(4, 4))
            using (var jpeg = new MemoryStream())
            {
                // One 4x4 JPEG serves as the content of every entry; ToArray copies the stream's
                // whole buffer each time.
                imagem.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                foreach (var resolucao in skin.resolucoes)
                    foreach (var cor in skin.cores)
                        foreach (var arquivo in skin.arquivos.Where(a => (a.id == 30) == (resolucao.resolucao == "UNIVERSAL")))
                            zip.AddEntry(string.Format("{0}/{1}/{2}", resolucao.resolucao, cor.cor, arquivo.arquivo), jpeg.ToArray());
                zip.Save(Path.Combine(skins, "Skins.zip"));
            }

            ConexaoFactory.CriarConexao("SYSDBA", Ambiente.SenhaFirebird, banco);
            new AtualizacaoQuadator(Aplicacao()).AtualizarSkinsQuadator("5.1");

            Assert.Equal(3L * 6 * 11 + 6, Ambiente.ConsultarQuadator(banco, "SELECT COUNT(*) FROM EN0630"));
            Assert.Equal(6L, Ambiente.ConsultarQuadator(banco, "SELECT COUNT(*) FROM EN0630 WHERE A0630_02 = 9 AND A0630_03 = 30"));
        }

        [Fact]
        public void GeraOsBackups()
        {
            string banco = Ambiente.CriarBancoQuadator(pasta);
            Escrever(Aplicacao("QuadaTor.exe"), "instalado");

            // The Postgres connection gets stubs/windows as its tools folder. Both databases are
            // backed up, then the installed QuadaTor.exe.
            ConexaoFactory.CriarConexao("postgres", Ambiente.SenhaPostgres, 5432, Path.Combine(Ambiente.Raiz, "stubs", "windows"));
            ConexaoFactory.CriarConexao("SYSDBA", Ambiente.SenhaFirebird, banco);
            ConexaoFactory.GetConexaoManager().GerarBackup();
            ConexaoFactory.GetConexaoPaf().GerarBackup();
            new AtualizacaoQuadator(Aplicacao()).RealizarBackup("5.3");

            // The backup folder is named by today's date in the Constantes.FMT_DATA_EUA format.
            string backup = Path.Combine(pacote, "BKP_SOLUCAO_FISCAL", DateTime.Now.ToString(Constantes.FMT_DATA_EUA));
            // Files written by pg_dump in its custom format begin with the bytes PGDMP.
            Assert.StartsWith("PGDMP", File.ReadAllText(Path.Combine(backup, "SOLUCAO_FISCAL", "MANAGER.backup")));
            Assert.True(new FileInfo(Path.Combine(backup, "PAF", "QUADATOR.fbk")).Length > 0);
            Assert.Equal("instalado", File.ReadAllText(Path.Combine(backup, "PAF", "QuadaTor.exe")));

            // With a wrong password the Postgres backup must throw exactly Exception.
            ConexaoFactory.CriarConexao("postgres", "errada", 5432, Path.Combine(Ambiente.Raiz, "stubs", "windows"));
            Assert.Throws<Exception>(() => ConexaoFactory.GetConexaoManager().GerarBackup());
        }
    }
}
