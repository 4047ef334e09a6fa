/*
 * Four tab identifiers, implicitly numbered 0 to 3 in declared order.
 */
using COM.Model;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    public enum TabID
    {
        Hold,
        Entrust,
        Deal,
        Asset
    }
}
