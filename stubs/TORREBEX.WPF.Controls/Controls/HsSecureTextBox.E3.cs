// Stand-in members of the platform's password box (TORREBEX.WPF.Controls.HsSecureTextBox) that the
// password page uses. The stand-in box keeps the typed text as it is (no encoded form): Value is
// that text and Decode hands it back unchanged.
namespace TORREBEX.WPF.Controls
{
    public partial class HsSecureTextBox
    {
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
