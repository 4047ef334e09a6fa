// Stand-in for the platform's icon message box (TORREBEX.WPF.Controls.HsIconMessageBox) that the
// continuous panel (012) uses: a message box with up to three buttons and an icon.

namespace TORREBEX.WPF.Controls
{
    public static class HsIconMessageBox
    {
        /// <summary>Shows the text with the first button's caption; true when it was pressed.</summary>
        public static bool Show(string text, string button1, string button2, string button3, object icon)
        {
            return new hsMsgBox(text, 0) { Title = icon as string ?? "提示" }.ShowDialog() == true;
        }

        public static class Bolt
        {
            public static object GetInformation()
            {
                return "提示";
            }
        }
    }
}
