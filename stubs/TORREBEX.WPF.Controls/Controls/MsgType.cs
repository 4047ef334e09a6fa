// Stand-in for the platform's message kinds (TORREBEX.WPF.Controls.MsgType) of a page's message line.
namespace TORREBEX.WPF.Controls
{
    public enum MsgType
    {
        info,
        warning,
        error
    }
}
