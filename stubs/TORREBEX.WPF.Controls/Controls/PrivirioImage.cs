// Stand-in for the maker's themed image (PrivirioImage): a plain Image.
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class PrivirioImage : Image
    {
    }
}
