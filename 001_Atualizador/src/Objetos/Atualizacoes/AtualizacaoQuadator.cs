/*
 * Upgrades the Quadator installation from the PAF folder inside the update directory.
 * AtualizarArquivos moves executables into the application folders, copies DLLs and schemas,
 * adjusts ini files, registers COM and .NET DLLs through a hidden cmd.exe, and replaces the
 * SChannel algorithm lists in the registry. Other public steps are separate calls: SQL scripts,
 * the skin-image migration for versions below 5.2, backup of the executables, a Firebird service
 * restart and the web-service address in QuadaTor.ini. diretorioAplicacao is joined with no
 * separator, so it must end in a backslash.
 */
using Atualizador.BD;
using Atualizador.Objetos.Vos;
using Atualizador.Utils;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace Atualizador.Objetos.Atualizacoes
{
    public class AtualizacaoQuadator : IAtualizacao
    {
        private string diretorioAplicacao;
        private Boolean convenioNfe;
        /// <summary>
        /// Public so callers can set it before the two-argument AtualizarArquivos, which passes it
        /// on to the DLL copy; it is false unless set.
        /// </summary>
        public Boolean habilitarLog;
        public AtualizacaoQuadator(string diretorioAplicacao)
        {
            this.diretorioAplicacao = diretorioAplicacao;
        }

        /// <summary>
        /// Keeps convenioNfe in the field, then forwards it with the current habilitarLog value.
        /// </summary>
        public void AtualizarArquivos(string versaoAtual, bool convenioNfe)
        {
            this.convenioNfe = convenioNfe;
            AtualizarArquivos(versaoAtual, convenioNfe, habilitarLog);
        }

        /// <summary>
        /// Commands go through cmd's redirected stdin: change to the DLLs folder, unregister
        /// ManagerNfe.dll, then register it again with /codeBase, both silently. RegAsm.exe is
        /// called by bare name, so it must be found in that folder or on PATH. Close releases the
        /// handle without waiting for the commands to finish.
        /// </summary>
        private void RegistrarManagerDll()
        {
            Process p = new Process();
            p.StartInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
                Verb = "runas",
            };
            string dllManager = String.Format(@"{0}DLLs\ManagerNfe.dll", diretorioAplicacao);
            p.Start();
            p.StandardInput.WriteLine(String.Format(@"cd {0}DLLs", diretorioAplicacao));
            p.StandardInput.WriteLine(String.Format(@"RegAsm.exe {0} -u /s", dllManager));
            p.StandardInput.WriteLine(String.Format(@"RegAsm.exe {0} /codeBase /s", dllManager));
            p.Close();
        }

        /// <summary>
        /// Registers three COM DLLs silently with regsvr32, from inside the DLLs folder.
        /// </summary>
        private void RegistrarDllsQuadator()
        {
            Process process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    Verb = "runas",
                }
            };

            process.Start();
            process.StandardInput.WriteLine(String.Format(@"cd {0}DLLs", diretorioAplicacao));
            process.StandardInput.WriteLine("regsvr32 /s capicom.dll");
            process.StandardInput.WriteLine("regsvr32 /s midas.dll");
            process.StandardInput.WriteLine("regsvr32 /s msxml5.dll");
            process.Close();
        }

        /// <summary>
        /// Each "Functions" value is replaced as a whole with the list below; nothing is merged
        /// with the existing entries. Keys open writable under HKLM; a missing key returns null, so
        /// that list is skipped and no key is created.
        /// </summary>
        private void AdicionarCipherSuites()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Cryptography\Configuration\Local\SSL\00010002", true);
            if (rk != null)
            {
                rk.SetValue("Functions", new string[]
                {
                    "TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA384_P256",
                    "TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA384_P384",
                    "TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA256_P256",
                    "TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA256_P384",
                    "TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA_P256",
                    "TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA_P384",
                    "TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA_P256",
                    "TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA_P384",
                    "TLS_DHE_RSA_WITH_AES_256_GCM_SHA384",
                    "TLS_DHE_RSA_WITH_AES_128_GCM_SHA256",
                    "TLS_DHE_RSA_WITH_AES_256_CBC_SHA",
                    "TLS_DHE_RSA_WITH_AES_128_CBC_SHA",
                    "TLS_RSA_WITH_AES_256_GCM_SHA384",
                    "TLS_RSA_WITH_AES_128_GCM_SHA256",
                    "TLS_RSA_WITH_AES_256_CBC_SHA256",
                    "TLS_RSA_WITH_AES_128_CBC_SHA256",
                    "TLS_RSA_WITH_AES_256_CBC_SHA",
                    "TLS_RSA_WITH_AES_128_CBC_SHA",
                    "TLS_ECDHE_ECDSA_WITH_AES_256_GCM_SHA384_P384",
                    "TLS_ECDHE_ECDSA_WITH_AES_128_GCM_SHA256_P256",
                    "TLS_ECDHE_ECDSA_WITH_AES_128_GCM_SHA256_P384",
                    "TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA384_P384",
                    "TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA256_P256",
                    "TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA256_P384",
                    "TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA_P256",
                    "TLS_ECDHE_ECDSA_WITH_AES_256_CBC_SHA_P384",
                    "TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA_P256",
                    "TLS_ECDHE_ECDSA_WITH_AES_128_CBC_SHA_P384",
                    "TLS_DHE_DSS_WITH_AES_256_CBC_SHA256",
                    "TLS_DHE_DSS_WITH_AES_128_CBC_SHA256",
                    "TLS_DHE_DSS_WITH_AES_256_CBC_SHA",
                    "TLS_DHE_DSS_WITH_AES_128_CBC_SHA"
                }, RegistryValueKind.MultiString);
                rk.Close();
            }

            // The second key gets signature/hash pairs rather than cipher-suite names.
            rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Cryptography\Configuration\Local\SSL\00010003", true);
            if (rk != null)
            {
                rk.SetValue("Functions", new string[]
                {
                    "RSA/SHA512",
                    "ECDSA/SHA512",
                    "RSA/SHA256",
                    "RSA/SHA384",
                    "RSA/SHA1",
                    "ECDSA/SHA256",
                    "ECDSA/SHA384",
                    "ECDSA/SHA1",
                    "DSA/SHA1"
                }, RegistryValueKind.MultiString);
                rk.Close();
            }
        }

        /// <summary>
        /// Steps run in a fixed order: move files, carry over the Integrador ini, NFE configurator
        /// files, DLL and schema copies, legacy shortcut, NFE.ini, DLL registration, cipher lists.
        /// Any failure is rethrown with only its message, and steps already done are not undone.
        /// </summary>
        public void AtualizarArquivos(string versaoAtual, bool convenioNfe, bool habilitarLog)
        {
            try
            {
                // An empty folder argument means the application root: update\PAF\QuadaTor.exe
                // goes to diretorioAplicacao + "QuadaTor.exe".
                MoverArquivo("QuadaTor.exe", "");
                MoverArquivo("IntegradorWeb.jar", "IntegradorWeb");
                MoverArquivo("WSOPaf.jar", "WSOPaf");
                MoverArquivo("Configurador.exe", "Configurador");
                MoverArquivo("IntegradorID.exe", "Integrador");
                MoverArquivo("NFE.exe", "NFE");
                MoverArquivo("ODav.exe", "ODav");
                MoverArquivo("OGestao.exe", "OGestao");
                MoverArquivo("OPv.exe", "OPv");
                MoverArquivo("Importacao.exe", "");
                MoverArquivo("OPath.exe", "");
                // Runs after IntegradorID.exe is in place, so the new executable finds its ini
                // under the new name.
                ValidarNomeIntegradorIni();

                if (convenioNfe)
                {
                    // The three-string overload reads from PAF\ConfiguradorNFE\ and writes into
                    // Configurador\, over the file moved just above.
                    MoverArquivo("ConfiguradorNFE", "Configurador", "Configurador.exe");
                    MoverArquivo("ConfiguradorNFE", "Configurador", "FirebirdSql.Data.FirebirdClient.dll");
                    MoverArquivo("ConfiguradorNFE", "Configurador", "Newtonsoft.Json.dll");
                }

                Funcoes.CopiarDiretorio(ObterDiretorioDLLs(), String.Format("{0}DLLs\\", diretorioAplicacao), habilitarLog);
                Funcoes.CopiarDiretorio(ObterDiretorioSchema(), String.Format("{0}NFE\\Settings\\Schema\\", diretorioAplicacao), true, true);

                // Versão < 5.0
                if (Funcoes.ObterValorVersao(versaoAtual) < Constantes.VALOR_VERSAO_5_0)
                {
                    File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Integrador.lnk"));
                    Funcoes.ExcluirArquivo(String.Format("{0}Integrador\\Integrador.exe", diretorioAplicacao));
                    Funcoes.CriarAtalhoAreaTrabalho("Integrador", String.Format("{0}Integrador\\IntegradorID.exe", diretorioAplicacao));
                }

                AtualizarNFeIni();
                RegistrarManagerDll();
                RegistrarDllsQuadator();
                AdicionarCipherSuites();
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Não foi possível atualizar os executáveis do QUADATOR. Ex: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Copies only when the old ini exists and the new one does not, so an existing
        /// IntegradorID.ini is never overwritten; the old file is left in place.
        /// </summary>
        private void ValidarNomeIntegradorIni()
        {
            string arquivoAntigo = String.Format(@"{0}Integrador\Integrador.ini", diretorioAplicacao);
            string novoArquivo = String.Format(@"{0}Integrador\IntegradorID.ini", diretorioAplicacao);

            if (File.Exists(arquivoAntigo) && !File.Exists(novoArquivo))
            {
                Funcoes.CopiarArquivo(arquivoAntigo, novoArquivo, true);
            }
        }

        /// <summary>
        /// Writes DIRETORIO_GERADOR only when it is blank or missing, so a value already set is
        /// kept.
        /// </summary>
        private void AtualizarNFeIni()
        {
            Ini ini = new Ini(String.Format("{0}NFE\\NFE.ini", diretorioAplicacao));
            if (String.IsNullOrWhiteSpace(ini.GetValor("DANFE", "DIRETORIO_GERADOR", "")))
            {
                ini.WriteString("DANFE", "DIRETORIO_GERADOR", String.Format(@"{0}NFE\GeradorDanfe\", diretorioAplicacao));
                ini.Salvar();
            }
        }

        public void ExecutarScripts(string versaoAtual)
        {
            foreach (string versao in Funcoes.ObterVersaoAtualizacao(versaoAtual))
            {
                // PAF scripts are split on '@', not ';', so a statement may contain semicolons.
                // Each piece is trimmed and run on its own connection.
                string[] sqlScripts = File.ReadAllText(String.Format("{0}PAF_{1}.sql", Funcoes.ObterDiretorioScripts(), versao)).Split(new char[] { '@' });
                foreach (String sqlScript in sqlScripts)
                {
                    if (!String.IsNullOrWhiteSpace(sqlScript))
                    {
                        try
                        {
                            String sqlAgrupado = sqlScript.Trim();
                            ConexaoFactory.GetConexaoPaf().Abrir();
                            ConexaoFactory.GetConexaoPaf().Executar(sqlAgrupado, null);
                            ConexaoFactory.GetConexaoPaf().Fechar();
                        }
                        catch (Exception ex)
                        {
                            // Closes the connection and rethrows with only the message, which
                            // stops the remaining pieces and versions.
                            ConexaoFactory.GetConexaoPaf().Fechar();
                            throw new Exception(String.Format(" Ex: {0}", ex.Message));
                        }
                    }
                }
            }
        }
        public void AtualizarSkinsQuadator(string versaoAtual)
        {
            // Only installs below version 5.2 migrate skins: Skins.zip is extracted, EN0630 is
            // emptied, and one row is inserted per allowed resolution, color and file combination.
            if (Funcoes.ObterValorVersao(versaoAtual) < Constantes.VALOR_VERSAO_5_2)
            {
                try
                {
                    ExtrairImagensQuadator();
                    DeletarImagensBanco();

                    Skin skins = new Skin();

                    foreach (ResolucaoSkin resolucaoSkin in skins.resolucoes)
                    {
                        foreach (CorSkin corSkin in skins.cores)
                        {
                            foreach (ArquivoSkin arquivoSkin in skins.arquivos)
                            {
                                // 30_INFO_ADICIONAL.jpg is stored only for RESOLUCAO_UNIVERSAL,
                                // and every other file only for the other resolutions. A
                                // combination such as the universal resolution with any other file
                                // matches neither branch and gets no row.
                                if (arquivoSkin.arquivo == "30_INFO_ADICIONAL.jpg" && resolucaoSkin.resolucao == Constantes.RESOLUCAO_UNIVERSAL)
                                {
                                    // The path is built with backslashes, then changed to the
                                    // platform separator for loading.
                                    Image imagem = Image.FromFile(String.Format(@"{0}{1}\{2}\{3}", ObterDiretorioSkins(), resolucaoSkin.resolucao, corSkin.cor, arquivoSkin.arquivo).Replace('\\', Path.DirectorySeparatorChar));
                                    // The ids are formatted into the SQL and the image is bound as
                                    // @Imagem. With no column list, the values must follow the
                                    // table's column order: color id, resolution id, file id,
                                    // image.
                                    string sql = String.Format("INSERT INTO EN0630 VALUES ({0}, {1}, {2}, @Imagem)", corSkin.id, resolucaoSkin.id, arquivoSkin.id);
                                    ParametroImagem parametroImagem = new ParametroImagem("@Imagem", Funcoes.ConvertImageToByteArray(imagem, ImageFormat.Jpeg));
                                    // Image.FromFile keeps the file locked until disposed, so it
                                    // is disposed before the file is deleted below.
                                    imagem.Dispose();
                                    ConexaoFactory.GetConexaoPaf().Abrir();
                                    ConexaoFactory.GetConexaoPaf().Executar(sql, parametroImagem);
                                    ConexaoFactory.GetConexaoPaf().Fechar();
                                    Funcoes.ExcluirArquivo(String.Format(@"{0}{1}\{2}\{3}", ObterDiretorioSkins(), resolucaoSkin.resolucao, corSkin.cor, arquivoSkin.arquivo));
                                }
                                else if (arquivoSkin.arquivo != "30_INFO_ADICIONAL.jpg" && resolucaoSkin.resolucao != Constantes.RESOLUCAO_UNIVERSAL)
                                {
                                    Image imagem = Image.FromFile(String.Format(@"{0}{1}\{2}\{3}", ObterDiretorioSkins(), resolucaoSkin.resolucao, corSkin.cor, arquivoSkin.arquivo).Replace('\\', Path.DirectorySeparatorChar));
                                    string sql = String.Format("INSERT INTO EN0630 VALUES ({0}, {1}, {2}, @Imagem)", corSkin.id, resolucaoSkin.id, arquivoSkin.id);
                                    ParametroImagem parametroImagem = new ParametroImagem("@Imagem", Funcoes.ConvertImageToByteArray(imagem, ImageFormat.Jpeg));
                                    imagem.Dispose();
                                    ConexaoFactory.GetConexaoPaf().Abrir();
                                    ConexaoFactory.GetConexaoPaf().Executar(sql, parametroImagem);
                                    ConexaoFactory.GetConexaoPaf().Fechar();
                                    Funcoes.ExcluirArquivo(String.Format(@"{0}{1}\{2}\{3}", ObterDiretorioSkins(), resolucaoSkin.resolucao, corSkin.cor, arquivoSkin.arquivo));
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Clears every row first, so the inserts that follow do not duplicate the images already
        /// stored.
        /// </summary>
        private void DeletarImagensBanco()
        {
            String sql = "DELETE FROM EN0630";
            ConexaoFactory.GetConexaoPaf().Abrir();
            ConexaoFactory.GetConexaoPaf().Executar(sql, null);
            ConexaoFactory.GetConexaoPaf().Fechar();
        }

        private void ExtrairImagensQuadator()
        {
            Funcoes.ExtrairArquivoZip(String.Format(@"{0}Skins.zip", ObterDiretorioSkins()), ObterDiretorioSkins(), "Skins");
        }

        /// <summary>
        /// Integrador.exe and IntegradorID.exe are both backed up, so whichever one exists is kept.
        /// A missing file is skipped without stopping the others.
        /// </summary>
        public void RealizarBackup(string versaoAtual)
        {
            RealizarBackupApp("QuadaTor.exe", "");
            RealizarBackupApp("IntegradorWeb.jar", "IntegradorWeb");
            RealizarBackupApp("WSOPaf.jar", "WSOPaf");
            RealizarBackupApp("Configurador.exe", "Configurador");
            RealizarBackupApp("Integrador.exe", "Integrador");
            RealizarBackupApp("IntegradorID.exe", "Integrador");
            RealizarBackupApp("NFE.exe", "NFE");
            RealizarBackupApp("ODav.exe", "ODav");
            RealizarBackupApp("OGestao.exe", "OGestao");
            RealizarBackupApp("OPv.exe", "OPv");
        }

        /// <summary>
        /// Both services are stopped and then started, each time the guardian before the server.
        /// </summary>
        public void ReiniciarFirebird()
        {
            IniciarPararServicoFireBirdWindows(true);
            IniciarPararServicoFireBirdWindows(false);
        }
        private void IniciarPararServicoFireBirdWindows(Boolean pararServico)
        {
            string nomeServicoGuardian = "FirebirdGuardianDefaultInstance";
            string nomeServicoServidor = "FirebirdServerDefaultInstance";

            Process p = new Process();
            p.StartInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };

            p.Start();
            p.StandardInput.WriteLine(String.Format("cd {0}", Environment.SystemDirectory));

            if (pararServico)
            {
                p.StandardInput.WriteLine(String.Format("net stop {0}", nomeServicoGuardian));
                p.StandardInput.WriteLine(String.Format("net stop {0}", nomeServicoServidor));
            }
            else
            {
                p.StandardInput.WriteLine(String.Format("net start {0}", nomeServicoGuardian));
                p.StandardInput.WriteLine(String.Format("net start {0}", nomeServicoServidor));
            }
            // Closing stdin ends the cmd input, so cmd exits after the net commands and
            // WaitForExit returns when they have finished.
            p.StandardInput.Close();
            p.WaitForExit();
            p.Close();
        }

        /// <summary>
        /// Strips "/idmanager" and ":9999" wherever they appear, then appends ":9999" once. For
        /// example "srv:9999/idmanager" becomes "srv", then "srv:9999"; an empty value becomes
        /// ":9999".
        /// </summary>
        public void AtualizarIni()
        {
            Ini ini = new Ini(String.Format("{0}QuadaTor.ini", diretorioAplicacao));
            string ipWebservice = ini.GetValor("SOLUCAOFISCAL", "IP_WEBSERVICE", "");

            ipWebservice = ipWebservice.Replace("/idmanager", String.Empty);
            ipWebservice = ipWebservice.Replace(":9999", String.Empty);

            ini.WriteString("SOLUCAOFISCAL", "IP_WEBSERVICE", string.Format("{0}:9999", ipWebservice));
            ini.Salvar();
        }

        /// <summary>
        /// This and the next two helpers return folders under PAF in the update directory, with a
        /// trailing backslash.
        /// </summary>
        private string ObterDiretorioDLLs()
        {
            return Funcoes.ObterDiretorioAtualizacao() + "PAF\\DLLs\\";
        }

        private string ObterDiretorioSkins()
        {
            return Funcoes.ObterDiretorioAtualizacao() + "PAF\\Skins\\";
        }
        private string ObterDiretorioSchema()
        {
            return Funcoes.ObterDiretorioAtualizacao() + "PAF\\Schema\\";
        }

        /// <summary>
        /// Copies without overwriting, then deletes the source, so the file is moved. The
        /// destination folder is diretorioAplicacao plus the folder argument, or the argument alone
        /// when the flag is true. ValidarContraBarraDiretorio adjusts it by reference before the
        /// file name is appended. With ("NFE.exe", "NFE") the source is PAF\NFE.exe and the file
        /// lands under diretorioAplicacao + "NFE".
        /// </summary>
        private void MoverArquivo(string aplicativo, string diretorioComplementar, bool diretorioComplementarCompleto = false)
        {
            string origem = String.Format("{0}PAF\\{1}", Funcoes.ObterDiretorioAtualizacao(), aplicativo);
            string destino = diretorioComplementarCompleto ? diretorioComplementar : diretorioAplicacao + diretorioComplementar;
            Funcoes.ValidarContraBarraDiretorio(ref destino);
            destino += aplicativo;
            Funcoes.CopiarArquivo(origem, destino, false);
            Funcoes.ExcluirArquivo(origem);
        }

        /// <summary>
        /// Both sides use the same subfolder pattern with explicit backslashes, so the folder
        /// arguments must not end in a separator.
        /// </summary>
        private void MoverArquivo(string diretorioOrigem, string diretorioDestino, string aplicativo)
        {
            string origem = String.Format(@"{0}PAF\{1}\{2}", Funcoes.ObterDiretorioAtualizacao(), diretorioOrigem, aplicativo);
            string destino = String.Format(@"{0}{1}\{2}", diretorioAplicacao, diretorioDestino, aplicativo);
            Funcoes.CopiarArquivo(origem, destino, false);
            Funcoes.ExcluirArquivo(origem);
        }
        
        /// <summary>
        /// The copy goes straight into the backup folder under the bare file name. Every exception
        /// is swallowed, so an absent executable skips only that copy.
        /// </summary>
        private void RealizarBackupApp(string aplicativo, string diretorioComplementar)
        {
            try
            {
                string destino = Funcoes.ObterDiretorioBackup(false) + aplicativo;
                string origem = diretorioAplicacao + diretorioComplementar;
                Funcoes.ValidarContraBarraDiretorio(ref origem);
                origem += aplicativo;
                Funcoes.CopiarArquivo(origem, destino, false);
            }
            catch (Exception)
            {
            }
        }
    }
}
