/*
 * Asks shell32 for the Windows system folder and returns it with a trailing backslash.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Atualizador.Utils
{
    public static class FuncoesNativas
    {
        [DllImport("shell32.dll")]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);
        public static string ObterSystemDiretorio()
        {
            StringBuilder folderSystem = new StringBuilder(260);
            const int CSIDL_SYSTEM = 0x0025;
            // The return value is ignored. On failure the buffer stays empty, and
            // ValidarContraBarraDiretorio then turns it into "C:\".
            SHGetSpecialFolderPath(IntPtr.Zero, folderSystem, CSIDL_SYSTEM, false);
            string diretorio = folderSystem.ToString();
            Funcoes.ValidarContraBarraDiretorio(ref diretorio);
            return diretorio;
        }
    }
}
