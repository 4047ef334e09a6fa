using PRIVIRIO.Controls;
using Privirio.SpotSale.Pickup.ViewModel;

namespace Privirio.SpotSale.EntrustAll.Ctrls
{
    /// <summary>
    /// 为了买一档改变委托
    /// </summary>
    /// <param name="price">传入的为了买一档</param>
    public delegate void PriceTextChanged(decimal price);
}
