// Stand-in for the quote framework's message helper (Alnonex.Framework.DBHelper.DBManager): shows a
// message to the user.
namespace Alnonex.Framework.DBHelper
{
    public static class DBManager
    {
        public static void ShowMessageBox(string text)
        {
            System.Windows.MessageBox.Show(text);
        }
    }
}
