using PRIVIRIO.Controls;
using Privirio.SpotSale.Pickup.ViewModel;

namespace Privirio.SpotSale.EntrustAll.Ctrls
{
    /// <summary>
    /// 账户选择改变委托
    /// </summary>
    /// <param name="type">账户选择Y or N</param>  
    public delegate void AccountSelectionChanged(string type);
}
