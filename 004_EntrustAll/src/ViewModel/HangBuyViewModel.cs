/*
 * Runs the buy side of a hang-order entry page. It checks the amount and price, submits the order,
 * and keeps the selected code, price limits and maximum buyable amount in step with quote events.
 * The constructor registers the view model globally, builds the confirmation-message template from
 * the ini page list and subscribes to server-info changes. LoadPage attaches the quote-stock and
 * current-stock handlers and UnLoadPage detaches them, so the two calls must alternate.
 * CallbackGoodInfo fills StepPrice, UpPrice, DownPrice and minAmount, and CallbackMaxEntrust fills
 * MaxAmount; CheckPrice, CheckAmount and OnPriceChange then read these values.
 */
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.Converter;
using PRIVIRIO.Controls.ViewModel;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galriro.SpotSale.T2;
using Privirio.Trade.HangCtrl;
using Privirio.Trade.HangT2;
using T2FuncCons = Galriro.SpotSale.T2.T2FuncCons;
using TORREBEX.WPF.Core;

namespace EntrustAll.ViewModel
{
	class HangBuyViewModel : HangEntrustViewModel
	{
        /// <summary>
        /// Composite format template for the confirmation message, built once in the constructor;
        /// GetMsg passes it to string.Format with StockCode, StockName, TradeAccount, Price and
        /// Amount as arguments in that order.
        /// </summary>
        string strInfo;

        public HangBuyViewModel()
        {
            GlobalData.RegesitorUpdateVm(this);
            SetMarketInfo();
            // Removing the handler before adding it keeps this instance subscribed only once, even
            // if the handler was already attached.
            H5ServiceCaller.OnServerInfoChanged -= ServerInit_Success;
            H5ServiceCaller.OnServerInfoChanged += ServerInit_Success;

            System.Collections.Generic.List<Tuple<string, string>> lstContent = IniOperate.GetPagePartList(enumBizType.Spot, OrderType.Buy.ToString());
            // If the ini holds no page list for buy orders, strInfo stays empty and GetMsg then
            // formats an empty string.
            if (lstContent == null)
            {
                strInfo = string.Empty;
                return;
            }


            strInfo = PriceHelper.LinkString(
                IniOperate.GetContentStr(lstContent, "Way"),  //方式
                IniOperate.GetContentStr(lstContent, "Code"),  //场内编码
                IniOperate.GetContentStr(lstContent, "Name"),  //商品名称
                IniOperate.GetContentStr(lstContent, "Account"),  //交易账户
                IniOperate.GetContentStr(lstContent, "Price"),  //价格
                IniOperate.GetContentStr(lstContent, "Amount"),  //数量
                IniOperate.GetContentStr(lstContent, "ConfirmEntrust")); //确认委托书
        }



        /// <summary>
        /// 当行情服务器初始化成功时执行请求刷新行情操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ServerInit_Success(object sender, EventArgs e)
        {
            // BeginInvoke queues the refresh onto the WPF UI thread and returns without waiting
            // for it to run.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UcfContext.LogInfo("预售市场界面执行行情初始化！");
                GoodsInfoViewModel_YS.GetGoodsInfoVm().RefreshCurrent();
            }));
        }



        /// <summary>
        /// 检验委托数量
        /// </summary>
        /// <returns></returns>
        public override bool CheckAmount(ref string result)
        {
            // The maximum check runs only when the setting is on. After a failed max query
            // MaxAmount is 0, so any positive amount is rejected here.
            if (HangSettings.IsCheckMaxAmount && Amount > MaxAmount)
            {
                result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "AmountGTMax"), MaxAmount);
                return false;
            }

            // An amount of 0 with MaxAmount 0 passes the first check (0 > 0 is false) and is
            // rejected here instead.
            if (Amount <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLT0");
                return false;
            }

            // minAmount is 0 when no goods info arrived, and then this check never rejects a
            // positive amount.
            if (Amount < minAmount)
            {
                result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLTMin"), Amount, minAmount);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows its own message box instead of returning text. A minAmount of 0 skips the check;
        /// for example, Amount 250 with minAmount 100 leaves 50 and fails.
        /// </summary>
        public bool CheckMinAmount()
        {
            bool flag = true;
            if (minAmount > 0 && (Amount % minAmount) > 0)
            {
                HsMessageBox.Show("委托数量[" + Amount.ToString() + "]不是最小下单数量[" + minAmount.ToString() + "]的整数倍！");
                flag = false;
            }

            return flag;
        }



        /// <summary>
        /// 检验委托价格
        /// </summary>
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
                // The range is inclusive: with DownPrice 9.5 and UpPrice 10.5, 10.5 passes and
                // 10.6 fails. When both limits are 0 after an empty goods query, every positive
                // price fails.
                if (!(Price <= UpPrice && Price >= DownPrice))
                {
                    result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "UpDownPriceNotRight"), DownPrice, UpPrice);
                    return false;
                }

                // When enabled, a buy price may not exceed the first sell price from the
                // five-level quote.
                if (GlobalData.IsTradeGetOnePrice)
                {
                    decimal sell1 = FivePostionViewModel.GetInstance().GetSellOnePrice();
                    if (Price > sell1)
                    {
                        result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "PriceGTSell1"), sell1);
                        return false;
                    }
                }
            }

            return true;
        }



        /// <summary>
        /// 发送委托
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            string no = IsNoName ? "2" : "1";
            int entrustNum;
           
            // The outcome is stored in isOK as well as returned; entrustNum is not used
            // afterwards.
            isOK = Privirio.Trade.HangT2.T2Func.SubmitHangEntrust(TradeAccount, StockCode, Amount, Price, "1", "1", no, string.Empty, string.Empty, out result, out entrustNum);
            return isOK;
        }



        /// <summary>
        /// 股票信息处理函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="args"></param>
        protected void MsgHandle(Stock value, EventArgs args)
        {
            // Quote changes are ignored unless the current main menu is 11115, the same ID used
            // for the market lookup below.
            if (Database.CurMainMenuID != 11115)
            {
                return;
            }

            // When quote linking is off or the code is locked, StockCode keeps its current value.
            if (!HangSettings.IsLinkHq) return;
            if (LockCode) return;

            if (value == null)
            {
                UcfContext.LogInfo("预售的商品代码为null");
                return;
            }

            // If a market is configured for menu 11115, a stock whose HqTypeCode lacks its market
            // code is ignored; with no configured market, every stock goes on to the list check.
            MarketBelong marketInfo = GlobalData.GetMarketBelongInfo(XmlGrobal.marketBelongList, 11115);
            if (marketInfo != null)
            {
                string market = marketInfo.MarketCode;
                if (!value.HqTypeCode.Contains(market))
                {
                    return;
                }
            }

            // Only codes found in goodInfoList_ys are adopted. An unknown code is logged and
            // clears StockCode.
            var goodInfo_ys = GlobalData.goodInfoList_ys.FirstOrDefault(q => q.GoodCode == value.ProdCode);
            if (goodInfo_ys != null)
            {
                StockCode = value.ProdCode;
                return;
            }

            UcfContext.LogInfo("预售市场无商品" + value.ProdCode);
            StockCode = string.Empty;
        }



        /// <summary>
        /// 获取发送委托信息
        /// </summary>
        /// <returns></returns>
        public override string GetMsg()
        {
            return string.Format(strInfo, StockCode, StockName, TradeAccount, Price, Amount);
        }



        /// <summary>
        /// 加载页面时自动调用
        /// 可捕获行情改变消息及与base通用设置改变的消息
        /// </summary>
        public override void LoadPage()
        {
            SetMarketInfo();

            // The last price is read first so that the IsFollow branch below can copy it into
            // Price.
            latestPrice = HQForTradeHelper.Instance.GetLastPx();

            HQForTradeHelper.Instance.ReciveCurStock += UpdatePirce;
            OnDgIndexChange(DgIndex);

            // Applies the current quote stock at once, because MsgHandle is subscribed only at the
            // end of this method.
            MsgHandle(Database.QuoteStock, null);

            SubHQ(true);

            FivePostionViewModel.GetInstance().UpdataUI(null, 1);

            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().InitFivePostion(false);
            }

            if (IsFollow)
            {
                Price = latestPrice;
            }

            if (TradeAccount != "")
            {
                GetBalance(StockCode, TradeAccount);
                GetMaxEntrust(StockCode, TradeAccount);
            }

            // UnLoadPage removes this handler and UpdatePirce; without it, a second LoadPage would
            // attach both handlers twice.
            Database.OnQuoteStockChangeEvent += MsgHandle;
        }



        /// <summary>
        /// 页面切换时自动调用
        /// </summary>
        public override void UnLoadPage()
        {
            Database.OnQuoteStockChangeEvent -= MsgHandle;
            HQForTradeHelper.Instance.ReciveCurStock -= UpdatePirce;
        }



        /// <summary>
        /// 重新获取可买可卖金额
        /// </summary>
        public void RefreshtBalanceAndMaxEntrust()
        {
            if (TradeAccount != "")
            {
                GetBalance(StockCode, TradeAccount);
                GetMaxEntrust(StockCode, TradeAccount);
            }
        }



        /// <summary>
        /// 刷新行情
        /// </summary>
        public override void RefreshCurrent()
        {
            // Unlike LoadPage, this neither reads the latest price nor applies the quote stock; it
            // resubscribes and requeries the balance and maximum.
            SubHQ(true);
            OnDgIndexChange(DgIndex);
            SetMarketInfo();

            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().UpdataUI(null, 1);
                FivePostionViewModel.GetInstance().InitFivePostion(false);
            }

            if (TradeAccount != "")
            {
                GetBalance(StockCode, TradeAccount);
                GetMaxEntrust(StockCode, TradeAccount);
            }

            SetPriceFocus();
        }

        protected override void OnPriceChange(decimal value)
        {
            // Nothing is checked until both a code and an account are set.
            if (!string.IsNullOrEmpty(StockCode) && TradeAccount != "")
            {
                // Price must be an exact multiple of the tick. With StepPrice 0.05, a price of
                // 10.10 leaves 0 and requeries the maximum, while 10.12 leaves 0.02, zeroes
                // MaxAmount and warns. A StepPrice of 0 always takes the warning branch.
                if (StepPrice != 0 && Price % StepPrice == 0)
                {
                    GetMaxEntrust(StockCode, TradeAccount);
                }
                else
                {
                    MaxAmount = 0;
                    UcfContext.LogInfo(string.Format("委托价格不是价格最小变动单位{0}元的整数倍！", StepPrice));
                    HsMessageBox.Show("委托价格不是价格最小变动单位【" + StepPrice.ToString() + "】元的整数倍！");
                }
            }
        }

        protected override void OnStockCodeChange(string code)
        {
            if (Database.CurMainMenuID != 11115)
            {
                return;
            }

            if (Database.QuoteStock == null) { return; }

            // Reacts only when the quote stock has no code or its code equals the new one, so
            // codes that differ from the current quote are ignored.
            if (Database.QuoteStock.ProdCode != null && Database.QuoteStock.ProdCode != code) { return; }

            //清空可买数量
            Amount = 0;
            //清空可用额度
            MaxAmount = 0;

            // In follow mode the price is kept; otherwise it is cleared together with the amounts.
            if (!IsFollow)
            {
                Price = 0;
            }

            // 如果为空就直接退出
            if (string.IsNullOrEmpty(code))
            {
                ResetUIWhenCodeEmpty();
                return;
            }

            // Because Price was cleared above when not following, GetMaxEntrust then sends
            // nothing, since it requires a positive price.
            if (TradeAccount != "")
            {
                GetMaxEntrust(code, TradeAccount);
                GetBalance(code, TradeAccount);
            }

            // 获取商品信息
            GetGoodInfo(code);

            if (Database.QuoteStock == null)
            {
                curStock = MarketHelper.GetStock(code);
            }
            else
            {
                // Reuses the quote stock object when its code matches, otherwise looks the stock
                // up by code.
                curStock = Database.QuoteStock.ProdCode == code ? Database.QuoteStock : MarketHelper.GetStock(code);
            }

            SubHQ(true);
        }



        // 可用额度
        void CallbackMaxEntrust(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            int enableBuy = 0;
            // The table is handed to ChangeCMDDateTable under the GetMaxEntrust constant before
            // parsing, even when it is null.
            T2Helper.ChangeCMDDateTable(T2FuncCons.GetMaxEntrust, dataTable);

            // Only the first row is read. A missing table, missing rows or a missing enable_buy
            // column leaves MaxAmount at 0.
            if (dataTable != null && dataTable.Rows.Count > 0 && dataTable.Columns.Contains("enable_buy"))
            {
                enableBuy = Convert.ToInt32(dataTable.Rows[0]["enable_buy"]);
            }

            MaxAmount = enableBuy;
        }

        private void GetMaxEntrust(string code, string account)
        {
            // The query is sent only with a positive price and a non-empty account; otherwise
            // MaxAmount keeps its current value.
            if (Price > 0 && account != string.Empty && account != null)
            {
                bool flag = Galriro.SpotSale.T2.T2Func.GetMaxEntrust(account, code, Price, CallbackMaxEntrust, "26");
                // If the request could not be sent, the cached table is cleared and MaxAmount is
                // set to 0 at once, since no callback will come.
                if (!flag)
                {
                    T2Helper.ChangeCMDDateTable(T2FuncCons.GetMaxEntrust, null);
                    MaxAmount = 0;
                }
            };
        }



        //商品信息
        void CallbackGoodInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryCanApply, dataTable);
            // With no rows, the fields fall back to defaults: StepPrice becomes 1, so
            // OnPriceChange then accepts only whole prices. The limits and minAmount become 0, and
            // the name falls back to the quote stock's ProdName.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                MaketId = string.Empty;
                StepPrice = 1;
                DecimalCount = 0;
                UpPrice = 0;
                DownPrice = 0;
                minAmount = 0;
                StockName = string.Empty;
                if (Database.QuoteStock != null)
                    StockName = Database.QuoteStock.ProdName;
                return;
            }

            DataRow dr = dataTable.Rows[0];

            //商品名
            StockName = FormatterHelper.GetColStringValue(dataTable, dr, "goods_name");
            StepAmount = FormatterHelper.GetColIntValue(dataTable, dr, "exchange_unit", 1, true);
            MaketId = FormatterHelper.GetColStringValue(dataTable, dr, "market_id");
            // The price fields are parsed directly with Convert.ToDecimal, while StepAmount and
            // minAmount go through GetColIntValue.
            StepPrice = Convert.ToDecimal(dr["price_step_t"].ToString());
            // FormatPrice and DecimalCount are both derived from StepPrice, so price precision
            // follows the tick size.
            FormatPrice = PriceHelper.GetDecimalFormat(StepPrice);
            DecimalCount = PriceHelper.GetDecimalCount(StepPrice);
            UpPrice = Convert.ToDecimal(dr["uplimited_price_t"].ToString());
            DownPrice = Convert.ToDecimal(dr["downlimited_price_t"].ToString());
            minAmount = FormatterHelper.GetColIntValue(dataTable, dr, "min_limit_amount", 1, true);
        }
    }
}
