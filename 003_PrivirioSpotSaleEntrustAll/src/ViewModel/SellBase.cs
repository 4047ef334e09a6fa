using TORREBEX.WPF.Core;
using COM.Communication;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using COM.XmlBase;
using COM.XmlOperate;
using Privirio.SpotSale.CtrlContent.ViewModel;
using Privirio.SpotSale.Pickup.Utility;
using Privirio.SpotSale.Pickup.ViewModel;
using Privirio.SpotSale.Share.User;
using System.Windows;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
	/// <summary>
	/// 卖出（委托）数据模型
	/// </summary>
    internal class SellBase : TwoEntrustBase 
    {        
        private bool isOk = true;
        private RelayCommand queryReceiptCmd;
        public RelayCommand QueryReceiptCmd { get { return queryReceiptCmd; } }
        private void QueryReceipt()
        {
           
        }
        
        /// <summary>
        /// Result text specific to a sell; GetMsg gives the acknowledgement shared with the buy
        /// side.
        /// </summary>
        public override string GetResultStr()
        {
            return "卖出成功";
        }

        public override string GetMsg()
        {
            return "委托成功！";
        }

        /// <summary>
        /// result is always set, as an out parameter, and an empty string is returned with success.
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            result = "";
            return true;
        }
    }
}
