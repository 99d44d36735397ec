/*
 * Starts the Windows Forms application on a single-threaded apartment thread with visual styles
 * enabled, and runs FrmPrincipal until it closes.
 */
using System;
using System.Windows.Forms;

namespace ManagerSkin
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmPrincipal());
        }
    }
}
