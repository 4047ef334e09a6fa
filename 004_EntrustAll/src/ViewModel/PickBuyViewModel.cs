/*
 * Drives the buy side of the listed-entrust page and mirrors the sell view model, but it has no
 * maximum-amount check and no max-entrust query, so only the balance is fetched. SendEntrust and
 * GetMsg both use curStock.BuyOnePic in place of the typed price, so the confirmation text matches
 * the submitted price. LoadPage and UnLoadPage add and remove the same two event handlers and are
 * meant to be paired.
 */
using System;
using System.Linq;
using COM.Model;
using COM.TradeCore;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Converter;
using PRIVIRIO.Controls.ViewModel;
using Privirio.Trade.HangCtrl;
using Privirio.Trade.Query;
using Alnonex.Framework.H5Common;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.Core;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// 挂牌买委托相关的ViewModel
    /// </summary>
    class PickBuyViewModel : HangEntrustViewModel
    {
        string strInfo;
        /// <summary>
        /// Both fields are passed to SubmitHangEntrust and stay empty here; tradeAccount is a
        /// separate field from the TradeAccount property.
        /// </summary>
        string entrustNo = "";
        string tradeAccount = "";
        public PickBuyViewModel()
        {
            GlobalData.RegesitorUpdateVm(this);
            SetMarketInfo();     
            // The "Buy" part is read from the page list registered under enumBizType.Sell.
            var lst = IniOperate.GetPagePartList(enumBizType.Sell, "Buy");
            if (lst == null)
            {
                strInfo = string.Empty;
                return;
            }
            strInfo = PriceHelper.LinkString(
               IniOperate.GetContentStr(lst, "Way"),
               IniOperate.GetContentStr(lst, "Code"),
               IniOperate.GetContentStr(lst, "Name"),
               IniOperate.GetContentStr(lst, "Account"),
               IniOperate.GetContentStr(lst, "Price"),
               IniOperate.GetContentStr(lst, "Amount"),
               IniOperate.GetContentStr(lst, "ConfirmEntrust"));         
        }
        /// <summary>
        /// 检查数量
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool CheckAmount(ref string result)
        {

            // Unlike the sell side, there is no upper bound: only non-positive amounts and amounts
            // below minAmount are rejected.
            if (Amount <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLT0");
                return false;
            }
            else if (Amount < minAmount)
            {
                result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLTMin"), Amount, minAmount);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查价格
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool CheckPrice(ref string result)
        {
            if (Price <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "PriceLT0");
                return false;
            }
            if (HangSettings.IsCheckPrice)
            {
                if (Price > UpPrice || Price < DownPrice)
                {
                    result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "UpDownPriceNotRight"), DownPrice, UpPrice);
                    return false;
                }
                else if (GlobalData.IsTradeGetOnePrice)
                {
                    // For a buy, a price above the best ask is rejected. Example: best ask 20.00
                    // and price 20.10 give PriceGTSell1 filled with 20.00.
                    decimal sellOnePrice = FivePostionViewModel.GetInstance().GetSellOnePrice();
                    if (Price > sellOnePrice)
                    {
                        result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "PriceGTSell1"), sellOnePrice);
                        return false;
                    }
                }
            }
            return true;
        }
        //检测是否是最小下单数量的整数倍
        public bool CheckMinAmount()
        {
            bool result = true;
            // Example: minAmount 50 and Amount 120 leave remainder 20, so the order is refused; a
            // minAmount of 0 skips the test.
            if (minAmount > 0 && Amount % minAmount > 0)
            {
                HsMessageBox.Show("委托数量[" + Amount.ToString() + "]不是最小下单数量[" + minAmount.ToString() + "]的整数倍！");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 发起委托
        /// </summary>
        /// <param name="result">发起委托后的提示信息或者错误信息</param>
        /// <returns>发起委托成功或失败</returns>
        public override bool SendEntrust(out string result)
        {
            string no_name = IsNoName ? "2" : "1";
            int entrust_no = 0;
            // The price sent is curStock.BuyOnePic, which comes from the stock chosen in
            // OnStockCodeChange, not the Price property.
            isOK = Privirio.Trade.HangT2.T2Func.SubmitHangEntrust(TradeAccount, StockCode, Amount, curStock.BuyOnePic, "2", "2", no_name, entrustNo, tradeAccount, out result, out entrust_no);
            return isOK;
        }
        protected void MsgHandle(Stock value, EventArgs args)
        {
            if (!HangSettings.IsLinkHq)
            {
                return;
            }
            if (LockCode)
            {//如果锁定则不接收
                return;
            }
            if (value == null)
            {
                UcfContext.LogInfo("预售的商品代码为null");
                return;
            }

            var foo = GlobalData.goodInfoList_ys.FirstOrDefault(q => q.GoodCode == value.ProdCode);//用于验证是否登陆预售行情以及取行情也登陆的市场
            if (foo != null)
            {
                StockCode = value.ProdCode;
            }
            else
            {
                UcfContext.LogInfo("预售市场无商品" + value.ProdCode);
                StockCode = string.Empty;
            }
        }
        public override string GetMsg()
        {
            return string.Format(strInfo, StockCode, StockName, TradeAccount, curStock.BuyOnePic, Amount);

        }
        public override void LoadPage()
        {

            // A null account is normalised to empty so the later comparisons with "" behave as for
            // no account.
            if (TradeAccount == null)
            {
                TradeAccount = "";
            }
           
            SetMarketInfo();
          
            latestPrice = HQForTradeHelper.Instance.GetLastPx();
            HQForTradeHelper.Instance.ReciveCurStock += this.UpdatePirce;
            OnDgIndexChange(DgIndex);
            // The call is made unconditionally, but MsgHandle returns early while IsLinkHq is off.
            MsgHandle(Database.QuoteStock, null);
            SubHQ(true);
            // The five-level panel is refreshed on every load and reinitialised only when no code
            // is set.
            FivePostionViewModel.GetInstance().UpdataUI(null, 1);
            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().InitFivePostion();
            }
            if (TradeAccount != "")
            {
                GetBalance(StockCode, TradeAccount);
            }
            Database.OnQuoteStockChangeEvent += new Action<Stock, EventArgs>(MsgHandle);
        }
        public override void UnLoadPage()
        {
            Database.OnQuoteStockChangeEvent -= new Action<Stock, EventArgs>(MsgHandle);
            HQForTradeHelper.Instance.ReciveCurStock -= this.UpdatePirce;
        }
        /// <summary>
        /// 刷新最大可下单数量
        /// </summary>
        public override void RefreshCurrent()
        {
            // Refreshing resubscribes quotes and, like the sell side, fetches only the balance
            // when an account is set.
            SubHQ(true);
            OnDgIndexChange(DgIndex);
            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().UpdataUI(null, 1);
                FivePostionViewModel.GetInstance().InitFivePostion();
            }
            if (TradeAccount != "")
            {
                GetBalance(StockCode, TradeAccount);
            }
        }
        protected override void OnStockCodeChange(string code)
        {
            // The same gating as the sell side applies: menu 11115 must be active and the new code
            // must match the quoted stock.
            if (Database.CurMainMenuID != 11115) return;
            if (Database.QuoteStock == null) return;//防卫代码，发生修改Database.QuoteStock 为null时可能引起异常

            if (Database.QuoteStock.ProdCode != null && Database.QuoteStock.ProdCode != code)
            {
                return;
            }

            // Unlike the sell side, Price is reset only after the empty-code check and regardless
            // of follow mode.
            Amount = 0;
            if (string.IsNullOrEmpty(code))
            {
                ResetUIWhenCodeEmpty();
                return;
            }
            //获取可买数量
            Price = 0;
            if (TradeAccount != "")
            {
                GetBalance(code, TradeAccount);
            }
            GetGoodInfo(code);

            if (Database.QuoteStock == null)//当Database.QuoteStock被修改为NULL时，可能发生异常
            {//仍旧能够查找
                curStock = MarketHelper.GetStock(code);
            }
            else
            {
                // The quoted stock is reused when its code matches; otherwise the stock is looked
                // up by code, and that stock supplies BuyOnePic for sending.
                curStock = Database.QuoteStock.ProdCode == code ? Database.QuoteStock : MarketHelper.GetStock(code);
            }
            SubHQ(true);
        }
    }
}
