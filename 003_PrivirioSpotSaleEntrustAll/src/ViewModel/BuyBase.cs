using COM.Communication;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using COM.XmlBase;
using COM.XmlOperate;
using Privirio.SpotSale.Pickup.Utility;
using Privirio.SpotSale.Pickup.ViewModel;
using Privirio.SpotSale.Share.User;
using TORREBEX.Log;
using System.Windows;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
	/// <summary>
	/// 买入（委托）数据模型
	/// </summary>
    internal class BuyBase:TwoEntrustBase   
    {
        /// <summary>
        /// Result text specific to a buy; GetMsg carries the common acknowledgement.
        /// </summary>
        public override string GetResultStr()
        {
            return "买入成功";
        }

        public override string GetMsg()
        {
            return "委托成功！";
        }

        /// <summary>
        /// The out result is always assigned, here to an empty string.
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            result = "";
            return true;
        }
    }
}
