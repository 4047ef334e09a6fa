// Stand-in for the platform's password box (TORREBEX.WPF.Controls.HsSecureTextBox): Text and
// Password are the same masked text. The box keeps the typed text as it is (no encoded form): Value
// is that text and Decode hands it back unchanged (the password page).
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    /// <summary>Password entry; Text and Password are the same masked text.</summary>
    public partial class HsSecureTextBox : ContentControl
    {
        private readonly PasswordBox box = new PasswordBox();

        public HsSecureTextBox()
        {
            Focusable = false;
            Content = box;
        }

        public string Password { get { return box.Password; } set { box.Password = value; } }
        public string Text { get { return box.Password; } set { box.Password = value; } }
        public int Length { get { return box.Password.Length; } }

        public new bool Focus()
        {
            return box.Focus();
        }

        public object LabelContent { get; set; }

        public string Value { get { return Password; } }

        public void Clear()
        {
            Password = string.Empty;
        }

        public static string Decode(string value)
        {
            return value;
        }
    }
}
