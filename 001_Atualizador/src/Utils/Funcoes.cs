/*
 * Static helpers for the updater's forms: message boxes, version lookups, shortcut and zip
 * handling, readers for XML and text-box values, and file and folder operations. Folder paths
 * built here mostly end in a backslash because ValidarContraBarraDiretorio normalises them, so
 * callers can append names directly. A version string goes through ObterValorVersao to a decimal
 * and is then matched against the ordered list in Versoes, from which ObterVersaoAtualizacao picks
 * the later steps. CopiarDiretorio is the main copy routine: it keeps the destination's
 * configuration file across a full replacement of the folder.
 */
using Atualizador.Objetos.Enums;

using IWshRuntimeLibrary;

using MetroFramework.Controls;
using MetroFramework.Forms;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

using File = System.IO.File;

namespace Atualizador.Utils
{
    public static class Funcoes
    {
        #region Atualizador
        public static string ObterVersaoAtualizador()
        {
            string versaoAtual = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return versaoAtual;
        }
        #endregion

        #region Janela Mensagem

        /// <summary>
        /// tamanhoJanela is passed to MetroMessageBox as the box height; the three message methods
        /// differ only in caption and icon.
        /// </summary>
        public static void ExibirMensagemAtencao(MetroForm form, string mensagem, int tamanhoJanela = 150)
        {
            MetroFramework.MetroMessageBox.Show(form, mensagem, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning, tamanhoJanela, true);
        }

        public static void ExibirMensagemErro(MetroForm form, string mensagem, int tamanhoJanela = 150)
        {
            MetroFramework.MetroMessageBox.Show(form, mensagem, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Stop, tamanhoJanela, true);
        }

        public static void ExibirMensagemSucesso(MetroForm form, string mensagem, int tamanhoJanela = 150)
        {
            MetroFramework.MetroMessageBox.Show(form, mensagem, "Sucesso", MessageBoxButtons.OK, MessageBoxIcon.Information, tamanhoJanela, true);
        }

        /// <summary>
        /// Returns true only when the user picks Yes. Closing the box any other way counts as No.
        /// </summary>
        public static Boolean RealizarConfirmacao(MetroForm form, string mensagem)
        {
            return DialogResult.Yes.Equals(MetroFramework.MetroMessageBox.Show(form, mensagem, "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question, true));
        }

        /// <summary>
        /// Reads the version resource of the file at the path given. A missing or unreadable file
        /// returns an empty string instead of throwing.
        /// </summary>
        public static string ObterVersaoApp(string aplicativo, bool versaoCompleta = true)
        {
            try
            {
                if (versaoCompleta)
                {
                    return FileVersionInfo.GetVersionInfo(aplicativo).FileVersion;
                }

                return string.Format("{0}.", FileVersionInfo.GetVersionInfo(aplicativo).FileMajorPart.ToString()) + string.Format("{0}", FileVersionInfo.GetVersionInfo(aplicativo).FileMinorPart.ToString());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Walks down to the deepest inner exception that still has a non-blank message. Example:
        /// outer "A" → inner "B" → inner with a blank message gives "B".
        /// </summary>
        public static string GetDetalhamentoException(Exception ex)
        {
            if (ex.InnerException == null || string.IsNullOrWhiteSpace(ex.InnerException.Message))
            {
                return ex.Message;
            }

            return GetDetalhamentoException(ex.InnerException);
        }
        #endregion

        #region CMD
        /// <summary>
        /// Only configures the process and does not start it. Because all three streams are
        /// redirected, the caller has to Start it and then write commands and read output itself.
        /// </summary>
        public static Process CriarProcessoCmd()
        {
            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.Verb = "runas";
            return process;
        }
        #endregion

        #region Criar Atalho

        /// <summary>
        /// Saves a .lnk named after aplicativo on the user's desktop, with the target's own folder
        /// as its working directory. Any failure is swallowed, so the caller never learns whether
        /// the shortcut exists.
        /// </summary>
        public static void CriarAtalhoAreaTrabalho(string aplicativo, string path)
        {
            try
            {
                WshShell WshShell = new WshShell();
                string atalho = ((string)WshShell.SpecialFolders.Item("Desktop")) + string.Format(@"\{0}.lnk", aplicativo);
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)WshShell.CreateShortcut(atalho);
                shortcut.Description = aplicativo;
                shortcut.TargetPath = path;
                shortcut.WorkingDirectory = new FileInfo(path).DirectoryName;
                shortcut.Save();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region NumeroSerie
        /// <summary>
        /// "ID", then the PDV number padded to four digits, then the CNPJ left-padded with zeros to
        /// 14 characters. PDV 3 and CNPJ "123" give "ID0003" + "00000000000123". Longer values are
        /// not cut.
        /// </summary>
        public static string GetNumeroSerieFormatado(int numeroPdv, string cnpj)
        {
            return string.Format("{0}{1}{2}", "ID", numeroPdv.ToString("0000"), cnpj.PadLeft(14, '0'));
        }
        #endregion

        #region Extrair

        /// <summary>
        /// Método principal, desempacota o arquivo zip na pasta desejada
        /// </summary>
        /// <param name="caminhoArquivoZip"></param>
        /// <param name="destino"></param>
        /// <param name="nomePasta"></param>
        public static void ExtrairArquivoZip(string caminhoArquivoZip, string destino, string nomePasta)
        {
            //Valida se o arquivo está armazenado
            if (System.IO.File.Exists(caminhoArquivoZip))
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(caminhoArquivoZip))
                {
                    if (System.IO.Directory.Exists(destino))
                    {
                        try
                        {
                            // The target subfolder is deleted first, so files left by a previous
                            // extraction do not remain next to the new ones.
                            if (System.IO.Directory.Exists(string.Format("{0}\\{1}", destino, nomePasta)))
                            {
                                System.IO.Directory.Delete(string.Format("{0}\\{1}", destino, nomePasta), true);
                            }

                            //Realiza a extração de todos os arquivos do zip para o diretório atual
                            zip.ExtractAll(destino);
                        }
                        catch (Exception ex)
                        {
                            // Only the message is kept; the original exception type and stack
                            // trace are lost.
                            throw new Exception(ex.Message);
                        }
                    }
                    else
                    {
                        throw new DirectoryNotFoundException("O arquivo destino não foi localizado");
                    }
                }
            }
            else
            {
                throw new FileNotFoundException("O Arquivo Zip não foi localizado");
            }
        }

        #endregion
        #region Get XElement / Valor

        public static string GetValorXElement(XElement atributo, string valorDefault = "")
        {
            if (atributo != null)
            {
                return atributo.Value;
            }

            return valorDefault;
        }

        /// <summary>
        /// The default is passed as text, so a missing element parses back to the default; a
        /// present but non-numeric value also falls back to it.
        /// </summary>
        public static int GetValorXElement(XElement atributo, int valorDefault)
        {
            int valor;
            if (!Int32.TryParse(GetValorXElement(atributo, valorDefault.ToString()), out valor))
            {
                valor = valorDefault;
            }

            return valor;
        }

        public static Encoding GetEncodingLatin()
        {
            return Encoding.GetEncoding("ISO-8859-1");
        }

        /// <summary>
        /// Returns the first subfolder of Program Files\nomeDiretorioApp (for example a version
        /// folder), or an empty string when the folder is found in neither Program Files location.
        /// </summary>
        public static string ObterDiretorioAplicativo(string nomeDiretorioApp, bool diretorioX86 = false)
        {
            string diretorio = string.Empty;

            if (diretorioX86)
            {
                diretorio = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                diretorio = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // When a 32-bit process runs on 64-bit Windows, ProgramFiles gives the "(x86)"
                // folder; stripping the suffix and trimming the leftover space points to the
                // 64-bit folder instead.
                diretorio = diretorio.Replace("(x86)", "");
                diretorio = diretorio.Trim();
            }

            diretorio = string.Format(@"{0}\{1}", diretorio, nomeDiretorioApp);
            if (Directory.Exists(diretorio))
            {
                // An existing but empty application folder makes the [0] index throw.
                return Directory.GetDirectories(diretorio)[0];
            }

            // One fallback to the x86 folder; the x86 call ends the recursion because it takes the
            // other branch.
            if (!diretorioX86)
            {
                return Funcoes.ObterDiretorioAplicativo(nomeDiretorioApp, true);
            }

            return string.Empty;
        }

        public static string ObterVersaoPostgres()
        {
            string diretorio = Funcoes.ObterDiretorioAplicativo("PostgreSQL", false);
            // Takes the last three characters of the found folder, so a folder named "9.6" gives
            // "9.6". When nothing is found the path is empty and Substring throws.
            return diretorio.Substring(diretorio.Length - 3, 3);
        }

        #endregion

        #region Utils
        public static string GetTexto(MetroTextBox campo)
        {
            return campo.Text.Trim();
        }

        /// <summary>
        /// Blank or non-numeric text returns valorDefault.
        /// </summary>
        public static int GetTextoNumerico(MetroTextBox campo, int valorDefault = 0)
        {
            int numero;
            if (!Int32.TryParse(GetTexto(campo), out numero))
            {
                return valorDefault;
            }

            return numero;
        }

        public static void ExibirMensagemComFoco(MetroForm form, string mensagem, MetroTextBox campo, int tamanhoJanela = 150)
        {
            ExibirMensagemErro(form, mensagem, tamanhoJanela);
            // Focus is set after the modal box has closed, so the user lands on the field that
            // needs fixing.
            campo.Focus();
        }
        #endregion
        #region Diretórios / Arquivos
        /// <summary>
        /// Blank input becomes "C:\"; otherwise a backslash is appended when missing, so "D:\App"
        /// becomes "D:\App\" and "D:\App\" stays as it is.
        /// </summary>
        public static void ValidarContraBarraDiretorio(ref string diretorio)
        {
            diretorio = string.IsNullOrWhiteSpace(diretorio) ? @"C:\" : diretorio;
            if (!"\\".Equals(diretorio.Substring(diretorio.Length - 1, 1)))
            {
                diretorio = diretorio + @"\";
            }
        }

        /// <summary>
        /// Returns the folder of a file path with a trailing backslash, or an empty string when the
        /// path is invalid.
        /// </summary>
        public static string ObterDiretorio(string caminhoArquivo)
        {
            try
            {
                FileInfo arquivoInfo = new FileInfo(caminhoArquivo);
                string diretorio = arquivoInfo.DirectoryName;
                Funcoes.ValidarContraBarraDiretorio(ref diretorio);
                return diretorio;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static void CriarDiretorio(string diretorio)
        {
            if (!Directory.Exists(diretorio))
            {
                Directory.CreateDirectory(diretorio);
            }
        }

        /// <summary>
        /// Retorna número da versão. Ex: '3', '5'
        /// </summary>
        /// <param name="versao"></param>
        /// <returns></returns>
        public static decimal ObterValorVersao(string versao)
        {
            try
            {
                // Dots are turned into commas and then parsed with pt-BR, where the comma is the
                // decimal separator, so "3.5" gives 3.5m. Input such as "3.5.1" gives two
                // separators and, like null, falls back to 0.
                return Convert.ToDecimal(versao.Replace(".", ","), System.Globalization.CultureInfo.GetCultureInfo("pt-BR"));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Retorna específica atualização a ser aplicada com base na versão do banco parametros.
        /// Ex: '3', '3.5', '5'
        /// </summary>
        /// <param name="versaoAtual"></param>
        /// <returns></returns>
        public static List<string> ObterVersaoAtualizacao(string versaoAtual)
        {
            List<string> versoes = new List<string>();

            decimal versao = Funcoes.ObterValorVersao(versaoAtual);
            List<decimal> versoesAplicaveis = Versoes.ObterVersoes();

            // Decimal equality ignores scale, so "3" (3m) matches 3.0m. An unparsable version
            // becomes 0, which is not in the list, so it throws here.
            if (!versoesAplicaveis.Contains(versao))
            {
                throw new Exception(string.Format("Versão {0} não disponível para atualização!", versaoAtual));
            }

            // Keeps every version above the current one. Since the list is ascending, the result
            // is already in the order to apply: "5.2" gives "5.3" and "5.4".
            foreach (decimal item in versoesAplicaveis)
            {
                if (item > versao)
                {
                    // Formatted with a dot regardless of the machine culture, keeping one decimal
                    // place, e.g. "4.0".
                    versoes.Add(item.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));
                }
            }

            return versoes;
        }

        /// <summary>
        /// Builds StartupPath\BKP_SOLUCAO_FISCAL\&lt;date folder&gt;\ followed by SOLUCAO_FISCAL\
        /// or PAF\. Runs on the same day share one folder.
        /// </summary>
        public static string ObterDiretorioBackup(bool manager)
        {
            string diretorio = Application.StartupPath;
            Funcoes.ValidarContraBarraDiretorio(ref diretorio);
            diretorio += string.Format("BKP_SOLUCAO_FISCAL\\{0}\\", DateTime.Now.ToString(Constantes.FMT_DATA_EUA));

            return (diretorio + ((manager) ? "SOLUCAO_FISCAL\\" : "PAF\\"));
        }

        public static string ObterDiretorioAtualizacao()
        {
            string diretorio = Application.StartupPath;
            Funcoes.ValidarContraBarraDiretorio(ref diretorio);
            return diretorio;
        }

        /// <summary>
        /// Scripts live in a SCRIPTS subfolder beside the executable.
        /// </summary>
        public static string ObterDiretorioScripts()
        {
            string diretorio = Funcoes.ObterDiretorioAtualizacao() + @"SCRIPTS\";
            return diretorio;
        }

        /// <summary>
        /// Takes ownership, grants the current user full control and clears attributes such as
        /// read-only before deleting. This is done only for files at the top level and one level
        /// down; the final recursive delete handles deeper levels as they are. A missing folder is
        /// a no-op, and other failures propagate.
        /// </summary>
        public static void ExcluirDiretorio(string diretorioExclusao)
        {
            if (Directory.Exists(diretorioExclusao))
            {
                DirectoryInfo dir = new DirectoryInfo(@diretorioExclusao);
                foreach (DirectoryInfo dirInfo in dir.GetDirectories())
                {
                    foreach (FileInfo file in dirInfo.GetFiles())
                    {
                        FileSecurity fileSecurity = File.GetAccessControl(file.FullName);
                        SecurityIdentifier currentuser = WindowsIdentity.GetCurrent().User;
                        fileSecurity.SetOwner(currentuser);
                        fileSecurity.SetAccessRule(new FileSystemAccessRule(currentuser, FileSystemRights.FullControl, AccessControlType.Allow));
                        File.SetAccessControl(file.FullName, fileSecurity);
                        File.SetAttributes(file.FullName, FileAttributes.Normal);
                        File.Delete(file.FullName);
                    }
                }

                foreach (FileInfo file in dir.GetFiles())
                {
                    FileSecurity fileSecurity = File.GetAccessControl(file.FullName);
                    SecurityIdentifier currentuser = WindowsIdentity.GetCurrent().User;
                    fileSecurity.SetOwner(currentuser);
                    fileSecurity.SetAccessRule(new FileSystemAccessRule(currentuser, FileSystemRights.FullControl, AccessControlType.Allow));
                    File.SetAccessControl(file.FullName, fileSecurity);
                    File.SetAttributes(file.FullName, FileAttributes.Normal);
                    File.Delete(file.FullName);
                }

                Directory.Delete(diretorioExclusao, true);
            }
        }

        /// <summary>
        /// Errors such as a locked or missing file are swallowed.
        /// </summary>
        public static void ExcluirArquivo(string nomeArquivo)
        {
            try
            {
                File.Delete(nomeArquivo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the destination folder, overwrites any existing file and can delete the source.
        /// Every failure is swallowed, so a caller has to check the destination itself.
        /// </summary>
        public static void CopiarArquivo(string arquivoOrigem, string arquivoDestino, bool excluirArquivoOrigem = false)
        {
            try
            {
                FileInfo fileOri = new FileInfo(arquivoOrigem);
                FileInfo fileDes = new FileInfo(arquivoDestino);
                Funcoes.CriarDiretorio(fileDes.DirectoryName);
                fileOri.CopyTo(arquivoDestino, true);

                if (excluirArquivoOrigem)
                {
                    Funcoes.ExcluirArquivo(arquivoOrigem);
                }
            }
            catch (Exception)
            {
            }
        }

        public static string ObterVersaoResumida(string versao)
        {
            try
            {
                string[] valores = versao.Split('.');
                return string.Format("{0}.{1}", valores[0], valores[1]);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Copies a folder tree over a destination. The sequence is: save the destination's
        /// IDSolucao.xml into the source as "_IDSolucao.xml", delete the destination, copy the
        /// files, put the saved configuration back in place of the new one, then recurse into
        /// subfolders.
        /// </summary>
        public static void CopiarDiretorio(string diretorioOrigem, string diretorioDestino, bool habilitarLog, bool excluirDiretorioDestino = true, bool ignorarErros = true)
        {
            try
            {
                var dir = new DirectoryInfo(diretorioOrigem);
                if (!dir.Exists)
                {
                    throw new Exception(string.Format("O diretório {0} não foi encontrado.", diretorioOrigem));
                }

                DirectoryInfo[] dirs = dir.GetDirectories();
                FileInfo fileInfoArquivoConfig = null;
                string caminhoArquivoOriginal = "";
                Int32 contadorTentativa = 0;

                #region Validação Arquivo Configuração Inexistente
                // In recursive calls the destination subfolder does not exist yet, so GetFiles
                // throws DirectoryNotFoundException; the empty catch below treats that as "no
                // configuration to keep".
                try
                {
                    DirectoryInfo diretorioDestinoArquivo = new DirectoryInfo(diretorioDestino);
                    FileInfo[] fileInfos = diretorioDestinoArquivo.GetFiles();
                    foreach (FileInfo file in fileInfos)
                    {
                        if (file.Name.Equals(Constantes.ARQUIVO_CONFIGURACAO))
                        {
                            fileInfoArquivoConfig = file;
                            caminhoArquivoOriginal = Path.Combine(diretorioOrigem, "_" + file.Name);

                            // Up to 11 attempts 5 seconds apart, for a file that may be in use.
                            // With habilitarLog the first failure throws at once.
                            while (contadorTentativa <= 10)
                            {
                                try
                                {
                                    fileInfoArquivoConfig.CopyTo(caminhoArquivoOriginal, true);
                                    // After a successful backup this now points to the
                                    // destination's configuration file, which is restored after
                                    // the copy.
                                    caminhoArquivoOriginal = Path.Combine(diretorioDestino, file.Name);
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    if (habilitarLog || contadorTentativa == 10)
                                    {
                                        throw new Exception(string.Format("Erro {0}.", ex.Message));
                                    }
                                    System.Threading.Thread.Sleep(5000);
                                    contadorTentativa++;
                                }
                            }
                        }
                    }
                }
                catch (DirectoryNotFoundException)
                {
                }
                #endregion
                #region Exclusao Diretorio
                // Errors while deleting the destination are ignored; the copy goes ahead over
                // whatever remains.
                try
                {
                    if (excluirDiretorioDestino)
                    {
                        ignorarErros = true;
                        Funcoes.ExcluirDiretorio(diretorioDestino);
                    }
                }
                catch (Exception)
                {
                }
                #endregion
                // From here on any failure reaches the outer catch and is rethrown. Before this
                // point the caller's ignorarErros decides, so a missing source folder returns
                // quietly by default.
                ignorarErros = false;
                Funcoes.CriarDiretorio(diretorioDestino);
                FileInfo[] files = dir.GetFiles();

                #region Cópia Arquivos Diretório Destino
                foreach (FileInfo file in files)
                {
                    string temppath = Path.Combine(diretorioDestino, file.Name);

                    // The two NHibernate DLLs are copied only when the destination does not
                    // already have them.
                    if (!(file.Name.Equals("FluentNHibernate.dll") && File.Exists(temppath))
                     && !(file.Name.Equals("NHibernate.dll") && File.Exists(temppath)))
                    {
                        // The saved configuration from the source listing is not copied; it is
                        // kept for the restore step below.
                        if (file.Name.Equals("_IDSolucao.xml"))
                        {
                            fileInfoArquivoConfig = file;
                            continue;
                        }

                        contadorTentativa = 0;
                        // Same retry as the backup, but when habilitarLog is false and all 11
                        // attempts fail, the loop just ends and the file is left uncopied with no
                        // error.
                        while (contadorTentativa <= 10)
                        {
                            try
                            {
                                file.CopyTo(temppath, true);
                                System.IO.File.SetAttributes(temppath, FileAttributes.Normal);
                                break;
                            }
                            catch (Exception ex)
                            {
                                if (habilitarLog)
                                {
                                    throw new Exception(string.Format("Erro {0}.", ex.Message));
                                }
                                contadorTentativa++;
                                System.Threading.Thread.Sleep(5000);
                            }
                        }
                    }
                }
                #endregion

                #region Atualização Arquivo Configuração Nova Versão
                // Runs only when a configuration file was found in the destination. It deletes the
                // IDSolucao.xml that was just copied from the source and puts the saved copy in
                // its place, so local settings survive the update.
                if (!string.Empty.Equals(caminhoArquivoOriginal))
                {
                    caminhoArquivoOriginal = Path.Combine(Path.GetDirectoryName(caminhoArquivoOriginal), Path.GetFileName(caminhoArquivoOriginal).Replace("_", string.Empty));
                    File.Delete(caminhoArquivoOriginal);
                    fileInfoArquivoConfig.CopyTo(caminhoArquivoOriginal, true);
                }
                #endregion

                #region Atualiza Pastas
                // Folders are listed before the copy, so the "_IDSolucao.xml" backup step does not
                // affect them. Only subfolders still missing at the destination are copied.
                foreach (DirectoryInfo subDiretorio in dirs)
                {
                    string temppath = Path.Combine(diretorioDestino, subDiretorio.Name);
                    if (!Directory.Exists(temppath))
                    {
                        CopiarDiretorio(subDiretorio.FullName, temppath, habilitarLog, true, ignorarErros);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                if (!ignorarErros)
                {
                    throw new Exception(string.Format("Erro ao copiar arquivos. {0}", ex.Message));
                }
            }
        }
        
        /// <summary>
        /// Converte uma imagem (System.Drawing.Image) para um array de bytes
        /// </summary>
        public static Byte[] ConvertImageToByteArray(System.Drawing.Image imagem, System.Drawing.Imaging.ImageFormat formato)
        {
            // Encodes the image in the given format into memory; the image itself is not disposed
            // here.
            using (var ms = new MemoryStream())
            {
                imagem.Save(ms, formato);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// ECF, NFCE and NFE have their own letters; any other value, including SAT, maps to "S".
        /// </summary>
        public static string ObterFlagConvenio(TConvenio convenio)
        {
            switch (convenio)
            {
                case TConvenio.ECF: return Constantes.CONVENIO_ECF;
                case TConvenio.NFCE: return Constantes.CONVENIO_NFCE;
                case TConvenio.NFE: return Constantes.CONVENIO_NFE;
                default: return Constantes.CONVENIO_SAT;
            }
        }
    }
}
