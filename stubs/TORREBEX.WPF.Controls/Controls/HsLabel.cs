// Stand-in for the maker's skinned label (TORREBEX.WPF.Controls.HsLabel): a plain Label.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsLabel : Label
    {
    }
}
