/*
 * Drives a spot-market sell screen: it checks the entered amount and price, builds a confirmation
 * text from configured snippets, and submits the sell through SubmitHangEntrust at the sell-one
 * price of curStock. LoadPage attaches MsgHandle to quote changes and UpdatePirce to current-stock
 * updates, and UnLoadPage detaches both. MsgHandle moves an incoming quote into StockCode only
 * when the product exists in goodInfoList_ys. OnStockCodeChange then resets the form, reloads
 * balance, goods info and curStock, and subscribes to quotes for the new code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DB.Database;
using COM.TradeCore;
using COM.Model;
using COM.XmlOperate;
using Alnonex.Framework.H5Common;
using TORREBEX.WPF.Core;
using PRIVIRIO.Controls.Converter;
using PRIVIRIO.Controls.ViewModel;
using PRIVIRIO.Controls.BizHelper;
using Privirio.Trade.HangT2;
using Privirio.Trade.HangCtrl;
using System.Windows;

namespace EntrustAll.ViewModel
{
    class PickSellViewModel : HangEntrustViewModel
    {
        /// <summary>
        /// 总委托信息
        /// </summary>
        private string strInfo;

        /// <summary>
        /// Both stay empty in this class and are passed as the last two text arguments of every
        /// sell submission.
        /// </summary>
        private string entrustNo = "";
        private string tradeAccount = "";

        /// <summary>
        /// Without a configured "Sell" page part list the template stays empty, so GetMsg later
        /// formats an empty string. Otherwise the seven snippets are joined into one format
        /// template whose placeholders GetMsg fills.
        /// </summary>
        public PickSellViewModel()
        {
            GlobalData.RegesitorUpdateVm(this);
            SetMarketInfo();
            List<Tuple<string, string>> lstStr = IniOperate.GetPagePartList(enumBizType.SpotSale, "Sell");
            if (lstStr == null)
            {
                strInfo = string.Empty;
                return;
            }
            strInfo = PriceHelper.LinkString(
                IniOperate.GetContentStr(lstStr, "Way"),
                IniOperate.GetContentStr(lstStr, "Code"),
                IniOperate.GetContentStr(lstStr, "Name"),
                IniOperate.GetContentStr(lstStr, "Account"),
                IniOperate.GetContentStr(lstStr, "Price"),
                IniOperate.GetContentStr(lstStr, "Amount"),
                IniOperate.GetContentStr(lstStr, "ConfirmEntrust")
                );
        }

        /// <summary>
        /// Zero or negative is rejected before the minimum check, so the AmountLT0 message wins for
        /// those values. Example: minAmount 100 and Amount 50 give AmountLTMin formatted with 50
        /// and 100.
        /// </summary>
        public override bool CheckAmount(ref string result)
        {
            //业务要求数量不能为0
            if (Amount <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLT0");
                return false;
            }
            if (Amount < minAmount)
            {
                result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "AmountLTMin"), Amount, minAmount);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查输入的数量是不是最小委托数量的整数倍
        /// </summary>
        /// <returns></returns>
        public bool CheckMinAmount()
        {
            bool isOk = true;
            // The minAmount > 0 test keeps the modulo from dividing by zero. Example: Amount 250
            // and minAmount 100 leave 50, so the box is shown and false is returned; 300 passes.
            if (minAmount > 0 && Amount % minAmount > 0)
            {
                TORREBEX.WPF.Controls.HsMessageBox.Show("委托数量[" + Amount +
                    "]不是最小下单数量[" + minAmount + "]的整数倍！");
                isOk = false;
            }
            return isOk;
        }
        public override bool CheckPrice(ref string result)
        {
            // Checks run in order: positive price, then band limits and sell-one only when
            // IsCheckPrice is on, with sell-one further gated by IsTradeGetOnePrice.
            if (Price <= 0)
            {
                result = IniOperate.GetContentStr(CNResource.LstTipBase, "PriceLT0");
                return false;
            }
            //检查买一卖一
            if (HangSettings.IsCheckPrice)
            {
                //业务要求价格必须在涨跌之间
                if (Price > UpPrice || Price < DownPrice)
                {
                    // Both bounds are inclusive. With DownPrice 9 and UpPrice 11, a price of 11
                    // passes and 11.01 fails.
                    result = string.Format(IniOperate.GetContentStr(CNResource.LstTipBase, "UpDownPriceNotRight"), DownPrice, UpPrice);
                    return false;
                }
                if (GlobalData.IsTradeGetOnePrice)
                {
                    //买一价不得高于卖一价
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
        public override bool SendEntrust(out string result)
        {
            //0 无名业务 1 实名业务 2 指定交易
            string legalType = this.IsNoName?"2":"1";

            // The price sent is curStock.SellOnePic, not the Price field that CheckPrice
            // validated. legalType is "2" when IsNoName is set and "1" otherwise.
            isOK = T2Func.SubmitHangEntrust(
                TradeAccount,StockCode, Amount, curStock.SellOnePic, "1", "2", legalType,entrustNo,tradeAccount, 
                out result , out int ReqId);
            // The balance is reloaded whether the submission succeeded or failed.
            GetBalance(StockCode, TradeAccount);
            return isOK;
        }
        public override string GetMsg()
        {
            // Placeholders {0} to {4} in the template receive code, name, account, sell-one price
            // and amount, in that order.
            return string.Format(strInfo,StockCode,StockName,TradeAccount,curStock.SellOnePic,Amount);
        }

        /// <summary>
        /// Steps run in order: market info, latest price, grid row, linked quote, five-level reset
        /// when no code, quote subscription, balance, and finally the event hooks.
        /// </summary>
        public override void LoadPage()
        {
            //账户加载时出现空值
            if (string.IsNullOrEmpty(TradeAccount))
            {
                TradeAccount = "";
            }

            SetMarketInfo();
            this.latestPrice = HQForTradeHelper.Instance.GetLastPx();
            OnDgIndexChange(DgIndex);
            //表格点击之后未获取到数据
            if (HangSettings.IsLinkHq)
            {
                // Pulls in the quote already selected before the change event is attached, so a
                // stock picked earlier still fills the form.
                MsgHandle(Database.QuoteStock, null);
            }
            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().UpdataUI(null, 1);
                FivePostionViewModel.GetInstance().InitFivePostion(false);
            }
            //进入页面-订阅行情
            SubHQ(true);
            if (TradeAccount != string.Empty)
            {
                GetBalance(StockCode, TradeAccount);
            }
            // Each call adds one more handler, so LoadPage and UnLoadPage must alternate to avoid
            // duplicate MsgHandle and UpdatePirce calls.
            Database.OnQuoteStockChangeEvent += MsgHandle;
            HQForTradeHelper.Instance.ReciveCurStock += UpdatePirce;
        }

        public override void UnLoadPage()
        {
            Database.OnQuoteStockChangeEvent -= MsgHandle;
            HQForTradeHelper.Instance.ReciveCurStock -= UpdatePirce;
        }

        public override void RefreshCurrent()
        {
            // Unsubscribes quotes, re-reads the selected grid row, clears the five-level panel
            // when no code is set, and reloads the balance.
            SubHQ(false);
            OnDgIndexChange(DgIndex);
            if (string.IsNullOrEmpty(StockCode))
            {
                FivePostionViewModel.GetInstance().UpdataUI(null, 1);
                FivePostionViewModel.GetInstance().InitFivePostion(false);
            }
            if (TradeAccount != string.Empty)
            {
                GetBalance(StockCode, TradeAccount);
            }
        }

        protected override void OnStockCodeChange(string code)
        {
            //判断当前页面是否是挂单页面
            if (Database.CurMainMenuID != 11115)
            {
                return;
            }
            //监听行情市场为空时不执行
            if (Database.QuoteStock == null)
            {
                return;
            }
            //监听到行情的市场编码与行情输入框不一致不执行
            if (Database.QuoteStock.ProdCode!= null && Database.QuoteStock.ProdCode != code)
            {
                return;
            }
            //代码为空
            Amount = 0;
            // Amount has already been zeroed, so an empty code also clears it before the UI reset.
            if (string.IsNullOrEmpty(code))
            {
                ResetUIWhenCodeEmpty();
                return;
            }
            // Price is cleared only for a non-empty code, after every guard has passed.
            Price = 0;
            if (TradeAccount != string.Empty)
            {
                GetBalance(code, TradeAccount);
            }
            GetGoodInfo(code);
            // curStock reuses the listened quote object when its ProdCode equals the code, and
            // otherwise looks the stock up through MarketHelper.
            if (Database.QuoteStock == null)
            {
                curStock = MarketHelper.GetStock(code);
            }
            else
            {
                //根据代码判断是否时挂单查询市场
                curStock = Database.QuoteStock.ProdCode == code ?
                    Database.QuoteStock : MarketHelper.GetStock(code);
            }
            SubHQ(true);
        }

        protected void MsgHandle(Stock value, EventArgs args)
        {
            if (HangSettings.IsLinkHq == false)
            {
                return;
            }
            if (LockCode)
            {
                return;
            }
            if (value == null)
            {
                UcfContext.LogInfo("预售的商品代码为null");
                return;
            }

            // Only products in goodInfoList_ys are accepted. Any other product clears StockCode
            // instead of keeping a stale code.
            if (GlobalData.goodInfoList_ys.FirstOrDefault(q => q.GoodCode == value.ProdCode) != null)
            {
                StockCode = value.ProdCode;
            }
            else
            {
                UcfContext.LogInfo("预售市场无商品" + value.ProdCode);
                StockCode = string.Empty;
            }
        }
    }
}
