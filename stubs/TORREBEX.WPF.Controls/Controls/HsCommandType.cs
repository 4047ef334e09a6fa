// Stand-in for the platform's command kinds of HsTextBox.DoCommand (TORREBEX.WPF.Controls).
namespace TORREBEX.WPF.Controls
{
    public enum HsCommandType
    {
        Control
    }
}
