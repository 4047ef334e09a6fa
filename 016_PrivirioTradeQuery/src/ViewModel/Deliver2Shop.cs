/*
 * Supplies a delivery view model whose overrides of DeliveryViewModel members do nothing, so
 * initialization, double-click, submission and export have no effect here.
 */
using System.Windows;
using System.Windows.Controls;

using TORREBEX.Communication;

using Privirio.Trade.Query.Model;
using COM.TradeCore;
using COM.XmlOperate;
using COM.Model;
using COM.Interface;
using Privirio.SpotSale.Pickup;

namespace Privirio.Trade.Query.ViewModel
{
    public class Deliver2Shop : DeliveryViewModel
    {
        protected override void InitInfo()
        {
        }

        public override void MouseDoubleClick(object obj)
        {
        }

        /// <summary>
        /// Reports success with an empty result message and leaves the given file untouched.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            result = "";
            return true;
        }

        protected override void SubmitDelivery(object obj)
        {
        }
    }
}
