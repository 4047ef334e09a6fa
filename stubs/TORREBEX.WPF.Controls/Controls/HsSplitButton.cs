// Stand-in for the platform's split button (TORREBEX.WPF.Controls, XAML prefix hs:): a plain
// WPF selector; the skin's button-and-drop-down look is not drawn.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsSplitButton : ComboBox
    {
    }
}
