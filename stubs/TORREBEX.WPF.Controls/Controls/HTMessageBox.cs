// Stand-in for the platform's plain message box (TORREBEX.WPF.UI.HTMessageBox) that the
// continuous holdings query (018) shows its notices with.
namespace TORREBEX.WPF.UI
{
    public static class HTMessageBox
    {
        public static void Show(string text)
        {
            System.Windows.MessageBox.Show(text);
        }
    }
}
