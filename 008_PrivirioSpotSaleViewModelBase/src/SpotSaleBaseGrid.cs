/*
 * Generic subclass of SpotSaleBase whose own code adds nothing and never uses T.
 */
using COM.Model;
using COM.TradeCore;
using Alnonex.Framework.H5Common;
using System.Windows;

namespace Privirio.SpotSale.ViewModelBase
{
    public class SpotSaleBaseGrid<T> : SpotSaleBase
    {
        public SpotSaleBaseGrid() { }     
    }
}
