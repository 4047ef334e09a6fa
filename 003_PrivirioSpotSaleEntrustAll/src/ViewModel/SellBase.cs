/*
 * Sell side of order entry, mirroring BuyBase. It supplies the sell confirmation and success texts
 * and submits through T2Func with direction "2". It also overrides MaxColumn with "enable_sell".
 * Code, price, amount and quote handling come from TwoEntrustBase.
 */
using TORREBEX.WPF.Core;
using COM.Communication;
using COM.Interface;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.Trade.HangCtrl;
using COM.TradeCore;
using COM.XmlOperate;
using Privirio.SpotSale.Pickup.ViewModel;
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
        
        public override string GetResultStr()
        {
            return "卖出成功";
        }

        public override string GetMsg()
        {
            return string.Format("卖出 {0}  价格 {1}  数量 {2}，确认委托？", CurrentStockCode, Price, Amount);
        }

        /// <summary>
        /// The buy side keeps the base class's MaxColumn, so this override is the only difference
        /// between the sides apart from texts and direction.
        /// </summary>
        protected override string MaxColumn { get { return "enable_sell"; } }

        /// <summary>
        /// 以当前账号、商品、价格和数量下卖单 (委托属性取 TradeSettings.PriceType)
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            // "2" is the sell direction. The price type comes from the same
            // TradeSettings.PriceType.Remarks as the buy side.
            return T2Func.SubmitEntrust(GlobalData.Account, this.CurrentStockCode, this.Amount, this.Price,
                TradeSettings.PriceType.Remarks, string.Empty, "2", out result);
        }
    }
}
