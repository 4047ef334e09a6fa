// Stand-in for the platform's skinned message box (TORREBEX.WPF.Controls.HsMessageBox): shows
// the text in the system message box.
using System.Windows;

namespace TORREBEX.WPF.Controls
{
    public static partial class HsMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }
}
