/*
 * Drives the sell side of the listed-entrust page by validating amount and price, building a
 * confirmation text and submitting the order through SubmitHangEntrust. The constructor registers
 * the view model with GlobalData and builds a format template from the page's ini parts, which
 * GetMsg later fills. LoadPage subscribes to quote-stock changes and current-stock pushes and
 * UnLoadPage removes them, so the two are meant to be called in pairs. Quote changes pass through
 * MsgHandle into StockCode, and the code-change handler resets amounts and issues asynchronous T2
 * queries whose callbacks fill MaxAmount and the goods limits that the checks read.
 */
using System;
using System.Data;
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
    /// 挂牌卖委托相关的ViewModel
    /// </summary>
    class HangSellViewModel : HangEntrustViewModel
    {
        /// <summary>
        /// Composite format template for the confirmation text; it is empty when the ini part list
        /// is missing, and GetMsg then yields an empty string.
        /// </summary>
        string strInfo;
        public HangSellViewModel()
        {
            GlobalData.RegesitorUpdateVm(this);
            SetMarketInfo();     
            var lst = IniOperate.GetPagePartList(enumBizType.Sell,"Sell");
            if (lst == null)
            {
                strInfo = string.Empty;
                return;
            }
             // GetMsg supplies code, name, account, price and amount as arguments 0 to 4, so the
             // joined ini pieces must use placeholders in that order.
             strInfo= PriceHelper.LinkString(
                IniOperate.GetContentStr(lst,"Way"),
                IniOperate.GetContentStr(lst,"Code"),
                IniOperate.GetContentStr(lst,"Name"), 
                IniOperate.GetContentStr(lst,"Account"), 
                IniOperate.GetContentStr(lst,"Price"), 
                IniOperate.GetContentStr(lst,"Amount"),
                IniOperate.GetContentStr(lst,"ConfirmEntrust"));
  
        }

        public override bool CheckAmount(ref string result)
        {
            
            // Checks run in order: non-positive, below minimum, then above MaxAmount only when
            // TradeSettings.IsCheckMaxAmount is on. Example: minAmount 10 and Amount 5 give the
            // AmountLTMin text filled with 5 and 10. MaxAmount is set by CallbackMaxEntrust and is
            // 0 until that reply arrives.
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
            else if (TradeSettings.IsCheckMaxAmount)
            {
                if (Amount > MaxAmount)
                {
                    result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "AmountGTMax"), MaxAmount);
                    return false;
                }
            }
            return true;
        }
        //检测是否是最小下单数量的整数倍
        public bool CheckMinAmount()
        {
            bool result = true;
            // Example: minAmount 100 and Amount 250 give 250 % 100 = 50, so a message box appears
            // and false is returned. A minAmount of 0 skips the test, which also avoids a modulo
            // by zero.
            if (minAmount > 0 && Amount % minAmount > 0)
            {
                HsMessageBox.Show("委托数量[" + Amount.ToString() + "]不是最小下单数量[" + minAmount.ToString() + "]的整数倍！");
                result = false;
            }
            return result;
        }
        public override bool CheckPrice(ref string result)
        {
            if (Price <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "PriceLT0");
                return false;
            }
            else
            {
                // The range test and the best-bid test run only when HangSettings.IsCheckPrice is
                // on; both price limits are inclusive.
                if (HangSettings.IsCheckPrice)
                {
                    if (Price > UpPrice || Price < DownPrice)
                    {
                        result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "UpDownPriceNotRight"), DownPrice, UpPrice);
                        return false;
                    }
                    else if (GlobalData.IsTradeGetOnePrice)
                    {
                        // For a sell, a price below the best bid is rejected. Example: best bid
                        // 10.50 and price 10.40 give PriceLTBuy1 filled with 10.50.
                        decimal buyOnePrice = FivePostionViewModel.GetInstance().GetBuyOnePrice();

                        if (Price < buyOnePrice)
                        {
                            result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "PriceLTBuy1"), buyOnePrice);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public override bool SendEntrust(out string result)
        {
            // IsNoName maps to "2", otherwise "1".
            string no_name = IsNoName ? "2" : "1";
            int entrust_no = 0;
            // The returned entrust number is discarded; the success flag is kept in the inherited
            // isOK as well as returned.
            isOK= Privirio.Trade.HangT2.T2Func.SubmitHangEntrust(TradeAccount, StockCode, Amount, Price, "2", "1", no_name, string.Empty, string.Empty, out result, out entrust_no);
            return isOK;
        }

       

        public override string GetMsg()
        {
            return string.Format(strInfo, StockCode, StockName, TradeAccount, Price, Amount);
        }
        public override void LoadPage()
        {
            var account = TradeAccount;
        
            SetMarketInfo();
    
            // The latest price is read before the follow-price assignment below, so that
            // assignment uses the value fetched here.
            latestPrice = HQForTradeHelper.Instance.GetLastPx();
            OnDgIndexChange(DgIndex);
            if (HangSettings.IsLinkHq)
            {  
                // When IsLinkHq is on, the current quote stock is pushed through MsgHandle at once
                // instead of waiting for the next change event.
                MsgHandle(Database.QuoteStock, null);
            }          
         
            // Without a code, the five-level quote panel is cleared and reinitialised.
            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().UpdataUI(null, 1);
                FivePostionViewModel.GetInstance().InitFivePostion();
            }
            SubHQ(true);
            if (IsFollow)
            {
                Price = latestPrice;
            }
            if (TradeAccount != string.Empty)
            {
                GetBalance(StockCode, TradeAccount);
                GetMaxEntrust(StockCode, TradeAccount);
            }


            // Each call adds handlers, so calling LoadPage twice without UnLoadPage in between
            // would deliver every event twice.
            Database.OnQuoteStockChangeEvent += new Action<Stock, EventArgs>(MsgHandle);
            HQForTradeHelper.Instance.ReciveCurStock += this.UpdatePirce;
           
        }
        public override void UnLoadPage()
        {
            // Removing with a new delegate works because delegates to the same method on the same
            // instance compare equal.
            Database.OnQuoteStockChangeEvent -= new Action<Stock, EventArgs>(MsgHandle);
            HQForTradeHelper.Instance.ReciveCurStock -= this.UpdatePirce;
        }
        /// <summary>
        /// 刷新可用资金，资格
        /// </summary>
        public  void RefreshtBalanceAndMaxEntrust()
        {
            if (TradeAccount != "")
            {
                GetBalance(StockCode, TradeAccount);
                GetMaxEntrust(StockCode, TradeAccount);
            }
        }
        /// <summary>
        /// 刷新最大可下单数量
        /// </summary>
        public override void RefreshCurrent()
        {
            SubHQ(false);
            OnDgIndexChange(DgIndex);
            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().UpdataUI(null, 1);
                FivePostionViewModel.GetInstance().InitFivePostion();
            }
            if (TradeAccount != string.Empty)
            {
                GetBalance(StockCode, TradeAccount);
                GetMaxEntrust(StockCode, TradeAccount);
            }
        }
        protected override void OnPriceChange(decimal value)
        {
            // The max-entrust query depends on the price, so it is repeated on each price change
            // once both a code and an account are set.
            if (!string.IsNullOrEmpty(StockCode) && TradeAccount != string.Empty)
            {
                //防止委托价格不是价格最小变动单位的整数倍的情况下，流水表无法增加流水记录的问题
                UcfContext.LogInfo(string.Format("ys当前价格变动的商品代码为{0} , 最小变动单位为{1}, 价格为{2}", StockCode, StepPrice, Price));
                // Example: StepPrice 0.05 and Price 10.10 leave remainder 0, so the query runs;
                // Price 10.12 leaves 0.02, so MaxAmount becomes 0 and a message is shown. A
                // StepPrice of 0 also takes the message branch.
                if (StepPrice != 0 && Price % StepPrice == 0)
                {
                    GetMaxEntrust(StockCode, TradeAccount);
                }
                else
                {
                    MaxAmount = 0;
                    UcfContext.LogInfo(String.Format("委托价格不是价格最小变动单位{0}元的整数倍！", StepPrice));
                    HsMessageBox.Show("委托价格不是价格最小变动单位【"+StepPrice+"】元的整数倍！");
                }
            }
            
        }
        protected override void OnStockCodeChange(string code)
        {
            // The handler acts only while menu 11115 is active, and only when the new code matches
            // the quoted stock or the quoted stock has no code.
            if (Database.CurMainMenuID != 11115) return;
            if (Database.QuoteStock == null) return;//防卫代码，发生修改Database.QuoteStock 为null时可能引起异常

            if (Database.QuoteStock.ProdCode != null && Database.QuoteStock.ProdCode != code)
            {
                return;
            }

            // Amount and MaxAmount are cleared for the new code; the price is kept only in follow
            // mode.
            Amount = 0;
            MaxAmount = 0;
            if (!IsFollow)
            {
                Price = 0;
            }
            if (string.IsNullOrEmpty(code))
            {
                ResetUIWhenCodeEmpty();
                return;
            }

            if (TradeAccount != string.Empty)
            {
                // The query uses the current Price, which is 0 at this point unless follow mode
                // kept it.
                GetMaxEntrust(code, TradeAccount);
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
                // up by code.
                curStock = Database.QuoteStock.ProdCode == code ? Database.QuoteStock : MarketHelper.GetStock(code);
            }
            SubHQ(true);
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

            // Only codes present in the pre-sale goods list are accepted; any other code clears
            // StockCode.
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

        #region T2通信
        void GetMaxEntrust(string code, string account)
        {
            if (!string.IsNullOrEmpty(account))
            {
                // On a failed send the cached command table is cleared and MaxAmount drops to 0;
                // on success the reply arrives in CallbackMaxEntrust. The "26" argument is passed
                // through unchanged.
                if (!Galriro.SpotSale.T2.T2Func.GetMaxEntrust(account, code, Price, this.CallbackMaxEntrust,"26"))
                {
                    T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.GetMaxEntrust, null);
                    MaxAmount = 0;
                }
            }
        }
        void CallbackMaxEntrust(IT2ESBMessage esbmsg, DataTable dataTable)
        {

            // MaxAmount falls back to 0 when the reply has no rows or no enable_sell column.
            int enableSell = 0;
            T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.GetMaxEntrust, dataTable);
            if (dataTable != null && dataTable.Rows.Count > 0 && dataTable.Columns.Contains("enable_sell"))
            {
                enableSell = Convert.ToInt32(dataTable.Rows[0]["enable_sell"]);
            }
            
            MaxAmount = enableSell;
        }
        void CallbackGoodInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(Galriro.SpotSale.T2.T2FuncCons.QueryCanApply, dataTable);
            // With no goods info, the fields return to defaults: StepPrice 1, DecimalCount 0, both
            // limits and minAmount 0. The name falls back to the quoted stock's name when one
            // exists.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                MaketId = string.Empty;
                StepPrice = 1;
                DecimalCount = 0;
                UpPrice = 0;
                DownPrice = 0;
                minAmount = 0;
                StockName = string.Empty;

                //扔在此处是为了获取不到goodinfo时，也能显示商品名称
                if (Database.QuoteStock != null)
                    StockName = Database.QuoteStock.ProdName;
                return;
            }
                
            DataRow row = dataTable.Rows[0];
            StockName = FormatterHelper.GetColStringValue(dataTable, row, "goods_name");
            StepAmount = FormatterHelper.GetColIntValue(dataTable, row, "exchange_unit");
            MaketId = FormatterHelper.GetColStringValue(dataTable, row, "market_id");
            StepPrice = Convert.ToDecimal(row["price_step_t"].ToString());
            // DecimalCount and FormatPrice are both derived from StepPrice, so the step price sets
            // how prices are shown and rounded on the page.
            DecimalCount = PriceHelper.GetDecimalCount(StepPrice);
            FormatPrice = PriceHelper.GetDecimalFormat(StepPrice);
            UpPrice = Convert.ToDecimal(row["uplimited_price_t"].ToString());
            DownPrice = Convert.ToDecimal(row["downlimited_price_t"].ToString());
            minAmount = FormatterHelper.GetColIntValue(dataTable, row, "min_limit_amount");
        }
        #endregion
    }
}
