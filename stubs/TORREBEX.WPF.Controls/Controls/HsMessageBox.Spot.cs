// HsMessageBox member the query pages (016) call: owner, text and caption, with an OK button.
using System.Windows;

namespace TORREBEX.WPF.Controls
{
    public static partial class HsMessageBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButton.OK);
        }
    }
}
