// Stand-in for MetroFramework (the Metro-styled WinForms controls): plain WinForms controls and a
// MetroMessageBox that shows an ordinary MessageBox.
using System.Windows.Forms;

namespace MetroFramework.Forms
{
    public class MetroForm : Form
    {
    }
}

namespace MetroFramework.Controls
{
    public class MetroTextBox : TextBox
    {
    }
}

namespace MetroFramework
{
    public static class MetroMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, int height, bool theme)
        {
            return MessageBox.Show(owner, message, title, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, bool theme)
        {
            return MessageBox.Show(owner, message, title, buttons, icon);
        }
    }
}
