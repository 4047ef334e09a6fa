/*
 * Buy side of order entry. It supplies the buy confirmation and success texts and submits a buy
 * order through T2Func. Code, price, amount, quote subscription and the maximum-quantity query
 * come from TwoEntrustBase.
 */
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
	/// 买入（委托）数据模型
	/// </summary>
    internal class BuyBase:TwoEntrustBase   
    {
        public override string GetResultStr()
        {
            return "买入成功";
        }

        public override string GetMsg()
        {
            // With code X, price 10 and amount 100, this shows 买入 X  价格 10  数量 100，确认委托？.
            return string.Format("买入 {0}  价格 {1}  数量 {2}，确认委托？", CurrentStockCode, Price, Amount);
        }

        /// <summary>
        /// 以当前账号、商品、价格和数量下买单 (委托属性取 TradeSettings.PriceType)
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            // "1" is the buy direction; SellBase passes "2" with otherwise identical arguments.
            return T2Func.SubmitEntrust(GlobalData.Account, this.CurrentStockCode, this.Amount, this.Price,
                TradeSettings.PriceType.Remarks, string.Empty, "1", out result);
        }
    }
}
