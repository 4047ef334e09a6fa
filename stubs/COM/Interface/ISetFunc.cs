// Stand-in for the framework's page interface COM.Interface.ISetFunc: the host puts the focus on
// the buy or the sell side of an order page.
namespace COM.Interface
{
    public partial interface ISetFunc
    {
        void SetFocus(bool buyOrSell);
    }
}
