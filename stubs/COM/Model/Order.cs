// Stand-in for the framework's order row (COM.Model.Order), the row type of the spot-sale query
// base's default list (008 DataGridViewModelBase); no member of it is read.
namespace COM.Model
{
    public partial class Order
    {
    }
}
