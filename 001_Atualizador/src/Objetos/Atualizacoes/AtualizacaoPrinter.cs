/*
 * Updates the printing component. The overrides point the base class at the "impressao" folders
 * under the publish and backup directories and always name the service "DrabeTo".
 * GerenciarRegistros copies the printer-related registry values of the user running the updater
 * (devices, printer ports, Windows settings and printer connections) into the same keys under
 * HKEY_USERS\.DEFAULT, so that profile sees the same printers.
 */
using Atualizador.Utils;
using Microsoft.Win32;
using System;

namespace Atualizador.Objetos.Atualizacoes
{
    public class AtualizacaoPrinter : AtualizacaoSolucaoFiscal
    {
        public AtualizacaoPrinter(String diretorioAplicacao) : base(diretorioAplicacao) { }

        protected override string GetDiretorioDestinoIIS()
        {
            return string.Format("{0}impressao\\", Funcoes.ObterDiretorioBackup(true));
        }

        protected override string GetDiretorioOrigemIIS()
        {
            return string.Format("{0}impressao\\", Constantes.DIRETORIO_PUBLICACAO);
        }

        /// <summary>
        /// The servico flag is ignored; both cases return the same name.
        /// </summary>
        protected override string GetNomeServico(bool servico = false)
        {
            return "DrabeTo";
        }

        /// <summary>
        /// Failures only go to the console; callers never see an exception from this method.
        /// </summary>
        public void GerenciarRegistros()
        {
            try
            {
                // Cria subkeys se não existir
                RegistryKey r_devDESTINO = Registry.Users.CreateSubKey(@".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\Devices");
                // CreateSubKey opens the key for writing and creates it if missing, so none of the
                // destinations is null.
                RegistryKey r_ppDESTINO = Registry.Users.CreateSubKey(@".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\PrinterPorts");
                RegistryKey r_wnDESTINO = Registry.Users.CreateSubKey(@".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\Windows");
                RegistryKey r_connDESTINO = Registry.Users.CreateSubKey(@".DEFAULT\Printers\Connections");

                // Carrega a origem do registro
                RegistryKey r_devORIGEM = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Devices");
                // OpenSubKey opens read-only and returns null when the user has no such key;
                // AtualizarRegistro handles that case.
                RegistryKey r_ppORIGEM = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\PrinterPorts");
                RegistryKey r_wnORIGEM = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows");
                RegistryKey r_connORIGEM = Registry.CurrentUser.OpenSubKey(@"Printers\Connections");

                // Cria as Keys no do Sistema no .DEFAULT com base no usuario atual que executa o aplicativo
                AtualizarRegistro(r_devORIGEM, r_devDESTINO);
                // Each call closes both keys it gets, so none of these keys can be used again
                // afterward.
                AtualizarRegistro(r_ppORIGEM, r_ppDESTINO);
                AtualizarRegistro(r_wnORIGEM, r_wnDESTINO);
                AtualizarRegistro(r_connORIGEM, r_connDESTINO);
            }
            catch(Exception ex)
            {
                Console.WriteLine(String.Format("Falha ao AtualizarRegistro {0}", ex.Message));
            }
        }

        /// <summary>
        /// Copies only the values held directly in origem, not its subkeys. SetValue without a kind
        /// infers the kind from the .NET type of the value read, so it can differ from the source's
        /// kind. A null origem makes GetValueNames throw; that is logged, and the finally block
        /// still closes destino and skips the null origem.
        /// </summary>
        private void AtualizarRegistro(RegistryKey origem, RegistryKey destino)
        {
            try
            {
                foreach (String nomeValue in origem.GetValueNames())
                    destino.SetValue(nomeValue, origem.GetValue(nomeValue));
            }
            catch(Exception ex)
            {
                Console.WriteLine(String.Format("Falha ao AtualizarRegistro {0}", ex.Message));
            }
            finally
            {
                destino.Close();
                origem?.Close();
            }
        }
    }
}
