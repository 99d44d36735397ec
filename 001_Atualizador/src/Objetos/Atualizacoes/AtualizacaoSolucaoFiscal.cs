/*
 * Installs and updates a Windows service and its files from an update directory, and can restart
 * the local Postgres service. Subclasses supply the service name and the IIS directories. A run
 * without a current version removes the service and copies the files. An update from a version at
 * or below Constantes.VALOR_VERSAO_5_2 also copies the BemaSat files into the system directory and
 * moves the serial port setting there. Most service work is done by writing commands to a hidden
 * cmd.exe and sleeping for a fixed time rather than waiting for the commands to finish.
 */
using Atualizador.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace Atualizador.Objetos.Atualizacoes
{
    public abstract class AtualizacaoSolucaoFiscal : IAtualizacao
    {
        public bool habilitarLog = false; // padrão
        protected abstract string GetDiretorioOrigemIIS();
        protected abstract string GetDiretorioDestinoIIS();
        /// <summary>
        /// Called with the default false, the name serves as the service name and the folder name;
        /// PublicarServicoWindows passes true to get the executable's file name.
        /// </summary>
        protected abstract string GetNomeServico(bool servico = false);
        public string diretorioAplicacao { get; private set; }

        /// <summary>
        /// The application directory must end with a path separator, since ObterDiretorioDestinoWS
        /// appends the service name to it directly.
        /// </summary>
        public AtualizacaoSolucaoFiscal(string diretorioAplicacao)
        {
            this.diretorioAplicacao = diretorioAplicacao;
        }

        /// <summary>
        /// Wraps any deletion failure in a new exception that names the IIS source directory and
        /// keeps only the inner message.
        /// </summary>
        private void ExcluirArquivosIIS()
        {
            try { Funcoes.ExcluirDiretorio(GetDiretorioOrigemIIS()); }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Não foi possível deletar os arquivos do diretório {0}. Erro: {1}",
                                                  GetDiretorioOrigemIIS(), ex.Message));
            }
        }

        /// <summary>
        /// Sets the service to start automatically, then starts it, through commands written to a
        /// hidden cmd.exe.
        /// </summary>
        public void IniciarServicoWindows()
        {
            try
            {
                Process processo = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = "cmd.exe",
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardInput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true
                    }
                };
                processo.Start();
                processo.StandardInput.WriteLine(string.Format("cd {0}", Environment.SystemDirectory));
                processo.StandardInput.WriteLine(string.Format("sc config {0} start= auto", GetNomeServico())); //configura o serviço para iniciar automaticamente
                // The commands run asynchronously in cmd, so the pause gives sc config time to
                // finish before net start is sent.
                Thread.Sleep(1000);
                processo.StandardInput.WriteLine(string.Format("net start {0}", GetNomeServico()));
                // Gives net start time to run before the shell is closed; its output is never read
                // or checked.
                Thread.Sleep(2000);
                processo.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Falha ao iniciar serviços do windows. {0}",
                                                  ex.Message));
            }
        }
                             
        /// <summary>
        /// Stops the Postgres service when pararServico is true and starts it otherwise, then waits
        /// one second.
        /// </summary>
        private void IniciarPararServicoPostgresWindows(bool pararServico)
        {
            string versaoPostgres = Funcoes.ObterVersaoPostgres();

            // The service name depends on whether a PostgreSQL folder exists under the 32-bit
            // Program Files. With version "9.6" and no such folder the name is
            // "postgresql-x64-9.6"; with the folder it is "postgresql-9.6".
            string nomeServicoPostgres = Directory.Exists(string.Format(@"{0}\PostgreSQL", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)))
                                       ? string.Format("postgresql-{0}", versaoPostgres)
                                       : string.Format("postgresql-x64-{0}", versaoPostgres);

            Process processo = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };
            processo.Start();
            processo.StandardInput.WriteLine(string.Format("cd {0}", Environment.SystemDirectory));
            if (pararServico)
            {
                processo.StandardInput.WriteLine(string.Format("net stop {0}", nomeServicoPostgres));
            }
            else
            {
                processo.StandardInput.WriteLine(string.Format("net start {0}", nomeServicoPostgres));
            }
            Thread.Sleep(1000);
            processo.Close();
        }

        /// <summary>
        /// Returns the service's install folder, for example "C:\App\" plus service "X" gives
        /// "C:\App\X\", always with a trailing backslash so callers can append file names.
        /// </summary>
        private string ObterDiretorioDestinoWS()
        {
            return string.Format(@"{0}{1}\",
                                 diretorioAplicacao, GetNomeServico());
        }

        /// <summary>
        /// Registers the service executable with the .NET Framework 4 InstallUtil and blocks until
        /// the installer exits.
        /// </summary>
        public void PublicarServicoWindows()
        {
            try
            {
                Thread.Sleep(500);
                string pathInstallUtil = @"C:\Windows\Microsoft.NET\Framework\v4.0.30319\InstallUtil.exe";
                string serviceFile = string.Format("{0}{1}.exe",
                                                   ObterDiretorioDestinoWS(),
                                                   GetNomeServico(true));
                var processInfo = new ProcessStartInfo()
                {
                    FileName = pathInstallUtil,
                    Arguments = serviceFile,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };

                Process processo = new Process()
                {
                    StartInfo = processInfo
                };
                processo.Start();
                // Output is drained before WaitForExit so the child cannot stall on a full
                // redirected output buffer.
                processo.StandardOutput.ReadToEnd();
                processo.WaitForExit();
                processo.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Falha ao publicar serviços do windows. {0}",
                                                  ex.Message));
            }
        }

        /// <summary>
        /// Stops the service and then deletes its registration, wrapping any failure in one
        /// exception.
        /// </summary>
        public void RemoverServicoWindows()
        {
            try
            {
                PararServico();
                DeletarServico();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Falha ao parar e remover serviços do windows. {0}",
                                                  ex.Message));
            }
        }

        /// <summary>
        /// Sends net stop and closes at once, without pausing; the long wait in DeletarServico
        /// follows it.
        /// </summary>
        private void PararServico()
        {
            Process processo = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };
            processo.Start();
            processo.StandardInput.WriteLine(string.Format("cd {0}", Environment.SystemDirectory));
            processo.StandardInput.WriteLine(string.Format("net stop {0}", GetNomeServico()));
            processo.Close();
        }

        private void DeletarServico()
        {
            Process processo = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };
            processo.Start();
            processo.StandardInput.WriteLine(string.Format("cd {0}", Environment.SystemDirectory));
            processo.StandardInput.WriteLine(string.Format("sc delete {0}", GetNomeServico()));
            // Waits 70 seconds after sc delete, which makes every removal, and so every backup or
            // fresh install, take at least that long.
            Thread.Sleep(70 * 1000);
            processo.Close();
        }

        /// <summary>
        /// With an empty current version the service is removed first. Then the service folder and
        /// its CERTUTIL subfolder are copied from the update directory, using the habilitarLog
        /// parameter rather than the field.
        /// </summary>
        public void AtualizarArquivos(string versaoAtual, bool habilitarLog)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(versaoAtual))
                    RemoverServicoWindows();

                // Only updates from a known version at or below the threshold get the BemaSat
                // files in the system directory, and the port migration then needs those copied
                // files to exist.
                if (!string.IsNullOrWhiteSpace(versaoAtual) && Funcoes.ObterValorVersao(versaoAtual) <= Constantes.VALOR_VERSAO_5_2)
                {
                    Funcoes.CopiarArquivo(Funcoes.ObterDiretorioAtualizacao() + Constantes.BEMASAT_XML, FuncoesNativas.ObterSystemDiretorio() + Constantes.BEMASAT_XML, false);
                    Funcoes.CopiarArquivo(Funcoes.ObterDiretorioAtualizacao() + Constantes.BEMASAT_DLL, FuncoesNativas.ObterSystemDiretorio() + Constantes.BEMASAT_DLL, false);
                    // The pause comes before AtualizarBemaSat loads the XML just copied into the
                    // system directory.
                    Thread.Sleep(1000);
                    // This runs before the new service files are copied, so the old Config folder
                    // at the destination can still be read.
                    AtualizarBemaSat();
                }

                Funcoes.CopiarDiretorio(Funcoes.ObterDiretorioAtualizacao() + GetNomeServico(),
                                                                ObterDiretorioDestinoWS(), habilitarLog, true, false);

                Funcoes.CopiarDiretorio(string.Format(@"{0}{1}CERTUTIL", Funcoes.ObterDiretorioAtualizacao(), GetNomeServico()),
                                                                    string.Format(@"{0}CERTUTIL", ObterDiretorioDestinoWS()), habilitarLog, true, true);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Falha durante a publicação do {0}. {1}", GetNomeServico(), ex.Message));
            }
        }

        /// <summary>
        /// Does nothing when there is no current version. Otherwise it removes the service and
        /// waits ten seconds; no files are copied here.
        /// </summary>
        public void RealizarBackup(string versaoAtual)
        {
            if (string.IsNullOrWhiteSpace(versaoAtual))
                return;

            RemoverServicoWindows();

            Thread.Sleep(10000);

        }

        /// <summary>
        /// Moves the serial port setting from the old per-service config to the system-directory
        /// config, then deletes the old config, the DLL in the service folder and the Config
        /// folder. Any failure, such as a missing file or element, is swallowed, so the update
        /// continues with the port unchanged.
        /// </summary>
        private void AtualizarBemaSat()
        {
            try
            {
                string arquivoConfiguracaoSat = string.Format(@"{0}Config\{1}", ObterDiretorioDestinoWS(), Constantes.BEMASAT_XML);

                if (!File.Exists(arquivoConfiguracaoSat))
                    throw new Exception("Arquivo não encontrado");

                XElement xnPortaSerialAntiga = XElement.Load(arquivoConfiguracaoSat);
                string valorPorta = xnPortaSerialAntiga.Element("serial").Element("port_name").Value;

                // Strips the Win32 device prefix, so "\\.\COM10" becomes "COM10".
                valorPorta = valorPorta.Replace(@"\\.\", "");

                Funcoes.ExcluirArquivo(arquivoConfiguracaoSat);
                Funcoes.ExcluirArquivo(ObterDiretorioDestinoWS() + Constantes.BEMASAT_DLL);
                Funcoes.ExcluirDiretorio(string.Format(@"{0}Config", ObterDiretorioDestinoWS()));

                string arquivoConfiguracaoSistema = FuncoesNativas.ObterSystemDiretorio() + Constantes.BEMASAT_XML;

                XElement xnPortaSerialEditada = XElement.Load(arquivoConfiguracaoSistema);
                xnPortaSerialEditada.Element("Sistema").Element("Porta").SetValue(valorPorta);
                xnPortaSerialEditada.Save(arquivoConfiguracaoSistema);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restarts Postgres as a stop followed by a start, each with a one second pause.
        /// </summary>
        public void ReiniciarPostgres()
        {
            IniciarPararServicoPostgresWindows(true);
            IniciarPararServicoPostgresWindows(false);
        }
    }
}
