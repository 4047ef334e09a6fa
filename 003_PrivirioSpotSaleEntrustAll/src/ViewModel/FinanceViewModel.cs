/*
 * Backs a WPF buy-order form for spot commodities, with separate rules for market ids "1" and "2"
 * and with "4" ignored. Incoming quotes go through MsgHandle to UpdatePirce and UpdateUI, which
 * set the price, the UpPrice/DownPrice bounds, maxPrice, the buy limits and the warning texts. The
 * QuickPrice and QuickAmount commands turn the quote, balances, deposit and fees into a price and
 * a largest affordable amount. The submit, cancel and query methods each build a T2Services
 * request whose reply comes back to a matching Callback method. ReloadOrder and DealDt keep the
 * open-order list current. The methods share tradeStock, price, amount, maxPrice, priceDiff, data
 * and the 1-based counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privirio.DataBase;
using System.Timers;
using System.Windows.Input;
using Privirio.Trade.T2;
using Privirio.Trade.T2.Enums;
using System.Data;
using TORREBEX.WPF.Controls;
using Privirio.SpotSale.ViewModelBase;
using COM.Interface;
using Helper;
using System.Windows;
using COM.Model;
using TORREBEX.Communication;
using AppContext = COM.Business.AppContext;
using TORREBEX.Framework;
using COM.Utility;
using COM.Control;
using DataBase;
using COM.Common;
using COM.XmlOperate;
using Alnonex.Framework.H5Common;
using System.Collections.ObjectModel;
using Privirio.SpotSale.EntrustAll.Model;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    partial class FinanceViewModel : TORREBEX.WPF.Core.ViewModelBase, ITradeFunc, IUpdateSelf, ITradeViewModelSet, IUpdataUC
    {
        #region properity


        /// <summary>
        /// 获取或设置交易市场ID
        /// </summary>
        public string MarketId
        {
            get
            {
                return marketId;
            }
            set
            {
                // The setter does not skip equal values, so assigning the same id again still runs
                // OnMarketIdChange. In market "1" that writes 1 into price through DownPrice.
                marketId = value;
                OnMarketIdChange(value);
                NotifyPropertyChanged("MarketId");
            }
        }

        /// <summary>
        /// 聚焦价格
        /// </summary>
        private void SetPriceFocus()
        {
            // The Focus properties ignore the assigned value and only raise PropertyChanged.
            // Writing false and then true sends two change notices the bound view can react to,
            // while the getter keeps reading true.
            FocusPrice = false;
            FocusPrice = true;
        }
        /// <summary>
        /// 聚焦数量
        /// </summary>
        private void SetAmountFocus()
        {
            FocusAmount = false;
            FocusAmount = true;
        }
        private void SetAccountFocus()
        {
            FocusAccount = false;
            FocusAccount = true;
        }
        /// <summary>
        /// 资金账户聚焦
        /// </summary>
        public bool FocusAccount
        {
            get
            {
                // Always true; the setter's notification is the only effect of writing this
                // property.
                return true;
            }
            set
            {
                NotifyPropertyChanged("FocusAccount");
            }
        }
        /// <summary>
        /// 价格聚焦
        /// </summary>
        public bool FocusPrice
        {
            get
            {
                return true;
            }
            set
            {
                NotifyPropertyChanged("FocusPrice");
            }
        }
        /// <summary>
        /// 数量聚焦
        /// </summary>
        public bool FocusAmount
        {
            get
            {
                return true;
            }
            set
            {
                NotifyPropertyChanged("FocusAmount");
            }
        }

        /// <summary>
        /// 融资按钮是否启用
        /// </summary>
        public bool EnableFinaceBtn
        {
            get
            {
                // Always true. UpdateUI writes it at the end of every run, which only re-sends the
                // change notice.
                return true;
            }
            set
            {
                NotifyPropertyChanged("EnableFinaceBtn");
            }
        }


        /// <summary>
        /// 资金账户
        /// </summary>
        public List<TradeAccountModel> TradeAccount
        {
            get
            {
                return tradeAccount;
            }
            set
            {
                tradeAccount = value;
                NotifyPropertyChanged("TradeAccount");
            }
        }

        /// <summary>
        /// 报价步长
        /// </summary>
        public decimal PriceStep
        {
            get { return this.priceStep; }
            set
            {
                // UpPrice and DownPrice are notified too, because both getters add or subtract
                // priceStep.
                this.priceStep = value;
                NotifyPropertyChanged("PriceStep");
                NotifyPropertyChanged("UpPrice");
                NotifyPropertyChanged("DownPrice");
            }
        }

        /// <summary>
        /// 报价步长
        /// </summary>
        public int StepAmount
        {
            get { return this.stepAmount; }
            set
            {
                // stepAmount is also a public field, and writing that field directly sends no
                // notice. PriceStep times StepAmount forms the price grid checked in SubmitTrade
                // and SubmitFinance and used in RoundCustomDecimal.
                this.stepAmount = value;
                NotifyPropertyChanged("StepAmount");
            }
        }

        /// <summary>
        /// 是否跟随买盘
        /// </summary>
        public bool IsFollow
        {
            get
            {
                return isFollow;
            }
            set
            {
                // The early return keeps OnFollowChange from running when the value is unchanged.
                // MsgHandle writes this flag on every matching quote.
                if (isFollow == value)
                {
                    return;
                }

                isFollow = value;
                OnFollowChange(value);
                NotifyPropertyChanged("IsFollow");
            }
        }


        /// <summary>
        /// 锁定代码
        /// </summary>
        public bool LockCode
        {

            get
            {
                return lockCode;
            }
            set
            {
                lockCode = value;
                NotifyPropertyChanged("LockCode");
            }
        }
        /// <summary>
        /// 报价向上增加值
        /// </summary>
        public decimal UpPrice
        {
            get
            {
                // In market "1" with a term at counter, the step comes from the term entry: the
                // text after '%' divided by 10000 times maxPrice. For an entry "7%25" and maxPrice
                // 400, d is 25/10000*400 = 1.00. With price 398.5 and ProdDecimalLen "2", the
                // result is 399.50, since it is not above 400.
                if (MarketId == "1" && counter - 1 < LstDays.Count)
                {
                    decimal d = decimal.Parse(LstDays[counter - 1].Split('%')[1]) / 10000 * maxPrice;

                    // d is rounded to the product's decimal length before the cap test, so the
                    // test and the returned sum use the same rounded step.
                    if ((decimal)this.price + decimal.Parse(d.ToString("F"+ProdDecimalLen)) > maxPrice)
                    {
                        return maxPrice;
                    }
                    return (decimal)decimal.Parse((this.price + decimal.Parse(decimal.Parse(d.ToString("F" + ProdDecimalLen)).ToString("F" + ProdDecimalLen))).ToString("F" + ProdDecimalLen));
                }

                // In every other case, price rounded to ProdDecimalLen plus priceStep is returned,
                // capped at maxPrice. For example, 12.344 with length "2" and step 0.01 gives
                // 12.35. While maxPrice is still 0, any positive sum reads as 0.
                decimal up = (decimal)decimal.Parse(this.price.ToString("F"+ProdDecimalLen)) + (decimal)this.priceStep;

                if (up > maxPrice)
                {
                    return maxPrice;
                }
                else
                {
                    return up;
                }

            }
            set
            {
                // Writes the same price field that Price returns, but only UpPrice is notified, so
                // bindings to Price are not told of the change.
                this.price = value;
                NotifyPropertyChanged("UpPrice");
            }
        }


        /// <summary>
        /// 报价向下减少值
        /// </summary>
        public decimal DownPrice
        {
            get
            {
                if (MarketId == "1" && counter - 1 < LstDays.Count)
                {
                    // The same term-based step as UpPrice, but subtracted. The rounding is
                    // repeated on the result.
                    decimal d = decimal.Parse(LstDays[counter - 1].Split('%')[1]) / 10000 * maxPrice;
                    if (this.price - decimal.Parse(decimal.Parse(d.ToString("F" + ProdDecimalLen)).ToString("F" + ProdDecimalLen)) <= 0)
                    {
                        // A result of zero or below is replaced by 1, so the lower bound never
                        // drops under 1.
                        return 1;
                    }
                    else
                    {
                        return (decimal)decimal.Parse((this.price - decimal.Parse(decimal.Parse(d.ToString("F" + ProdDecimalLen)).ToString("F" + ProdDecimalLen))).ToString("F" + ProdDecimalLen));
                    }
                }
                // Outside the term case the unrounded price minus priceStep is used. Price 0.5
                // with step 1 gives -0.5, which is replaced by 1.
                if (this.price - this.priceStep <= 0)
                {
                    return (decimal)1;
                }
                else
                {
                    return (decimal)this.price - this.priceStep;
                }


            }
            set
            {
                // Like the UpPrice setter, this writes price. UpdateUI assigns UpPrice and then
                // DownPrice, so price ends at the second value.
                this.price = value;
                NotifyPropertyChanged("DownPrice");
            }
        }

        /// <summary>
        /// 期限列表
        /// </summary>
        public ObservableCollection<string> LstDays
        {
            get { return lstDays; }
            set
            {
                // Entries are split on '%'. GetMaxBuy and SubmitFinance parse the text before it
                // as a whole number of days. UpPrice, DownPrice, QuickPrice and QuickAmount divide
                // the text after it by 10000.
                this.lstDays = value;
                NotifyPropertyChanged("LstDays");
            }
        }

        /// <summary>
        /// Counter is read as a 1-based index into LstDays and ListLabel. Values below 1 make
        /// those lookups throw.
        /// </summary>
        public int Counter
        {
            get
            {
                return counter;
            }
            set
            {
                this.counter = value;
                NotifyPropertyChanged("Counter");
            }
        }

        public string FreeInfo
        {
            get
            {
                return freeInfo;
            }
        }

        public ObservableCollection<FinanceModel> LstData
        {
            get { return lstData; }
            set
            {
                // CallbackDealt replaces the whole collection. QuickPrice and QuickAmount read
                // LstData[0] for AvgPrice, Rate and GuaranteeRatio, so its first entry drives the
                // market "2" amount formula.
                this.lstData = value;
                NotifyPropertyChanged("LstData");
            }
        }

        public System.Windows.Visibility Visloading
        {
            get { return visloading; }
            set
            {
                this.visloading = value;

                NotifyPropertyChanged("Visloading");

            }
        }

        public System.Windows.Visibility VisBuy
        {
            get { return visBuy; }
            set
            {
                this.visBuy = value;

                NotifyPropertyChanged("VisBuy");

            }
        }

        public System.Windows.Visibility VisFinance
        {
            get { return visFinance; }
            set
            {
                this.visFinance = value;

                NotifyPropertyChanged("VisFinance");

            }
        }

        /// <summary>
        /// 当前选中资金账户 
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get
            {
                // Forwards to userViewModel and raises no PropertyChanged of its own.
                return userViewModel.SelectAccount;
            }
            set
            {
                userViewModel.SelectAccount = value;
            }

        }

        /// <summary>
        /// 交易品种代码
        /// </summary>
        public string ProdCode
        {
            get
            {
                return prodCode;
            }
            set
            {
                // Equal codes are ignored. Nothing else is triggered here; OnCodeChange is not
                // called from this setter.
                if (prodCode == value)
                {
                    return;
                }
                prodCode = value;

                NotifyPropertyChanged("ProdCode");
            }
        }
        public bool SubmitFailed
        {
            get
            {
                return submitFailed;
            }
            set
            {
                submitFailed = value;
                NotifyPropertyChanged("SubmitFailed");
            }
        }

        public string ProdName
        {
            get
            {
                return prodName;
            }
            set
            {
                prodName = value;
                NotifyPropertyChanged("ProdName");
            }
        }


        public decimal Price
        {
            get
            {
                return price;
            }
            set
            {
                // price is also written by the UpPrice and DownPrice setters, which do not notify
                // Price.
                price = value;
                NotifyPropertyChanged("Price");
            }
        }


        public decimal CanUseBalance
        {
            get
            {

                return canUseBalance;
            }
            set
            {
                canUseBalance = value;
                NotifyPropertyChanged("CanUseBalance");
            }
        }

        public decimal Amount
        {
            get { return amount; }
            // SubmitTrade, SubmitFinance and SubmitMatch send the amount field through this
            // property's backing store.
            set { amount = value; NotifyPropertyChanged("Amount"); }
        }

        public decimal ChineseAmount
        {
            get { return chineseamount; }
            set { chineseamount = value; NotifyPropertyChanged("ChineseAmount"); }
        }

        public string Rate
        {
            get { return rate; }
            set { rate = value; NotifyPropertyChanged("Rate"); }
        }

        public decimal OrderBalance
        {
            get
            {
                return orderBalance;
            }
            set
            {
                // QuickPrice and QuickAmount cap amounts with userViewModel.OrderBalance plus
                // Balance, not with this property.
                orderBalance = value;
                NotifyPropertyChanged("OrderBalance");
            }
        }

        public decimal Balance
        {
            get
            {
                return balance;
            }
            set
            {
                // balance is set in CallbackMaxbuy and reset to 0 in UpdateUI's finally block. It
                // is added to userViewModel.OrderBalance as the funds limit in the market "2"
                // amount formula.
                balance = value;
                NotifyPropertyChanged("Balance");
            }
        }

        public decimal PriceDiff
        {
            get { return priceDiff; }
            // The priceDiff field is set by CallbackMaxbuy to g_buyjsj minus price and zeroed by
            // UpdateUI in market "1". It is added to the last price for g_buyjsj in orders.
            // UpdatePirce re-queries max-buy while it is 0.
            set { priceDiff = value; NotifyPropertyChanged("PriceDiff"); }
        }

        /// <summary>
        /// 报价行情余额
        /// </summary>
        public decimal PersonalBalance
        {
            get
            {
                return personalBalance;
            }
            set
            {
                personalBalance = value;
                NotifyPropertyChanged("PersonalBalance");
            }
        }

        //选择计息日
        public int SelectDay
        {
            get { return selectDay; }
            // QuickAmount uses this as a 0-based index into LstDays, unlike the 1-based Counter.
            set { selectDay = value; NotifyPropertyChanged("SelectDay"); }
        }

        //下单中按钮不可用
        public bool BtnEnable
        {
            get { return btnEnable; }
            // The submit methods set this to false after sending an order. CallbackFinance sets it
            // back to true.
            set { btnEnable = value; NotifyPropertyChanged("BtnEnable"); }
        }

        /// <summary>
        /// 格式化后的价格
        /// </summary>
        public string FormatPrice
        {
            get { return formatPrice; }
            set { formatPrice = value;  NotifyPropertyChanged("FormatPrice"); }
        }
        #endregion
        #region Command
        /// <summary>
        /// 价格快捷键
        /// </summary>
        public UserCommand QuickPriceCmd
        {
            get
            {
                // Each command is created on first read and cached in an object field, so every
                // binding gets the same instance.
                if (quickPriceCmd == null)
                {
                    quickPriceCmd = new UserCommand(QuickPrice);
                }
                return (UserCommand)quickPriceCmd;
            }
        }

        /// <summary>
        /// 数量快捷键
        /// </summary>
        public UserCommand QuickAmountCmd
        {
            get
            {
                if (quickAmountCmd == null)
                {
                    quickAmountCmd = new UserCommand(QuickAmount);
                }
                return (UserCommand)quickAmountCmd;
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        public UserCommand SubmitCmd
        {
            get
            {
                if (submitCmd == null)
                {
                    submitCmd = new UserCommand(SubmitTrade);
                }
                return (UserCommand)submitCmd;
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public UserCommand CancelCmd
        {
            get
            {
                if (cancelCmd == null)
                {
                    cancelCmd = new UserCommand(CancelFinance);
                }
                return (UserCommand)cancelCmd;
            }
        }

        /// <summary>
        /// 融资
        /// </summary>
        public UserCommand SubmitFinanceCmd
        {
            get
            {
                if (submitFinanceCmd == null)
                {
                    submitFinanceCmd = new UserCommand(SubmitFinance);
                }
                return (UserCommand)submitFinanceCmd;
            }
        }

        /// <summary>
        /// 撮合
        /// </summary>
        public UserCommand SubmitMatchCmd
        {
            get
            {
                if (submitMatchCmd == null)
                {
                    submitMatchCmd = new UserCommand(SubmitMatch);
                }
                return (UserCommand)submitMatchCmd;
            }
        }
        #endregion


        #region constructing

        public FinanceViewModel()
            : base()
        {
            // Keys "8" through "17" each map to "256". SubmitFinance looks up the key equal to a
            // term's day count, and CallbackGoodInfo overwrites the entry for the current label's
            // market id.
            this.dic = new Dictionary<string, string>();
            for (int i = 8; i <= 17; i++)
            {
                dic.Add(i.ToString(), "256");
            }
            this.tradeStock = null;
            // A 10,000 ms timer with no Elapsed handler attached here. Submits replace it with a
            // one-shot timer wired to CallbackTimer.
            this.matchTimer = new System.Timers.Timer(10000);

            this.DoFilter(null);
        }

        #endregion

        #region method

        /// <summary>
        /// 报价快捷键
        /// </summary>
        /// <param name="obj"></param>
        private void QuickPrice(object obj)
        {
            // With no quote yet there is nothing to price from, so the command does nothing.
            if (tradeStock == null)
                return;

            try
            {
                decimal price;

                // A null argument throws here. The catch below logs it, and Price stays unchanged.
                string strCmd = obj.ToString().ToUpper();
                if (strCmd == "SELL1")
                {
                    // "SELL1" uses sale1 and "BUY1" uses bid1. "NEW" and any other text, such as
                    // "BUY2" from UpdatePirce, take the last price rounded to prodDecimalLen.
                    price =decimal.Parse(tradeStock.sale1);
                }
                else if (strCmd == "BUY1")
                {
                    price = decimal.Parse(tradeStock.bid1);
                }
                else if (strCmd == "NEW")
                {
                    price = decimal.Parse(decimal.Parse(tradeStock.last).ToString("F" + tradeStock.prodDecimalLen));

                }
                else
                {
                    price = decimal.Parse(decimal.Parse(tradeStock.last).ToString("F" + tradeStock.prodDecimalLen));

                }
                // This check reads the price just picked, before it is applied.
                if (price > maxPrice && MarketId == "1")
                {
                    return;
                }
                // Price is applied before the amount is worked out, so it stays set even if the
                // code below returns early or throws.
                Price = price;
                if (MarketId == "1")
                {
                    // Market "1" buys as many whole units as CanUseBalance covers, where each unit
                    // costs Price/multiplier + cashDeposit*Price/multiplier + dealFees. With
                    // balance 1000, Price 50, multiplier 1, cashDeposit 0.1 and dealFees 1, the
                    // unit cost is 56 and Amount is floor(1000/56) = 17.
                    Amount = Price == 0 ? 0 : Math.Floor(CanUseBalance / (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees));
                }
                else if (price != 0 && LstData.Count>0)
                {
                    // Other markets use a reference price p and a raw count a when price is
                    // nonzero and the order list is not empty.
                    decimal p = 0;
                    decimal a = 0;

                    if (MarketId == "2" && LstDays.Count > 0)
                    {
                        // The rate is read from the first term, LstDays[0], regardless of Counter
                        // or SelectDay.
                        decimal rate = decimal.Parse(LstDays[0].Split('%')[1]) / 10000;
                        // A negative order rate takes the linear form; a zero or positive one
                        // takes the power form. Both are built from LstData[0]'s AvgPrice, Rate
                        // and guarantee ratio and the chosen price plus the rounded priceDiff.
                        if (decimal.Parse(LstData[0].Rate) < 0)
                        {
                            p = decimal.Parse(LstData[0].AvgPrice) + (decimal.Parse(LstData[0].AvgPrice) - (price + decimal.Parse(this.priceDiff.ToString("F" + ProdDecimalLen)))) * decimal.Parse(LstData[0].Rate) * decimal.Parse(guaranteeRate) / rate * 100;
                        }
                        else
                        {
                            p = (decimal)((Math.Pow(Math.Pow((double)(price + decimal.Parse(this.priceDiff.ToString("F" + ProdDecimalLen))), (double)decimal.Parse(LstData[0].Rate) / 100 * 1 / 365) * (double)decimal.Parse(LstData[0].AvgPrice), (double)decimal.Parse(LstData[0].GuaranteeRatio) / 100 / 365 * (double)decimal.Parse(LstData[0].Rate) + 1) - Math.Pow((double)decimal.Parse(LstData[0].AvgPrice), (double)decimal.Parse(LstData[0].Rate) / 100 * 1 / 365)) * Math.Pow((double)decimal.Parse(LstData[0].AvgPrice), 1 / (double)decimal.Parse(LstData[0].Rate) / 365 * 100));
                        }

                        // A zero reference price ends the command with Price already set, Amount
                        // unchanged and no focus change.
                        if (p == 0)
                        {
                            return;
                        }

                        // usebalance is the rounded balance times rate/100, times the days in the
                        // current calendar month, /12, divided by (maxAmount*guaranteeRate/100 +
                        // the rounded balance). The result is rounded to prodDecimalLen.
                        decimal usebalance = decimal.Parse((decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(rate.ToString()) / 100 * DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) / 12 / (decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate)/100 + decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)))).ToString("F" + tradeStock.prodDecimalLen));

                        // a is floor((balance + usebalance)/price) plus
                        // maxAmount*guaranteeRate*maxPrice/price*balance/price. The total is
                        // rounded to a whole number with "F0".
                        a = decimal.Parse((Math.Floor(decimal.Parse((CanUseBalance + usebalance).ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(price.ToString("F" + tradeStock.prodDecimalLen))) + decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate) * maxPrice / price * decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(price.ToString("F" + tradeStock.prodDecimalLen))).ToString("F0"));
                        // If a units at the per-unit cost built from p exceed
                        // OrderBalance+Balance, the amount becomes what those funds cover. With
                        // unit cost 56, a = 20 and funds 1000, 1120 > 1000 gives floor(1000/56) =
                        // 17; otherwise a is kept.
                        Amount = Price == 0 ? 0 : (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees) * a > decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) ? Math.Floor(decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) / (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees)) : a;
                    }
                    else
                    {
                        // Without terms, LstData[0].AvgPrice is the reference price and no
                        // usebalance is added. The same funds cap follows.
                        p = decimal.Parse(LstData[0].AvgPrice);
                        a = decimal.Parse((Math.Floor(decimal.Parse(canUseBalance.ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(price.ToString("F" + tradeStock.prodDecimalLen))) + decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate) / decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(canUseBalance.ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(price.ToString("F" + tradeStock.prodDecimalLen))).ToString("F0"));
                        Amount = Price == 0 ? 0 : (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees) * a > decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) ? Math.Floor(decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) / (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees)) : a;
                    }
                }
                else
                {
                    Amount = Price == 0 ? 0 : Math.Floor(CanUseBalance / (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees));
                }
                // A missing step defaults to 10^(1 - prodDecimalLen). Length "2" gives 0.1.
                if (PriceStep == 0)
                {
                    PriceStep = (decimal)Math.Pow((double)10, (double)(1 - decimal.Parse(tradeStock.prodDecimalLen)));
                }

                SetPriceFocus();
            }
            catch (Exception e)
            {
                // Any parse or index failure above ends here. Whatever Price or Amount was already
                // assigned stays.
                Log.Error("报价快捷键出错 " + e.Message + e.StackTrace);
            }
        }



        /// <summary>
        /// 数量快捷键
        /// </summary>
        /// <param name="obj"></param>
        private void QuickAmount(object obj)
        {

            // Without a quote there is no cost basis, so the command is ignored.
            if (tradeStock == null)
                return;
            try
            {
                decimal amount;
                string strCmd = obj.ToString().ToUpper();
                // "ALL" takes the full affordable amount. "HALF" and numeric text go to the else
                // branch.
                if (strCmd == "ALL")
                {
                    if (MarketId == "2" && LstData.Count > 0)
                    {
                        decimal p = 0;
                        decimal a = 0;
                        if (LstDays.Count > 0)
                        {
                            // Here the term is picked by SelectDay as a 0-based index, where
                            // QuickPrice always takes the first term.
                            decimal rate = decimal.Parse(LstDays[SelectDay].Split('%')[1]) / 10000;

                            if (decimal.Parse(LstData[0].Rate) < 0)
                            {
                                p = decimal.Parse(LstData[0].AvgPrice) + (decimal.Parse(LstData[0].AvgPrice) - (decimal.Parse(tradeStock.bid1) + this.priceDiff)) * decimal.Parse(LstData[0].Rate) * decimal.Parse(guaranteeRate) / rate * 100;
                            }
                            else
                            {
                                p = (decimal)((Math.Pow(Math.Pow((double)(decimal.Parse(tradeStock.bid1) + this.priceDiff), (double)decimal.Parse(LstData[0].Rate) / 100 * 1 / 365) * (double)decimal.Parse(LstData[0].AvgPrice), (double)decimal.Parse(LstData[0].GuaranteeRatio) / 100 / 365 * (double)decimal.Parse(LstData[0].Rate) + 1) - Math.Pow((double)decimal.Parse(LstData[0].AvgPrice), (double)decimal.Parse(LstData[0].Rate) / 100 * 1 / 365)) * Math.Pow((double)decimal.Parse(LstData[0].AvgPrice), 1 / (double)decimal.Parse(LstData[0].Rate) / 365 * 100));
                            }
                        }
                        else
                        {
                            p = decimal.Parse(LstData[0].AvgPrice);
                        }
                        if (p == 0)
                        {
                            return;
                        }

                        // The local rate above is out of scope here, so rate names the string
                        // field behind the Rate property, parsed as decimal.
                        decimal usebalance = decimal.Parse((decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(rate.ToString()) / 100 * DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) / 12 / (decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate) / 100 + decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)))).ToString("F" + tradeStock.prodDecimalLen));

                        // Unlike QuickPrice, this formula divides by the current Price property
                        // rather than a freshly picked price. A zero Price throws and is logged.
                        a = decimal.Parse((Math.Floor(decimal.Parse((CanUseBalance + usebalance).ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen))) + decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate) * maxPrice / Price * decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen))).ToString("F0"));
                        amount = (Price == 0 ? 0 : (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees) * a > decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) ? Math.Floor(decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) / (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees)) : a);
                    }
                    else
                    {
                        // Outside market "2" with orders, the plain per-unit cost on CanUseBalance
                        // is used, as in market "1" of QuickPrice.
                        amount = (Price == 0 ? 0 : Math.Floor(CanUseBalance / (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees)));
                    }
                }
                else
                {
                    // The full affordable amount is first worked out as text, the same way as for
                    // "ALL", then halved or added to.
                    string strAmount;
                    if (MarketId == "2" && LstData.Count > 0)
                    {
                        decimal p = 0;
                        decimal a = 0;

                        if (LstDays.Count > 0)
                        {
                            decimal rate = decimal.Parse(LstDays[SelectDay].Split('%')[1]) / 10000;

                            if (decimal.Parse(LstData[0].Rate) < 0)
                            {
                                p = decimal.Parse(LstData[0].AvgPrice) + (decimal.Parse(LstData[0].AvgPrice) - (decimal.Parse(tradeStock.bid1) + this.priceDiff)) * decimal.Parse(LstData[0].Rate) * decimal.Parse(guaranteeRate) / rate * 100;
                            }
                            else
                            {
                                p = (decimal)((Math.Pow(Math.Pow((double)(decimal.Parse(tradeStock.bid1) + this.priceDiff), (double)decimal.Parse(LstData[0].Rate) / 100 * 1 / 365) * (double)decimal.Parse(LstData[0].AvgPrice), (double)decimal.Parse(LstData[0].GuaranteeRatio) / 100 / 365 * (double)decimal.Parse(LstData[0].Rate) + 1) - Math.Pow((double)decimal.Parse(LstData[0].AvgPrice), (double)decimal.Parse(LstData[0].Rate) / 100 * 1 / 365)) * Math.Pow((double)decimal.Parse(LstData[0].AvgPrice), 1 / (double)decimal.Parse(LstData[0].Rate) / 365 * 100));
                            }
                        }
                        else
                        {
                            p = decimal.Parse(LstData[0].AvgPrice);
                        }
                        if (p == 0)
                        {
                            return;
                        }
                        decimal usebalance = decimal.Parse((decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(rate.ToString()) / 100 * DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) / 12 / (decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate) / 100 + decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)))).ToString("F" + tradeStock.prodDecimalLen));

                        a = decimal.Parse((Math.Floor(decimal.Parse((CanUseBalance + usebalance).ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen))) + decimal.Parse(maxAmount) * decimal.Parse(guaranteeRate) * maxPrice / Price * decimal.Parse(CanUseBalance.ToString("F" + tradeStock.prodDecimalLen)) / decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen))).ToString("F0"));
                        strAmount = (Price == 0 ? 0 : (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees) * a > decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) ? Math.Floor(decimal.Parse((userViewModel.OrderBalance + Balance).ToString("F" + tradeStock.prodDecimalLen)) / (p / tradeStock.multiplier + tradeStock.cashDeposit * p / tradeStock.multiplier + tradeStock.dealFees)) : a).ToString();
                    }
                    else
                    {
                        strAmount = (Price == 0 ? 0 : Math.Floor(CanUseBalance / (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees))).ToString();
                    }

                    // "HALF" floors half of the maximum: 17 gives 8.
                    if (strCmd == "HALF")
                    {
                        amount = Math.Floor(decimal.Parse(strAmount) / 2);
                    }
                    else
                    {
                        // Any other text is parsed as a number and added to the current Amount.
                        // "10" raises it by 10; non-numeric text throws and is logged.
                        amount = Amount + decimal.Parse(strCmd);
                    }
                }

                // Every path is capped by tradeStock.serverBalance. With unit cost 56 and
                // serverBalance 500, an amount of 17 (cost 952) becomes floor(500/56) = 8.
                Amount = Price / tradeStock.multiplier * amount + tradeStock.cashDeposit * Price / tradeStock.multiplier * amount + tradeStock.dealFees * amount > tradeStock.serverBalance ? Math.Floor(tradeStock.serverBalance / (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees)) : amount;
                SetAmountFocus();
            }
            catch (Exception e)
            {
                Log.Error("数量快捷键出错"+e.Message+ e.StackTrace );
            }
        }
        #endregion
        #region 余额和可买数量
        private void GetBalance()
        {
            // No account selected means no capital_account to query, so nothing is sent.
            if (userViewModel.SelectAccount == null)
                return;
            try
            {
                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackBalance;
                service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.账户核心账户信息查询服务);
                service.AddField("mobile_phone", userViewModel.UserCode);
                // The capital account field is the branch number and account number joined as
                // text.
                service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                service.AddField("currency", "0");
                service.AssemblingMessage();
                // The first five characters of AppContext.Context.memo are dropped before it is
                // passed. A memo shorter than five throws and the catch below ends the call.
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "account.accountqry"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
            }
            catch (Exception ex)
            {
            }
        }
        private void CallbackBalance(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (!esbmsg.IsSuccess)
            {
                return;
            }
            if (dataTable.Rows.Count <= 0)
            {
                return;
            }
            try
            {
                // All five columns are parsed, so a missing or non-numeric one throws. The catch
                // then skips the whole update.
                decimal cashbalance = decimal.Parse(dataTable.Rows[0]["cashbalance"].ToString());
                decimal withdrawbalance = decimal.Parse(dataTable.Rows[0]["withdrawbalance"].ToString());
                decimal withdrawbalance_limit = decimal.Parse(dataTable.Rows[0]["withdrawbalance_limit"].ToString());
                decimal buybalance = decimal.Parse(dataTable.Rows[0]["buybalance"].ToString());
                decimal available = decimal.Parse(dataTable.Rows[0]["available"].ToString());

                // Nothing is recalculated while "available" is unchanged, even if cashbalance
                // moved.
                if (availableBalance != available)
                {
                    availableBalance = available;
                    decimal cb = CanUseBalance;
                    // CanUseBalance takes cashbalance, not the available figure used for change
                    // detection.
                    CanUseBalance = cashbalance;
                    // Market "2" recomputes the full amount only when CanUseBalance actually
                    // changed. Market "1" clears Amount when the balance drops to 0.
                    if (MarketId == "2" && cb != CanUseBalance)
                    {
                        QuickAmount("ALL");
                    }
                    else if (MarketId == "1" && CanUseBalance == 0)
                    {
                        Amount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        //查詢最大可買
        private void GetMaxBuy()
        {

            if (userViewModel.SelectAccount == null)
                return;

            try
            {
                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackMaxbuy;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.仓单最大可买查询服务);
                service.AddField("mobile_phone", userViewModel.UserCode);
                service.AddField("commodity_code", this.ProdCode);
                service.AddField("g_jrzxm", this.prodCode);
                // The price is formatted with the tick of the first market model whose market_id
                // equals marketId. If none matches, this throws and nothing is sent.
                service.AddField("g_price", price.ToString("F" + marketModels.FirstOrDefault(o => o.market_id == marketId.ToString()).tick));
                service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                if (MarketId == "2" && LstDays.Count > 0 && Counter - 1 < LstDays.Count)
                {
                    // Only the integer part of the day count before '%' in the Counter term is
                    // sent. "7.5%25" sends "7". Without a valid term "0" is sent.
                    service.AddField("money_term_num", Math.Floor(decimal.Parse(LstDays[Counter - 1].Split('%')[0])).ToString());
                }
                else
                {
                    service.AddField("money_term_num", "0");
                }
                service.AddField("g_bsflag", "1");
                service.AddField("entrust_way", "0");
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.buyfundmax"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
            }
            catch (Exception ex)
            {
            }

        }

        private void CallbackMaxbuy(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // data is kept before the success check, so even a failed reply's table replaces it.
            // OnMarketIdChange and MsgHandle read EreAmount and Crtane from data's first row.
            if (dataTable != null)
            {
                data = dataTable;
            }

            if (!esbmsg.IsSuccess)
            {
                return;
            }

            if (dataTable.Rows.Count == 0)
            {
                return;
            }

            try
            {
                decimal fundcanbuy = decimal.Parse(dataTable.Rows[0]["fundcanbuy"].ToString());
                string fee_rate_list = dataTable.Rows[0]["fee_rate_list"].ToString();
                // priceDiff is the row's g_buyjsj minus its price. For example, 101.5 and 100 give
                // 1.5.
                decimal priceDiff = decimal.Parse(dataTable.Rows[0]["g_buyjsj"].ToString()) - decimal.Parse(dataTable.Rows[0]["price"].ToString());
                // A ratio of 0.35 becomes "35.00" on userViewModel.GuaranteeRatio.
                decimal guaranteeraio = decimal.Parse(dataTable.Rows[0]["g_fundcanbuyafterrzl"].ToString()) * 100;
                userViewModel.GuaranteeRatio = guaranteeraio.ToString("F2");

                // The amount is recomputed only when priceDiff, fundcanbuy or the fee list differs
                // from the stored copies. Repeated identical replies then cause no further
                // QuickAmount calls.
                if (priceDiff != this.priceDiff || balance != fundcanbuy || fees != fee_rate_list)
                {
                    this.priceDiff = priceDiff;
                    // balance is the smaller of the server's buyable funds and the cost of the
                    // current Amount, where the cost counts price/multiplier, the deposit share and
                    // the fee.
                    balance = fundcanbuy < Amount * (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees) ? fundcanbuy : Amount * (Price / tradeStock.multiplier + tradeStock.cashDeposit * Price / tradeStock.multiplier + tradeStock.dealFees);

                    fees = fee_rate_list;
                    QuickAmount("ALL");
                }
            }
            catch (Exception ex)
            {
            }
        }


        #endregion


        #region
        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="obj"></param>
        private void CancelFinance(object obj)
        {
            // A null argument only clears the selected order and sends nothing.
            if (obj == null)
            {
                userViewModel.SelectedOrderStock = null;
                return;
            }
            Stock _stock = obj as Stock;
            if (_stock == null)
                return;
            // The same order number is sent as both entrust_no and order_num.
            string strEntrustNo = _stock.InitOrderNumber;

            try
            {
                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackCancel;
                service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易委托客户端撤单);
                service.AddField("mobile_phone", userViewModel.UserCode);
                service.AddField("entrust_no", strEntrustNo);
                service.AddField("order_num", strEntrustNo);
                service.AddField("jrzx_market_id", _stock.MarketId);
                service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                service.AddField("money_type", "0");
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrustwithdraw"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// 全撤仓单挂单
        /// </summary>
        private void CancelFinance()
        {
            if (LstData == null)
            {
                return;
            }
            // Each open order adds its number and a ';', so two orders "A" and "B" give "A;B;".
            // The request sends "*" as the order number together with this queue.
            string allcode = "";
            for (int i = 0; i < LstData.Count; i++)
            {
                allcode +=  LstData[i].InitOrderNumber + ";";
            }

            // Every entry appends at least ';', so this is empty only when LstData has no orders.
            if (allcode.Length == 0)
            {
                return;
            }
            try
            {
                T2Services service;

                service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackCancel;
                service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易委托客户端撤单);
                service.AddField("mobile_phone", userViewModel.UserCode);
                service.AddField("entrust_no", "*");
                service.AddField("order_num", "*");
                service.AddField("jrzx_market_id", marketId);
                service.AddField("queue", allcode);
                service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                service.AddField("money_type", "0");
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrustwithdraw"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
            }
            catch (Exception ex)
            {
            }

        }

        private void CancelFinanceMatch(string no)
        {
            try
            {
                // An empty or null number sends nothing.
                if (no == null || no.Length == 0)
                {
                    return;
                }


                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackCancel;
                service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易委托客户端撤单);
                service.AddField("mobile_phone", userViewModel.UserCode);
                service.AddField("entrust_no", no);
                // Unlike the other cancel requests, order_num is empty and no money_type is sent.
                service.AddField("order_num", "");
                service.AddField("jrzx_market_id", marketId);
                service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrustwithdraw"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
            }
            catch (Exception ex)
            {
            }
        }

        private void CallbackCancel(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (!esbmsg.IsSuccess)
            {
                return;
            }
            try
            {
                // After a successful cancel the message box opens first. CancelOrder runs after
                // ShowMessage returns.
                MessageResult result = MsgBox.ShowMessage(ShowMessageGlobal["MsgCancelFinanceSuccess"]);


                CancelOrder();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion


        /// <summary>
        /// 提交委托-融资
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitFinance(object obj)
        {

            // Checks run in a fixed order: quote, account, price, amount, price band, price grid,
            // bid. Each failing check returns, and the earlier ones move focus to the field at
            // fault.
            if (tradeStock == null)
            {
                return;
            }
            if (userViewModel.SelectAccount == null)
            {
                SetAccountFocus();
                return;
            }
            if (price == 0)
            {
                SetPriceFocus();
                return;
            }
            if (Amount == 0)
            {
                SetAmountFocus();
                return;
            }

            // Rejects prices more than priceUp above bid1. With bid1 100 and priceUp 5, a price of
            // 105.01 is refused.
            if (decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen)) - decimal.Parse(tradeStock.bid1) > decimal.Parse(tradeStock.priceUp))
            {
                SetPriceFocus();
                return;
            }

            // Rejects prices more than priceDown below ask1.
            if (decimal.Parse(tradeStock.ask1) - decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen)) > decimal.Parse(tradeStock.priceDown))
            {
                SetPriceFocus();
                return;
            }

            // In market "1" with a stepPrice, the distance from stepPrice must be a whole multiple
            // of priceStep*stepAmount. With stepPrice 100.00, step 0.5 and stepAmount 2 the grid
            // is 1.00. 103.00 passes, but 103.50 returns silently.
            if (MarketId == "1" && decimal.Parse(tradeStock.stepPrice) != 0 && Math.Abs(decimal.Parse(Price.ToString("F" + ProdDecimalLen)) - decimal.Parse(tradeStock.stepPrice)) % decimal.Parse((priceStep * stepAmount).ToString("F" + ProdDecimalLen)) != 0)
            {
                return;
            }


            // Market "1" orders are not sent while the bid is 0.
            if (decimal.Parse(tradeStock.bid1) == 0 && MarketId == "1")
            {
                return;
            }

            if (tradeStock != null)
            {

                // Each submit creates a new 10-second one-shot timer wired to CallbackTimer and
                // assigns it to matchTimer.
                matchTimer = new System.Timers.Timer(10000);
                ((System.Timers.Timer)matchTimer).Elapsed += CallbackTimer;
                ((System.Timers.Timer)matchTimer).AutoReset = false;
                ((System.Timers.Timer)matchTimer).Enabled = true;
                // Price is converted to integer units before sending: rounded price * 100 *
                // multiplier, for example 12.34 with multiplier 1 becomes 1234. The Price the user
                // sees stays as entered.
                decimal entrustPrice = decimal.Parse((decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen)) * 100 * tradeStock.multiplier).ToString("F0"));
                try
                {

                    T2Services service = new T2Services();
                    service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                    service.Callback = CallbackFinance;
                    service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                    if (MarketId == "1")
                    {
                        service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品先货交易委托客户端委托_收盘价模式);
                        // bid1 is compared with entrustPrice, which is already scaled by 100 and
                        // the multiplier. GetMode receives "1" when bid1 is greater, else "2".
                        service.AddField("order_mode", GetMode(decimal.Parse(tradeStock.bid1) > entrustPrice ? "1" : "2"));
                        // The deposit is divided by 100 for the JSON text: a cashDeposit of 10 is
                        // sent as 0.1.
                        service.AddField("extra_info", "{\"tick\":100,\"cashdeposit\":" + (tradeStock.cashDeposit / 100).ToString() + "}");
                        service.AddField("crtane", tradeStock.param3);
                        service.AddField("closemeth", tradeStock.param4);
                        service.AddField("ereRatio", "0");
                        service.AddField("overnightType", "0");
                    }
                    else
                    {
                        service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易委托客户端委托_先货电子合同_);
                        service.AddField("ConfirmTime", "0");
                        // The holding-days field is the dic key equal to the Counter term's day
                        // text. With no match, FirstOrDefault returns a default pair whose Key is
                        // null.
                        service.AddField("g_holdingdays", dic.FirstOrDefault(o => o.Key == LstDays[Counter -1].Split('%')[0]).Key);
                        service.AddField("g_bail_rate", entrustPrice.ToString("F" + ProdDecimalLen));
                        service.AddField("g_buyorsell", "1");
                        service.AddField("g_CancelFlag", "");
                    }

                    service.AddField("mobile_phone", userViewModel.UserCode);
                    service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                    service.AddField("commodity_code", this.ProdCode);
                    service.AddField("g_jrzxm", this.prodCode);
                    service.AddField("g_price", entrustPrice.ToString("F" + ProdDecimalLen));
                    // The amount is sent divided by the multiplier and formatted with
                    // numDecimalLen, unlike SubmitTrade, which sends it raw.
                    service.AddField("g_amount", (amount / tradeStock.multiplier).ToString("F" + tradeStock.numDecimalLen));
                    service.AddField("g_bsflag", "1");
                    service.AddField("g_rzbz", "2");
                    service.AddField("g_afterrzbl", tradeStock.delayRate);
                    service.AddField("g_buyjsj", (decimal.Parse(tradeStock.last) + priceDiff).ToString("F" + tradeStock.prodDecimalLen));
                    service.AddField("entrust_way", "0");
                    service.AddField("verify_code", "");
                    service.AddField("client_type", "0");
                    service.AddField("wt_ip", AppContext.Context.accIp);//IP 
                    service.AddField("money_term_num", tradeStock.deliveryDay);
                    service.AddField("money_type", "0");
                    service.AddField("order_num", "");//流水号
                    service.AddField("i_source", "");//板块
                    service.AddField("imei_mac", "");
                    service.AddField("validDays", "0");
                    service.AddField("isMel", "0");
                    service.AddField("outsideCycleParentId", "");
                    service.AddField("outsideCycleChildId", "");
                    service.AddField("secfundcode", "");
                    service.AddField("batchCycle", "0");
                    service.AddField("propertyCash", "0");
                    service.AssemblingMessage();
                    service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrust"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
                    // The button is disabled only after RequestData returns without throwing.
                    // CallbackFinance enables it again.
                    BtnEnable = false;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // The finally block moves focus to the amount even when building or sending
                    // the request fails.
                    SetAmountFocus();
                }
            }
            return;
        }



        /// <summary>
        /// 提交委托-撮合
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitMatch(object obj)
        {

            if (tradeStock == null)

            {
                return;
            }
            if (userViewModel.SelectAccount == null)
            {
                SetAccountFocus();
                return;
            }
            if (price == 0)
            {
                SetPriceFocus();
                return;
            }
            if (Amount == 0)
            {
                SetAmountFocus();
                return;
            }

            // Unlike SubmitFinance, there is no price band or price grid check here, only the
            // zero-bid guard for market "1".
            if (decimal.Parse(tradeStock.bid1) == 0 && MarketId == "1")
            {
                return;
            }

            if (tradeStock != null)
            {

                // Pending state is cleared through CancelOrder before the new order is built.
                CancelOrder();
                matchTimer = new System.Timers.Timer(10000);
                ((System.Timers.Timer)matchTimer).Elapsed += CallbackTimer;
                ((System.Timers.Timer)matchTimer).AutoReset = false;
                ((System.Timers.Timer)matchTimer).Enabled = true;

                try
                {

                    T2Services service = new T2Services();
                    service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                    service.Callback = CallbackMatch;
                    service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                    service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品先货交易委托客户端委托_收盘价模式);
                    service.AddField("order_mode", "0");
                    service.AddField("mobile_phone", userViewModel.UserCode);
                    service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                    service.AddField("commodity_code", this.ProdCode);
                    service.AddField("g_jrzxm", this.prodCode);
                    // The price is sent as the rounded decimal price, not scaled to integer units
                    // as in SubmitTrade and SubmitFinance.
                    service.AddField("g_price", price.ToString("F" + ProdDecimalLen));
                    service.AddField("g_amount", amount.ToString());
                    service.AddField("g_bsflag", "1");
                    service.AddField("g_rzbz", "0");
                    service.AddField("g_afterrzbl", "0");
                    service.AddField("g_buyjsj", (decimal.Parse(tradeStock.last) + priceDiff).ToString("F" + ProdDecimalLen));
                    service.AddField("entrust_way", "0");
                    service.AddField("crtane", tradeStock.param3);
                    service.AddField("closemeth", tradeStock.param4);
                    service.AddField("ereRatio", tradeStock.param8);
                    service.AddField("overnightType", "0");
                    service.AddField("money_term_num", "0");

                    service.AddField("verify_code", "");
                    service.AddField("client_type", "0");
                    service.AddField("order_num", "");
                    service.AssemblingMessage();
                    service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrust"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
                    // Replies go to CallbackMatch, which leaves BtnEnable as it is.
                    BtnEnable = false;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    SetAmountFocus();
                }
            }
            return;
        }


        private void CallbackMatch(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (!esbmsg.IsSuccess)
            {
                return;
            }
            try
            {
                // On success the first row's error_info text is shown. An empty table throws, and
                // the catch skips the message.
                MessageResult result= MsgBox.ShowMessage(dataTable.Rows[0]["error_info"].ToString());
            }
            catch (Exception ex)
            {
            }
        }


        #region 委托查询
        private ObservableCollection<FinanceModel> DealDt(DataTable dt)
        {
            ObservableCollection<FinanceModel> lst = null;

            // A null table gives null, not an empty collection. Any other table gives a list,
            // possibly empty.
            if (dt == null)
            {
                return lst;
            }
           
            lst = new ObservableCollection<FinanceModel>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The first pass keeps only rows for the current product and market whose
                // entrust_way is "0".
                if (dt.Rows[i]["g_jrzxm"].ToString() != this.prodCode || dt.Rows[i]["jrzx_market_id"].ToString() != this.MarketId || dt.Rows[i]["entrust_way"].ToString() != "0")
                {
                    continue;
                }


                // In market "1" a row is also dropped when its code+market pair is among the
                // labels. Because rows already match the current product, no rows are kept when
                // the current product is a label.
                if (MarketId == "1" && userViewModel.ListLabel.Select(o => o.ProdCode + o.marketId).Contains(dt.Rows[i]["g_jrzxm"].ToString() + dt.Rows[i]["jrzx_market_id"].ToString()))
                {
                    continue;
                }
                if (lst == null)
                {
                    lst = new ObservableCollection<FinanceModel>();
                }

                FinanceModel model = new FinanceModel();
                model.ProdCode = dt.Rows[i]["g_jrzxm"].ToString();
                model.BuyOrSell = dt.Rows[i]["g_bsflag"].ToString();
                // The remaining amount is entrusted minus cancelled minus finished. 10, 2 and 3
                // give 5; rows with 0 left are skipped.
                model.RestAmount = ((decimal)(decimal.Parse(dt.Rows[i]["g_entrustamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_canceledamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_finishedamount"].ToString()))).ToString();
                if (decimal.Parse(model.RestAmount) == 0)
                {
                    continue;
                }

                model.InitOrderNumber = dt.Rows[i]["g_gssn"].ToString();
                model.ConfirmTime = dt.Rows[i]["enrollDate"].ToString();
                model.EntrustPrice = dt.Rows[i]["g_price"].ToString();
                model.EntrustNumber = dt.Rows[i]["g_amount"].ToString();
                model.GuaranteeRatio = dt.Rows[i]["g_afterrzbl"].ToString();
                // A negative buy_rate is kept as text, a non-negative one is divided by 100: "5"
                // becomes "0.05".
                model.Rate = decimal.Parse(dt.Rows[i]["buy_rate"].ToString()) < 0 ? dt.Rows[i]["buy_rate"].ToString() : (decimal.Parse(dt.Rows[i]["buy_rate"].ToString()) / 100).ToString();
                model.FeeList = dt.Rows[i]["fee_rate_list"].ToString();
                model.RestAmount = ((decimal)(decimal.Parse(dt.Rows[i]["g_entrustamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_canceledamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_finishedamount"].ToString()))).ToString();
                model.OrderStatus = ((int)decimal.Parse(dt.Rows[i]["g_wtzt"].ToString())).ToString();
                // Statuses 2 and 5 share one fixed text. Other statuses are mapped through
                // VMTools.GetKeyStr with MyEntrustStatus.
                model.ShowStatus = decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) == 2 ? "等待超时" : decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) == 5 ? "等待超时" : (decimal.Parse(model.RestAmount) == 0 ? "已完成" : VMTools.GetKeyStr(Privirio.Trade.T2.Enums.MyEntrustStatus.已报, dt.Rows[i]["g_wtzt"].ToString()));
                // Only this first pass fills AvgPrice from g_fundjsj. Rows from the later passes
                // leave it unset.
                model.AvgPrice = decimal.Parse(dt.Rows[i]["g_fundjsj"].ToString()).ToString("F" + ProdDecimalLen);
                // FundBalance is entrust price times remaining amount, for example 12.50 × 4 =
                // 50.00 at length "2".
                model.FundBalance = (decimal.Parse(model.EntrustPrice) * decimal.Parse(model.RestAmount)).ToString("F" + ProdDecimalLen);

                // The ratio is shown as a whole percent: "0.3" becomes "30".
                model.GuaranteeRatio = (decimal.Parse(model.GuaranteeRatio) * 100).ToString("F0");
                model.ProdName = dt.Rows[i]["g_jrzxm_name"].ToString();
                // An order can be cancelled when something remains and its status is neither 1 nor
                // 4.
                model.NeedCancel = (decimal.Parse(model.RestAmount) != 0 && decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) != 1 && decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) != 4);

                model.MarketId = dt.Rows[i]["jrzx_market_id"].ToString();
                // g_bsflag is matched against the BuyOrSell enum values. Any other flag gets an
                // empty label.
                if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.Buy)
                {
                    model.ShowSelective = "买入";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.Sell)
                {
                    model.ShowSelective = "卖出";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.PurBack)
                {
                    model.ShowSelective = "回购";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.CancelPurBack)
                {
                    model.ShowSelective = "撤销回购";
                }
                else
                {
                    model.ShowSelective = "";
                }
                lst.Add(model);
            }



            // Only market "1" adds the second and third passes, so its list is grouped by
            // entrust_way "0", then "1", then the rest.
            if (marketId != "1")
            {
                return lst;
            }
            // The second pass repeats the row mapping for entrust_way "1".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["g_jrzxm"].ToString() != this.prodCode || dt.Rows[i]["jrzx_market_id"].ToString() != this.MarketId || dt.Rows[i]["entrust_way"].ToString() != "1")
                {
                    continue;
                }



                if (MarketId == "1" && userViewModel.ListLabel.Select(o => o.ProdCode + o.marketId).Contains(dt.Rows[i]["g_jrzxm"].ToString() + dt.Rows[i]["jrzx_market_id"].ToString()))
                {
                    continue;
                }
                if (lst == null)
                {
                    lst = new ObservableCollection<FinanceModel>();
                }

                FinanceModel model = new FinanceModel();
                model.ProdCode = dt.Rows[i]["g_jrzxm"].ToString();
                model.BuyOrSell = dt.Rows[i]["g_bsflag"].ToString();
                model.RestAmount = ((decimal)(decimal.Parse(dt.Rows[i]["g_entrustamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_canceledamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_finishedamount"].ToString()))).ToString();
                if (decimal.Parse(model.RestAmount) == 0) { continue; }

                model.InitOrderNumber = dt.Rows[i]["g_gssn"].ToString();
                model.ConfirmTime = dt.Rows[i]["enrollDate"].ToString();
                model.EntrustPrice = dt.Rows[i]["g_price"].ToString();
                model.EntrustNumber = dt.Rows[i]["g_amount"].ToString();
                model.GuaranteeRatio = dt.Rows[i]["g_afterrzbl"].ToString();
                model.Rate = decimal.Parse(dt.Rows[i]["buy_rate"].ToString()) < 0 ? dt.Rows[i]["buy_rate"].ToString() : (decimal.Parse(dt.Rows[i]["buy_rate"].ToString()) / 100).ToString();
                model.FeeList = dt.Rows[i]["fee_rate_list"].ToString();
                model.RestAmount = ((decimal)(decimal.Parse(dt.Rows[i]["g_entrustamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_canceledamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_finishedamount"].ToString()))).ToString();
                model.OrderStatus = ((int)decimal.Parse(dt.Rows[i]["g_wtzt"].ToString())).ToString();
                model.ShowStatus = decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) == 2 ? "等待超时" : decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) == 5 ? "等待超时" : (decimal.Parse(model.RestAmount) == 0 ? "已完成" : VMTools.GetKeyStr(Privirio.Trade.T2.Enums.MyEntrustStatus.已报, dt.Rows[i]["g_wtzt"].ToString()));
                model.FundBalance = (decimal.Parse(model.EntrustPrice) * decimal.Parse(model.RestAmount)).ToString("F" + ProdDecimalLen);

                model.GuaranteeRatio = (decimal.Parse(model.GuaranteeRatio) * 100).ToString("F0");
                model.ProdName = dt.Rows[i]["g_jrzxm_name"].ToString();
                model.NeedCancel = decimal.Parse(model.RestAmount) != 0 && decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) != 1 && decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) != 4;

                model.MarketId = dt.Rows[i]["jrzx_market_id"].ToString();
                if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.Buy)
                {
                    model.ShowSelective = "买入";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.Sell)
                {
                    model.ShowSelective = "卖出";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.PurBack)
                {
                    model.ShowSelective = "回购";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.CancelPurBack)
                {
                    model.ShowSelective = "撤销回购";
                }
                else
                {
                    model.ShowSelective = "";
                }
                lst.Add(model);
            }

            // The third pass takes the rows with any other entrust_way.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["g_jrzxm"].ToString() != this.prodCode || dt.Rows[i]["jrzx_market_id"].ToString() != this.MarketId || dt.Rows[i]["entrust_way"].ToString() == "0" || dt.Rows[i]["entrust_way"].ToString() == "1")
                {
                    continue;
                }

                if (MarketId == "1" && userViewModel.ListLabel.Select(o => o.ProdCode + o.marketId).Contains(dt.Rows[i]["g_jrzxm"].ToString() + dt.Rows[i]["jrzx_market_id"].ToString()))
                {
                    continue;
                }
                if (lst == null)
                {
                    lst = new ObservableCollection<FinanceModel>();
                }

                FinanceModel model = new FinanceModel();
                model.ProdCode = dt.Rows[i]["g_jrzxm"].ToString();
                model.BuyOrSell = dt.Rows[i]["g_bsflag"].ToString();
                model.RestAmount = ((decimal)(decimal.Parse(dt.Rows[i]["g_entrustamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_canceledamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_finishedamount"].ToString()))).ToString();
                if (decimal.Parse(model.RestAmount) == 0) { continue; }

                model.InitOrderNumber = dt.Rows[i]["g_gssn"].ToString();
                model.ConfirmTime = dt.Rows[i]["enrollDate"].ToString();
                model.EntrustPrice = dt.Rows[i]["g_price"].ToString();
                model.EntrustNumber = dt.Rows[i]["g_amount"].ToString();
                model.GuaranteeRatio = dt.Rows[i]["g_afterrzbl"].ToString();
                model.Rate = decimal.Parse(dt.Rows[i]["buy_rate"].ToString()) < 0 ? dt.Rows[i]["buy_rate"].ToString() : (decimal.Parse(dt.Rows[i]["buy_rate"].ToString()) / 100).ToString();
                model.FeeList = dt.Rows[i]["fee_rate_list"].ToString();
                model.RestAmount = ((decimal)(decimal.Parse(dt.Rows[i]["g_entrustamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_canceledamount"].ToString()) - decimal.Parse(dt.Rows[i]["g_finishedamount"].ToString()))).ToString();
                model.OrderStatus = ((int)decimal.Parse(dt.Rows[i]["g_wtzt"].ToString())).ToString();
                model.ShowStatus = decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) == 2 ? "等待超时" : decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) == 5 ? "等待超时" : (decimal.Parse(model.RestAmount) == 0 ? "已完成" : VMTools.GetKeyStr(Privirio.Trade.T2.Enums.MyEntrustStatus.已报, dt.Rows[i]["g_wtzt"].ToString()));
                model.FundBalance = (decimal.Parse(model.EntrustPrice) * decimal.Parse(model.RestAmount)).ToString("F" + ProdDecimalLen);

                model.GuaranteeRatio = (decimal.Parse(model.GuaranteeRatio) * 100).ToString("F0");
                model.ProdName = dt.Rows[i]["g_jrzxm_name"].ToString();
                model.NeedCancel = decimal.Parse(model.RestAmount) != 0 && decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) != 1 && decimal.Parse(dt.Rows[i]["g_wtzt"].ToString()) != 4;

                model.MarketId = dt.Rows[i]["jrzx_market_id"].ToString();
                if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.Buy)
                {
                    model.ShowSelective = "买入";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.Sell)
                {
                    model.ShowSelective = "卖出";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.PurBack)
                {
                    model.ShowSelective = "回购";
                }
                else if (decimal.Parse(model.BuyOrSell) == (int)BuyOrSell.CancelPurBack)
                {
                    model.ShowSelective = "撤销回购";
                }
                else
                {
                    model.ShowSelective = "";
                }
                lst.Add(model);
            }
            // Within each pass, rows keep the table's order.
            return lst;
          
        }
        #endregion

        #region 下单
        /// <summary>
        /// 提交单子
        /// </summary>
        private void SetFocus()
        {
        }

        /// <summary>
        /// 提交委托
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitTrade(object obj)
        {
            // The same guards as SubmitFinance up to the price grid check. There is no price band
            // or zero-bid check.
            if (tradeStock == null)
            {
                return;
            }
            if (userViewModel.SelectAccount == null)
            {
                SetAccountFocus();
                return;
            }
            if (price == 0)
            {
                SetPriceFocus();
                return;
            }
            if (Amount == 0)
            {
                SetAmountFocus();
                return;
            }

            // The same price grid rule as in SubmitFinance: the distance from stepPrice must be a
            // multiple of priceStep*stepAmount.
            if (MarketId == "1" && decimal.Parse(tradeStock.stepPrice) != 0 && Math.Abs(decimal.Parse(Price.ToString("F" + ProdDecimalLen)) - decimal.Parse(tradeStock.stepPrice)) % decimal.Parse((priceStep * stepAmount).ToString("F" + ProdDecimalLen)) != 0)
            {
                return;
            }


            if (tradeStock != null)
            {
                matchTimer = new System.Timers.Timer(10000);
                ((System.Timers.Timer)matchTimer).Elapsed += CallbackTimer;
                ((System.Timers.Timer)matchTimer).AutoReset = false;
                ((System.Timers.Timer)matchTimer).Enabled = true;
                // The same integer-unit conversion as the financed order; Price stays as entered.
                decimal entrustPrice = decimal.Parse((decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen)) * 100 * tradeStock.multiplier).ToString("F0"));
                try
                {
                    T2Services service = new T2Services();

                    service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                    service.Callback = CallbackFinance;
                    service.CommuType = Privirio.Trade.T2.Enums.CommuType.H5OnLine;
                    if (MarketId == "1")
                    {
                        service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品先货交易委托客户端委托_收盘价模式);
                        service.AddField("order_mode", GetMode(decimal.Parse(tradeStock.bid1) > entrustPrice ? "1" : "2"));
                        service.AddField("extra_info", "{\"tick\":100,\"cashdeposit\":" + (tradeStock.cashDeposit / 100).ToString() + "}");
                        service.AddField("crtane", tradeStock.param3);
                        service.AddField("closemeth", tradeStock.param4);
                        service.AddField("ereRatio", "0");
                        service.AddField("overnightType", "0");
                    }
                    else
                    {
                        // Outside market "1" only the function id differs. None of the contract
                        // fields that SubmitFinance adds are sent.
                        service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品先货交易委托客户端委托_先货电子合同_);
                    }

                    service.AddField("mobile_phone", userViewModel.UserCode);
                    service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                    service.AddField("commodity_code", this.ProdCode);
                    service.AddField("g_jrzxm", this.prodCode);
                    service.AddField("g_price", entrustPrice.ToString("F" + ProdDecimalLen));
                    // The amount goes out unscaled, while SubmitFinance divides it by the
                    // multiplier.
                    service.AddField("g_amount", amount.ToString());
                    service.AddField("g_bsflag", "1");
                    // g_rzbz is "0" here, where the financed order sends "2". money_term_num is
                    // always "0".
                    service.AddField("g_rzbz", "0");
                    service.AddField("g_afterrzbl", tradeStock.delayRate);
                    service.AddField("g_buyjsj", (decimal.Parse(tradeStock.last) + priceDiff).ToString("F" + ProdDecimalLen));
                    service.AddField("entrust_way", "0");
                    service.AddField("verify_code", "");
                    service.AddField("client_type", "0");
                    service.AddField("wt_ip", AppContext.Context.accIp);//IP 
                    service.AddField("money_term_num", "0");
                    service.AddField("money_type", "0");
                    service.AddField("order_num", "");//流水号
                    service.AddField("i_source", "");//板块
                    service.AddField("imei_mac", "");
                    service.AddField("validDays", "0");
                    service.AddField("isMel", "0");
                    service.AddField("outsideCycleParentId", "");
                    service.AddField("outsideCycleChildId", "");
                    service.AddField("secfundcode", "");
                    service.AddField("batchCycle", "0");
                    service.AddField("propertyCash", "0");
                    service.AssemblingMessage();
                    service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrust"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
                    BtnEnable = false;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    SetAmountFocus();
                }
            }
        }

        /// <summary>
        /// 下单回调函数
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackFinance(IT2ESBMessage esbmsg, DataTable dataTable)
        {

            // CancelOrder runs and the submit button is enabled again before the success check, so
            // both happen for failed replies too.
            CancelOrder();
            BtnEnable = true;

            if (!esbmsg.IsSuccess)
            {
                return;
            }
            try
            {
                MessageResult result= MsgBox.ShowMessage(dataTable.Rows[0]["error_info"].ToString());
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region 属性变化监听


        /// <summary>
        /// 单笔最大值变化时
        /// </summary>
        /// <param name="balance"></param>
        private decimal OnBalanceChange(decimal balance)
        {
            decimal result;

            // With F = maxAmount*maxPrice and T = F*guaranteeRate/100*erMultiplier: for maxAmount
            // 10, maxPrice 400, rate 20 and multiplier 1, F = 4000 and T = 800. A balance of 1000
            // is at least 800 but below F-T = 3200, so it returns 0. A balance of 3500 returns
            // 2700.
            if (balance >= decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(tradeStock.erMultiplier))
            {
                if (balance < decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) - decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(tradeStock.erMultiplier))
                {
                    return 0;
                }
                else
                {
                    return balance - decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(tradeStock.erMultiplier);
                }
            }
            else
            {
                // For a balance under T, the result is F-T, or erelockamount if that is larger.
                // With the numbers above and erelockamount 1000, the result is 3200.
                if (decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) - decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(tradeStock.erMultiplier) < decimal.Parse(AppContext.Context.erelockamount.ToString()))
                {
                    result = decimal.Parse(AppContext.Context.erelockamount.ToString());
                }
                else
                {
                    return decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) - decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(tradeStock.erMultiplier);
                }
            }
            return result;
        }

        /// <summary>
        /// 交易市场ID变化
        /// </summary>
        private void OnMarketIdChange(string value)
        {
            
            // Reads MarketId, which the setter has already set to the new value.
            if (MarketId == "1")
            {
                // Writing DownPrice sets price to 1. Switching to market "1" therefore resets the
                // price, and StepAmount only re-sends its notice.
                DownPrice = 1;
                StepAmount = stepAmount;
               
            }
            else
            {
                // Other markets use a fixed price step of 1.
                PriceStep = 1;
               
            }

            int v;
            // The warning texts are refreshed only when prodCode is all digits. data needs at
            // least one row, or the index throws.
            if (int.TryParse(prodCode, out v))
            {
                tiQian.Visibility = MarketId == "1" ? (data != null && decimal.Parse(data.Rows[0]["EreAmount"].ToString()) > 0 ? Visibility.Visible : Visibility.Collapsed) : Visibility.Collapsed;
                EreAlert.Visibility = MarketId == "1" ? (data != null && decimal.Parse(data.Rows[0]["EreAmount"].ToString()) > 0 ? Visibility.Visible : Visibility.Collapsed) : Visibility.Collapsed;
                // In market "1" the alert shows data's EreAmount, or "0" if it is blank. In other
                // markets it holds the text of Visibility.Collapsed.
                EreAlert.Text = MarketId == "1" ? "您站已点部分" + (data == null || string.IsNullOrWhiteSpace(data.Rows[0]["EreAmount"].ToString()) ? "0" : data.Rows[0]["EreAmount"].ToString()) + "克额度，点击可释放。" : Visibility.Collapsed.ToString();
                // The percent comes from data's Crtane as an integer. If it is blank it comes from
                // userViewModel.erRatio, where "0" shows as "100".
                tiQian.Text = string.Format("提 前\r\n交 割\r\n{0}%", data == null || string.IsNullOrWhiteSpace(data.Rows[0]["Crtane"].ToString()) ? (userViewModel.erRatio == "0" ? "100" : userViewModel.erRatio) : ((int)decimal.Parse(data.Rows[0]["Crtane"].ToString())).ToString());

            }
        }

        private void OnCodeChange(string value)
        {
            userViewModel.ItemCode = value;
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="code"></param>
        private void GetGoodInfo(string code)
        {
            try
            {
                string info = "";
                // Each label adds its code, its market id and a ';' to the queue, walking the
                // label list from last to first.
                for (int i = userViewModel.ListLabel.Count - 1; i >= 0; i--)
                {
                    info += userViewModel.ListLabel[i].ProdCode + userViewModel.ListLabel[i].marketId + ";";
                }
                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackGoodInfo;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易标签品种轮询查询服务);
                service.AddField("mobile_phone", userViewModel.UserCode);
                service.AddField("queue_list", info);
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commodityspotsocket"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
            }
            catch (Exception ex)
            {
            }
        }

        private void CallbackGoodInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            try
            {
                List<Stock> stocks = new List<Stock>();
                List<decimal> code = new List<decimal>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Rows for products not among the current labels are skipped.
                    int index = userViewModel.ListLabel.FindIndex(o => o.ProdCode == dataTable.Rows[i]["g_jrzxm"].ToString() && o.marketId == dataTable.Rows[i]["jrzx_market_id"].ToString());
                    if (index == -1)
                    {
                        continue;
                    }
                    Stock stock = new Stock();

                    userViewModel.ListLabel[index].UpdataFromDataRow(stock, dataTable.Rows[i]);
                    stocks.Add(stock);
                    code.Add(decimal.Parse(stock.marketId));
                    if (stock.followFlag == "1")
                    {

                        // Any matching row with followFlag "1" turns following on. This method
                        // never turns it off.
                        IsFollow = true;

                    }
                }

                if (stocks.Count > 0)
                {
                    // The labels are replaced only when at least one row matched. The new list
                    // follows the reply's row order, not the old label order.
                    userViewModel.ListLabel = new ObservableCollectionEx<Stock>(stocks);
                }

                // counter indexes the list as it stands after the replacement. An index failure
                // here ends up in the catch.
                dic[userViewModel.ListLabel[counter-1].marketId] = HuiYuanHelper.HuiYuanType;

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 根据Stock更新UI数据
        /// </summary>
        /// <param name="curStock"></param>
        /// <param name="IsNeedChangeProdCode">是否需要更新ProdCode</param>
        private void UpdataStock(Stock curStock, bool IsNeedChangeProdCode = true)
        {
        }


        /// <summary>
        /// 更新UI界面
        /// </summary>
        /// <param name="tradeStock"></param>
        /// <param name="isNeedChangeProdCode">是否需要更改品种代码</param>

        private void UpdateUI(Stock tradeStock, bool isNeedChangeProdCode)
        {
            try
            {
                // The body runs only while events are enabled and the page is open. The finally
                // block below runs regardless.
                if (EventAggregator != null && !userViewModel.IsPageClosing && isEnableEvents)
                {
                    if (isNeedChangeProdCode)
                    {
                        ProdCode = tradeStock.prodCode;
                    }
                    // MarketId goes through its setter, which runs OnMarketIdChange, either on a
                    // code change or when no market was set yet.
                    if (isNeedChangeProdCode || this.MarketId == null)
                    {
                        MarketId = tradeStock.marketId;
                    }
                    {

                        decimal bid1 = decimal.Parse(tradeStock.bid1);
                        decimal ask1 = decimal.Parse(tradeStock.ask1);

                        // With a crossed book, bid above a positive ask, both bounds take the bid.
                        // With a normal book and a positive bid, both take the ask. Otherwise bid
                        // and ask are used as they are. Since DownPrice is written second, price
                        // ends at its value.
                        if (bid1 > ask1 && ask1 > 0)
                        {
                            UpPrice = decimal.Parse(tradeStock.bid1);
                            DownPrice = decimal.Parse(tradeStock.bid1);
                        }
                        else if (bid1 < ask1 && bid1 > 0)
                        {
                            UpPrice = decimal.Parse(tradeStock.ask1);
                            DownPrice = decimal.Parse(tradeStock.ask1);
                        }
                        else
                        {
                            UpPrice = decimal.Parse(tradeStock.bid1);
                            DownPrice = decimal.Parse(tradeStock.ask1);
                        }

                        // This reads the UpPrice getter, which adds the step and caps at maxPrice.
                        // maxPrice is set only further down, so while it is still 0, any positive
                        // price reads as 0 and the fallback runs.
                        if (UpPrice == 0 || double.IsNaN((double)UpPrice))
                        {

                            // this.tradeStock is the field. The unqualified tradeStock in this
                            // method is the parameter.
                            if (this.tradeStock == null || this.tradeStock.LstDataSeris == null)
                            {

                                UpPrice = decimal.Parse(tradeStock.last);
                                DownPrice = decimal.Parse(tradeStock.last);

                            }
                            else
                            {

                                // The series list is scanned from the end, so the last series
                                // named "PRICE" supplies the price.
                                for (int i = this.tradeStock.LstDataSeris.Count - 1; i >= 0; i--)
                                {
                                    if ("PRICE" == this.tradeStock.LstDataSeris[i].Name)
                                    {
                                        UpPrice = this.tradeStock.LstDataSeris[i].Price;
                                        DownPrice = UpPrice;
                                        break;
                                    }
                                }
                            }
                        }

                        // maxPrice is the quote's erelimit rounded to prodDecimalLen. UpPrice,
                        // DownPrice and the amount formulas read it as the cap.
                        maxPrice = decimal.Parse(decimal.Parse(tradeStock.erelimit).ToString("F" + tradeStock.prodDecimalLen));

                        // maxAmount and guaranteeRate come from the cached product data. A product
                        // missing from CacheData throws, and the rest of the body is skipped.
                        maxAmount = CacheData.TradeStockDataDic[tradeStock.prodCode].erelockmultiple;
                        guaranteeRate = CacheData.TradeStockDataDic[tradeStock.prodCode].guaranteeRate;
                        // Market "2" with terms keeps the bounds chosen above.
                        if (MarketId == "2" && LstDays.Count > 0)
                        {
                        }
                        else if (decimal.Parse(tradeStock.ask1) == 0 && decimal.Parse(tradeStock.last) + decimal.Parse(tradeStock.priceDown) * 9 < decimal.Parse(((decimal)CanUseBalance * (enum_Bstype.Long.ToDouble() == decimal.Parse("1").ToDouble() ? 1 : -1) / (maxPrice / tradeStock.multiplier + maxPrice * tradeStock.cashDeposit / tradeStock.multiplier + tradeStock.dealFees)).ToString("F0")))
                        {
                            // When there is no ask and last + 9*priceDown is below the balance's
                            // unit count at maxPrice, DownPrice is moved to that price, snapped by
                            // RoundCustomDecimal. The sign of the count depends on whether
                            // enum_Bstype.Long converts to 1.
                            DownPrice = RoundCustomDecimal(decimal.Parse(tradeStock.last) + decimal.Parse(tradeStock.priceDown) * 9);
                            if (UpPrice == 0 || decimal.Parse(UpPrice.ToString("F" + tradeStock.prodDecimalLen)) >= maxPrice)
                            {
                                UpPrice = DownPrice;
                                AskQueue.RemoveError(PublicErrorCode.unbelievable_buy_price, userViewModel.UserCode, userViewModel.BranchNO);
                                AskQueue.RemoveError(PublicErrorCode.unbelievable_buy_price2, userViewModel.UserCode, userViewModel.BranchNO);
                            }
                        }
                        else
                        {
                            MaxPriceErrorInfo();
                        }

                        if (MarketId == "1")
                        {
                            priceDiff = 0;
                            // A balance below erelockamount sets an error and zeroes maxAmount and
                            // erelockamount. The threshold test that follows then reduces to
                            // CanUseBalance < 0.
                            if ((decimal)CanUseBalance < decimal.Parse(AppContext.Context.erelockamount.ToString()))
                            {
                                AskQueue.SetError(PublicErrorCode.unbelievable_buy_amount, userViewModel.UserCode, userViewModel.BranchNO, "可用余额小于 " + decimal.Parse(AppContext.Context.erelockamount.ToString()).ToString("F2"));
                                maxAmount = "0"; erelockamount = "0";
                            }
                            else
                            {
                                AskQueue.RemoveError(PublicErrorCode.unbelievable_buy_amount, userViewModel.UserCode, userViewModel.BranchNO);
                                erelockamount = AppContext.Context.erelockamount.ToString();
                            }

                            erelockmultiple = CacheData.TradeStockDataDic[tradeStock.prodCode].erelockmultiple;
                            erMultiplier = CacheData.TradeStockDataDic[tradeStock.prodCode].erMultiplier;
                            ereMax = CacheData.TradeStockDataDic[tradeStock.prodCode].ereMax;

                            // The threshold is erelockamount + F - T, with F and T as in
                            // OnBalanceChange but erMultiplier from the cache. Falling short shows
                            // the threshold, zeroes maxAmount and sets notEnough.
                            if (CanUseBalance < decimal.Parse(erelockamount) + decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) - decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(erMultiplier))
                            {
                                AskQueue.SetError(PublicErrorCode.unbelievable_buy_amount, userViewModel.UserCode, userViewModel.BranchNO, "可用余额小于" + (decimal.Parse(erelockamount) + decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) - decimal.Parse(maxAmount) * decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) * decimal.Parse(guaranteeRate) / 100 * decimal.Parse(erMultiplier)).ToString("F2"));
                                maxAmount = "0";
                                notEnough = true;
                            }
                            else
                            {
                                AskQueue.RemoveError(PublicErrorCode.unbelievable_buy_amount, userViewModel.UserCode, userViewModel.BranchNO);
                            }

                            // For the ScaleDown and JioqouBanner masks ChineseAmount is divided by
                            // the multiplier; otherwise maxAmount is shown as it is.
                            if (userViewModel.ChineseMask == ChineseMask.ScaleDown || userViewModel.ChineseMask == ChineseMask.JioqouBanner)
                            {
                                ChineseAmount = decimal.Parse(maxAmount) / tradeStock.multiplier;
                            }
                            else
                            {
                                ChineseAmount = decimal.Parse(maxAmount);
                            }
                        }
                    }



                    // This runs after the block above, so the quote step finally replaces the
                    // step used by UpPrice and DownPrice.
                    PriceStep = decimal.Parse(tradeStock.priceStep);
                    NotifyPropertyChanged("DownPrice");

                    if (tradeStock != null)
                    {
                        ProdName = tradeStock.name;
                    }
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                // The finally block runs even when the guard failed or parsing threw. Every call
                // re-queries balance and max-buy, copies prodDecimalLen and clears balance and
                // Amount.
                GetBalance();
                GetMaxBuy();
               
                ProdDecimalLen = tradeStock.prodDecimalLen;
                    balance = 0;
                Amount = 0;
                EnableFinaceBtn = true;

            }
        }


        #endregion
        #region 消息处理
        /// <summary>
        /// 消息处理
        /// </summary>
        /// <param name="value"></param>
        protected void MsgHandle(Stock value, System.EventArgs args)
        {
            // Quotes for market "4" are ignored.
            if (value == null || value.marketId == "4")
            {
                return;
            }

            // The follow flag is set from followFlag only for quotes of the label at counter.
            if ((userViewModel.ListLabel.Any() && value.prodCode == userViewModel.ListLabel[counter - 1].ProdCode && value.marketId == userViewModel.ListLabel[counter - 1].marketId))
            {

                if (value.followFlag == "1")
                {

                    IsFollow = true;
                }
                else
                {
                    IsFollow = false;
                }
            }
            if (value.marketId == MarketId)
            {

                // Any quote for the current market replaces tradeStock, even when it is for
                // another product.
                tradeStock = value;
                if (!IsFollow)
                {
                    StopTimer(false);
                    if ((userViewModel.ListLabel.Any() && value.prodCode == userViewModel.ListLabel[counter - 1].ProdCode && value.marketId == userViewModel.ListLabel[counter - 1].marketId))
                    {
                        this.tradeStock = value;
                        // UpdateUI needs isEnableEvents, so it is raised just for this call.
                        // StopTimer has just cleared it, and it is cleared again afterwards.
                        isEnableEvents = true;
                        UpdateUI(value, false);
                        isEnableEvents = false;
                        // The field is written directly, so OnMarketIdChange does not run.
                        marketId = value.marketId;
                    }
                }

            }
            // With no labels, UpdateUI is called without raising isEnableEvents. Its body then
            // applies only if events are already enabled, while its finally block always runs.
            if ((userViewModel.ListLabel == null || userViewModel.ListLabel.Count == 0))
            {
                UpdateUI(value, true);
                marketId = value.marketId;
            }
            if (tradeStock != null)
            {
                decimal v = 0;
                // Only quotes with a numeric last price reach UpdatePirce.
                if (decimal.TryParse(tradeStock.last, out v))
                {
                    UpdatePirce(value, false);
                }
                if (marketId == "1" && value.param8 != null)
                {
                    userViewModel.erRatio = value.param8;
                }
                // These are the same EreAlert and tiQian rules as in OnMarketIdChange, run for
                // every quote here.
                tiQian.Visibility = MarketId == "1" ? (data != null && decimal.Parse(data.Rows[0]["EreAmount"].ToString()) > 0 ? Visibility.Visible : Visibility.Collapsed) : Visibility.Collapsed;
                EreAlert.Visibility = MarketId == "1" ? (data != null && decimal.Parse(data.Rows[0]["EreAmount"].ToString()) > 0 ? Visibility.Visible : Visibility.Collapsed) : Visibility.Collapsed;
                EreAlert.Text = MarketId == "1" ? "您站已点部分" + (data == null || string.IsNullOrWhiteSpace(data.Rows[0]["EreAmount"].ToString()) ? "0" : data.Rows[0]["EreAmount"].ToString()) + "克额度，点击可释放。" : Visibility.Collapsed.ToString();

                int i;
                // The percent text is updated only when param8 parses as an integer.
                if (int.TryParse(value.param8, out i))
                {
                    tiQian.Text = string.Format("提 前\r\n交 割\r\n{0}%", data == null || string.IsNullOrWhiteSpace(data.Rows[0]["Crtane"].ToString()) ? (userViewModel.erRatio == "0" ? "100" : userViewModel.erRatio) : ((int)decimal.Parse(data.Rows[0]["Crtane"].ToString())).ToString());
                }
                decimal _price;
                if (decimal.TryParse(value.stepPrice, out _price))
                {
                    // followLastPrice is a one-shot request: the price is set from the last price
                    // once, then the flag is cleared.
                    if (userViewModel.followLastPrice)
                    {
                        SetPriceFocus();
                        QuickPrice("NEW");
                        userViewModel.followLastPrice = false;

                    }
                }
                if (ProdCode != null && ProdCode == value.prodCode)
                {

                    // A null pricePercent is shown as "0".
                    userViewModel.DataBalanceRisk = value.pricePercent ?? "0";
                }

             
            }
        }


        /// <summary>
        /// 跟随买盘change
        /// </summary>
        /// <param name="follow"></param>
        private void OnFollowChange(bool follow)
        {
            if (follow)
            {
                if (tradeStock != null)
                {
                    // Assigning MarketId runs OnMarketIdChange. In market "1" that sets price to 1
                    // before QuickPrice may replace it.
                    MarketId = tradeStock.marketId;

                    // The price is taken from the last quote only when the bound reads nonzero and
                    // the quote is for the shown product.
                    if (UpPrice != 0 && tradeStock.prodCode == ProdCode)
                    {
                        QuickPrice("NEW");
                    }
                }
            }
            else
            {
                // Turning following off disables the timer and clears isEnableEvents, but does not
                // cancel orders.
                StopTimer(false);
            }
        }

        /// <summary>
        /// 更新最新价
        /// </summary>
        /// <param name="func"></param>
        private void UpdatePirce(SpotData func, bool isFirst)
        {
            // Quotes are ignored while trdType is 0. StartTimer sets it to 2 and StopTimer sets it
            // to 1.
            if (trdType == 0)
            {
                return;
            }

            //后续行情补发
            if (func == null || func.marketId != marketId || func.prodCode != ProdCode)
            {
                return;
            }

            //流水号是否主推行情
            bool seqNoFlag = String.IsNullOrEmpty(func.seqNo) || decimal.Parse(func.seqNo) >= userViewModel.LastHQNo;

            // A quote is applied when either sequence number is blank or it is not older than
            // userViewModel.LastHQNo.
            if (string.IsNullOrWhiteSpace(userViewModel.selectedLabel.seqNo) || string.IsNullOrWhiteSpace(func.seqNo) || seqNoFlag)
            {
                // In the first-quote case the stored quote and the UI are always updated. Later
                // quotes update them only while following.
                if (isFirst)
                {
                    userViewModel.selectedLabel.UpdataFromSpotData(func);

                    tradeStock.UpdataFromSpotData(func);
                    UpdateUI(tradeStock, false);

                    if (marketId == "1" && func.param8 != null)
                    {
                        userViewModel.erRatio = func.param8;
                    }

                    // A nonzero price above maxPrice keeps the max-price error shown and returns
                    // early. The balance copy and the steps further down are then skipped.
                    if (decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) < decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen)) && Price != 0)
                    {
                        MaxPriceErrorInfo();
                        SetPriceFocus();
                        return;
                    }
                    else
                    {
                        MaxPriceErrorInfo();


                    }
                }
                else
                {
                    userViewModel.selectedLabel.UpdataFromSpotData(func);

                    if (IsFollow)
                    {
                        tradeStock.UpdataFromSpotData(func);
                        UpdateUI(tradeStock, false);

                    }
                    // The field is set directly, without OnMarketIdChange.
                    marketId = func.marketId;
                    if (marketId == "1" && func.param8 != null)
                    {
                        userViewModel.erRatio = func.param8;
                    }
                    if (IsFollow)
                    {
                        if (UpPrice == 0 || (!IsFollow))
                        {

                            // "BUY2" matches none of QuickPrice's named cases, so it prices at the
                            // rounded last price.
                            QuickPrice("BUY2");

                        }

                        if (marketId == "1" && (bool)AppContext.Context.OpenZCBTMS && decimal.Parse(AppContext.Context.ZCBTMSMaxQty) > 0 && userViewModel.IsLoadMSOrder)
                        {
                            ReloadOrder();
                        }
                    }
                    if (decimal.Parse(maxPrice.ToString("F" + tradeStock.prodDecimalLen)) < decimal.Parse(Price.ToString("F" + tradeStock.prodDecimalLen)) && Price != 0)
                    {
                        MaxPriceErrorInfo();
                        SetPriceFocus();
                        return;
                    }
                    else
                    {
                        MaxPriceErrorInfo();


                    }
                }
                if (AskQueue.hasError(PublicErrorCode.unbelievable_buy_price, userViewModel.UserCode, userViewModel.BranchNO) || AskQueue.hasError(PublicErrorCode.unbelievable_buy_price2, userViewModel.UserCode, userViewModel.BranchNO))
                {
                    // The tip time is renewed at most once every five seconds, and only when tips
                    // are enabled.
                    if (UpPrice != 0 && (tradeStock.prodCode == ProdCode) && (DateTime.Now - AppContext.Context.LasttipTime).TotalSeconds > 5 && AppContext.Context.IsShowTip)
                    {
                        AppContext.Context.LasttipTime = DateTime.Now;

                    }
                    QuickPrice("NEW");
                }

                if (IsFollow && marketId == "1" && AppContext.Context.OpenZCBTMS && decimal.Parse(AppContext.Context.ZCBTMSMaxQty) > 0 && userViewModel.IsLoadMSOrder)
                {
                    ReloadOrder();
                }
            }
            // CanUseBalance follows userViewModel.Balance on every call that gets this far.
            CanUseBalance = userViewModel.Balance;


            if (tradeStock != null)
            {
                // For FundType "0" every price field is divided by Multiplier once. Multiplier 100
                // turns last "12345" into "123.45". Multiplier is then set to 1, so later calls do
                // not divide again.
                if (AppContext.Context.FundType == "0")
                {
                    tradeStock.last = (decimal.Parse(tradeStock.last) / tradeStock.Multiplier).ToString();
                    tradeStock.basePri = (decimal.Parse(tradeStock.basePri) / tradeStock.Multiplier).ToString();
                    tradeStock.bid1 = (decimal.Parse(tradeStock.bid1) / tradeStock.Multiplier).ToString();
                    tradeStock.bid2 = (decimal.Parse(tradeStock.bid2) / tradeStock.Multiplier).ToString();
                    tradeStock.bid3 = (decimal.Parse(tradeStock.bid3) / tradeStock.Multiplier).ToString();
                    tradeStock.bid4 = (decimal.Parse(tradeStock.bid4) / tradeStock.Multiplier).ToString();
                    tradeStock.bid5 = (decimal.Parse(tradeStock.bid5) / tradeStock.Multiplier).ToString();
                    tradeStock.ask1 = (decimal.Parse(tradeStock.ask1) / tradeStock.Multiplier).ToString();
                    tradeStock.ask2 = (decimal.Parse(tradeStock.ask2) / tradeStock.Multiplier).ToString();
                    tradeStock.ask3 = (decimal.Parse(tradeStock.ask3) / tradeStock.Multiplier).ToString();
                    tradeStock.ask4 = (decimal.Parse(tradeStock.ask4) / tradeStock.Multiplier).ToString();
                    tradeStock.ask5 = (decimal.Parse(tradeStock.ask5) / tradeStock.Multiplier).ToString();
                    tradeStock.priceDown = (decimal.Parse(tradeStock.priceDown) / tradeStock.Multiplier).ToString();
                    tradeStock.priceUp = (decimal.Parse(tradeStock.priceUp) / tradeStock.Multiplier).ToString();
                    tradeStock.erLockLimit = (decimal.Parse(tradeStock.erLockLimit) / tradeStock.Multiplier).ToString();
                    tradeStock.erelimit = (decimal.Parse(tradeStock.erelimit) / tradeStock.Multiplier).ToString();
                    tradeStock.maxPriceMarginLine = (decimal.Parse(tradeStock.maxPriceMarginLine) / tradeStock.Multiplier).ToString();
                    tradeStock.settlePrice = (decimal.Parse(tradeStock.settlePrice) / tradeStock.Multiplier).ToString();//昨收盘价

                    tradeStock.Multiplier = 1;
                }

                string oldPrice = Price.ToString("F" + ProdDecimalLen);
                decimal tempPrice = Price;
                if (MarketId == "1")
                {
                    // Market "1" snaps the price to the step grid through ChangeStepPrice for
                    // comparison only. Price itself is not changed here.
                    tempPrice = this.ChangeStepPrice(this.Price, this.ProdDecimalLen, tradeStock.PriStep, tradeStock.NumStep);
                }
                try
                {
                    // While priceDiff is 0 a max-buy query is sent, and CallbackMaxbuy sets
                    // priceDiff from its reply. After that, a price moved by the snapping clears
                    // Amount and re-prices at the last price.
                    if (priceDiff == 0)
                    {
                        T2Services service = new T2Services();
                        service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                        service.Callback = CallbackMaxbuy;
                        service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.仓单最大可买查询服务);
                        service.AddField("mobile_phone", userViewModel.UserCode);
                        service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                        service.AddField("commodity_code", this.ProdCode);
                        service.AddField("g_jrzxm", this.prodCode);
                        service.AddField("g_price", Price.ToString("F" + ProdDecimalLen));
                        if (MarketId == "2" && LstDays.Count > 0 && Counter - 1 < LstDays.Count)
                        {
                            service.AddField("money_term_num", Math.Floor(decimal.Parse(LstDays[Counter - 1].Split('%')[0])).ToString());
                        }
                        else
                        {
                            service.AddField("money_term_num", "0");
                        }
                        service.AddField("g_bsflag", "1");
                        service.AddField("entrust_way", "0");
                        service.AssemblingMessage();
                        service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.buyfundmax"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
                    }
                    else if (oldPrice != tempPrice.ToString("F" + ProdDecimalLen))
                    {
                        Amount = 0;
                        QuickPrice("BUY2");
                    }
                    // Zero steps are replaced with defaults, StepAmount 1 and PriceStep 10^(1 -
                    // prodDecimalLen), so the grid and bound math have a nonzero step.
                    if (StepAmount == 0)
                    {
                        StepAmount = 1;
                    }
                    if (PriceStep == 0)
                    {
                        PriceStep = (decimal)Math.Pow((double)10, (double)(1 - decimal.Parse(tradeStock.prodDecimalLen)));
                    }

                }
                catch (Exception e)
                {
                }

                if (AskQueue.hasError(PublicErrorCode.unbelievable_buy_price, userViewModel.UserCode, userViewModel.BranchNO))
                {
                    QuickPrice("NEW");
                }
            }
            // A side of "0" is switched to "1".
            if (userViewModel.BuyOrSell == "0")
            {
                userViewModel.BuyOrSell = "1";
            }
        }

        #endregion

        #region 定时器
        /// <summary>
        /// 启动轮询定时器
        /// </summary>
        /// <param name="timeCounter">轮询时间</param>
        private void StartTimer(int timeCounter = 60)
        {

            // More than two hours after ShowStopTradeTime, the time is renewed and any
            // analogue-price error is cleared.
            if (DateTime.Now > AppContext.Context.ShowStopTradeTime.AddHours(2))
            {
                AppContext.Context.ShowStopTradeTime = DateTime.Now;
                if (AskQueue.hasError(PublicErrorCode.request_analogue_price_false, userViewModel.UserCode, userViewModel.BranchNO))
                {
                    AskQueue.RemoveError(PublicErrorCode.request_analogue_price_false, userViewModel.UserCode, userViewModel.BranchNO);



                }
            }
            // A new timer is built only when none exists. Otherwise the existing timer is
            // re-enabled with its own interval and handlers.
            if (matchTimer == null)
            {
                matchTimer = new System.Timers.Timer(timeCounter * 1000);
                ((System.Timers.Timer)matchTimer).Elapsed += CallbackTimer;
                ((System.Timers.Timer)matchTimer).AutoReset = false;
            }


            ((System.Timers.Timer)matchTimer).Enabled = true;
            // timerCounter holds the remaining seconds, and CallbackTimer subtracts 10 per tick. With
            // 60 the timer fires about six more times.
            timerCounter = timeCounter;

            // trdType 2 lets UpdatePirce process quotes, and isEnableEvents lets UpdateUI apply
            // them.
            trdType = 2;
            isEnableEvents = true;
        }



        /// <summary>
        /// 停止轮询定时器
        /// </summary>
        /// <param name="isCancelFinance">是否撤单</param>
        private void StopTimer(bool isCancelFinance)
        {
            if (matchTimer != null)
            {
                //停止上一次的定时查询
                ((System.Timers.Timer)matchTimer).Enabled = false;

            }
            // trdType 1 still lets UpdatePirce run; only 0 blocks it. Clearing isEnableEvents
            // stops UpdateUI's body until it is raised again.
            trdType = 1;
            isEnableEvents = false;
            if (isCancelFinance)
            {
                CancelOrder();

            }
        }

        /// <summary>
        /// Held as object and cast to System.Timers.Timer at each use. Each submit replaces it with
        /// a fresh timer.
        /// </summary>
        private object matchTimer;

        /// <summary>
        /// Public backing field of StepAmount. The price grid is priceStep times this value.
        /// </summary>
        public int stepAmount;

        /// <summary>
        /// 行情计时回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CallbackTimer(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The timer runs only for market "1"; for other markets it disables itself.
                if (MarketId != "1")
                {
                    ((System.Timers.Timer)matchTimer).Enabled = false;
                    return;
                }

                // Each tick sends an online-status check, and its reply goes to CallbackTimerQry.
                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackTimerQry;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.交易在线状态检查服务);
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commspotonlinecheck"), AppContext.Context.memo.Remove(0, 5), "tradeserver");

                // AutoReset is false, so the timer is re-enabled by hand while time remains. When
                // timerCounter reaches 0 or below, StopTimer runs.
                if (timerCounter > 0)
                {

                    ((System.Timers.Timer)matchTimer).Enabled = true;
                    timerCounter -= 10;

                }
                else
                {
                    StopTimer(false);
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region 界面相关

        /// <summary>
        /// 是否当前页
        /// </summary>
        /// <param name="set"></param>
        public void SetIsLatest(bool set)
        {
            _isLatest = set;
        }

        public void LoadPage()
        {
            StockModuleSet stockModuleSet = DB.Database.Database.GetDatabaseInstance().GetSetting("StockModule") as StockModuleSet;

            this.MenuVisibility = VisibileType.Hidden;

            this.TabIndex = 1;
            this._isLatest = true;


            EventAggregator.GetEvent<QuickDoBtnDockEvent>().Publish(VisibileType.Hidden);


            // When DirtyString reports false for memo, memo is used as the product code. Otherwise
            // the first label's code is used, or "1" when there are no labels.
            if (!DirtyString(AppContext.Context.memo))
            {
                goodMode = AppContext.Context.memo;
            }
            else if (userViewModel.ListLabel != null && userViewModel.ListLabel.Count > 0)
            {
                goodMode = userViewModel.ListLabel[0].prodCode;
            }
            else
            {
                goodMode = "1";
            }

            ProdCode = goodMode.ToString();
            if (userViewModel.ListLabel.Any())
            {
                // Counter becomes the 1-based position of the matching label. If none matches,
                // Counter keeps its earlier value.
                for (int i = 0; i < userViewModel.ListLabel.Count; i++)
                {
                    if (ProdCode == userViewModel.ListLabel[i].prodCode)
                    {
                        Counter = i + 1;
                        break;
                    }
                }
            }
            else
            {
                Counter = 1;
            }

            // An expired context with an analogue-price error skips the focus step.
            if (AppContext.Context.Expire && AskQueue.hasError(PublicErrorCode.request_analogue_price_false, userViewModel.UserCode, userViewModel.BranchNO))
            {
                return;
            }

            SetPriceFocus();
        }





        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            userViewModel.SelectedOrderStock = null;
            SetPriceFocus();

            // The reload runs with initQuery false, so the history query, if sent, carries no
            // filter fields.
            ReloadOrder(false);
            GetGoodInfo(ProdCode);
            UpdateData();
        }


        public void UnLoadPage()
        {
            try
            {
                // Clears the shared follow and risk flags and the one-shot last-price request when
                // the page unloads.
                AppContext.Context.IsFollow = false;
                AppContext.Context.IsUseRisk = false;
                userViewModel.followLastPrice = false;

            }
            catch (Exception e)
            {
            }
        }
        #endregion

        #region  更新

        public void Update()
        {
            SubscribeQuote();
        }


        private decimal RoundCustomDecimal(decimal curValue)
        {
            decimal newValue = 0;

            if (tradeStock != null)
            {
                // The step comes from stepPrice. When that is 0 it falls back to 10^(1 -
                // prodDecimalLen).
                decimal priceStep = decimal.Parse(tradeStock.stepPrice);
                if (priceStep == 0)
                {
                    priceStep = (decimal)Math.Pow((double)10, (double)(1 - decimal.Parse(tradeStock.prodDecimalLen)));
                };
                if (curValue > 0)
                {
                    // The value is shifted by the remainder of its distance from the step. For
                    // 101.30 with step 0.5 and stepAmount 2: |100.80| mod 1.00 = 0.80, giving
                    // 102.10 before RoundDecimal. Non-positive input gives 0.
                    newValue = Math.Abs(curValue - priceStep) % decimal.Parse((priceStep * stepAmount).ToString("F" + ProdDecimalLen)) + curValue;
                }
            }

            return RoundDecimal(newValue);
        }

        #endregion

        #region Fields
        /// <summary>
        /// 1-based position of the current label in userViewModel.ListLabel and of the current term
        /// in LstDays.
        /// </summary>
        private int counter;
        /// <summary>
        /// Seconds left before CallbackTimer stops re-arming the timer.
        /// </summary>
        private int timerCounter;
        private bool _isLatest;
        private object goodMode;
        private int self;
        private int other;
        /// <summary>
        /// Upper price cap from the quote's erelimit, set by UpdateUI. It is 0 until the first
        /// update.
        /// </summary>
        private decimal maxPrice;
        private decimal latestPrice;
        private string marketId;
        /// <summary>
        /// Maps day counts to values. SubmitFinance and CallbackGoodInfo read and write it.
        /// </summary>
        private Dictionary<string, string> dic;
        /// <summary>
        /// The last quote accepted for the current market. A null value makes the quick and submit
        /// commands do nothing.
        /// </summary>
        private Stock tradeStock;
        private decimal lastValue;
        private decimal currentValue;
        private string prodCode;
        private string formatPrice;
        private object quickPriceCmd;
        private object quickAmountCmd;
        private object submitCmd;
        private object cancelCmd;
        private object submitFinanceCmd;
        private object submitMatchCmd;
        #endregion

        //选择计息日
        private int selectDay;

        //下单中按钮不可用
        private bool btnEnable;

        public void UpdateData()
        {
            // Needs a quote already stored; a null tradeStock throws here.
            ProdDecimalLen = tradeStock.prodDecimalLen;
            ReloadOrder();
            GetBalance();
            GetMaxBuy();
        }


        #region 轮询查询
        private void CallbackTimerQry(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        #endregion

        #region 恢复未完成订单

        /// <summary>
        /// 自动恢复查询
        /// </summary>
        /// <param name="initQuery">是否清除查询条件</param>
        private void ReloadOrder(bool initQuery = true)
        {
            try
            {
                // Asks for up to 20 open orders. The reply goes to CallbackDealt.
                T2Services service = new T2Services();
                service.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                service.Callback = CallbackDealt;
                service.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品先货交易委托客户端委托查询);
                service.AddField("mobile_phone", userViewModel.UserCode);
                service.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                service.AddField("search_direction", "0");
                service.AddField("num", "20");
                service.AssemblingMessage();
                service.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryentrustquery"), AppContext.Context.memo.Remove(0, 5), "tradeserver");

                // The history query also reports to CallbackDealt, so whichever reply arrives last
                // sets LstData.
                if (userViewModel.ChooseProductMode)
                {

                    ////歷史委托查询
                    T2Services service2 = new T2Services();

                    service2.NetType = Privirio.Trade.T2.Enums.NetType.财经中心;
                    service2.Callback = CallbackDealt;
                    service2.SetFunctionId(Privirio.Trade.T2.Enums.FunctionId.商品现货交易历史委托查询);
                    service2.AddField("mobile_phone", userViewModel.UserCode);
                    service2.AddField("capital_account", userViewModel.SelectAccount.branch_no + userViewModel.SelectAccount.capital_account);
                    service2.AddField("search_direction", "0");
                    service2.AddField("num", "20");

                    // Filter fields are added only when initQuery is true.
                    if (initQuery)
                    {
                        service2.AddField("begin_date", "");
                        service2.AddField("end_date", "");
                        service2.AddField("entrust_no", "");
                        service2.AddField("bs_flag", "1");
                        service2.AddField("co_type", "0");
                        service2.AddField("entrust_list", "3");
                        service2.AddField("entrust_status", "");

                    }
                    service2.AssemblingMessage();
                    service2.RequestData((DataBase.DBServiceConfig.LoadConfiguration(), "jrapi.commoditytryhisentrustquery"), AppContext.Context.memo.Remove(0, 5), "tradeserver");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Latest max-buy reply table, set in CallbackMaxbuy. Warning texts read EreAmount and
        /// Crtane from its first row.
        /// </summary>
        DataTable data;

        private void CallbackDealt(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable == null)
            {
                return;
            }

            // LstData is replaced before the success check, so a failed reply's table is mapped
            // too. The loading indicator is hidden either way.
            LstData = DealDt(dataTable);
            Visloading = Visibility.Collapsed;
            VisBuy = Visibility.Visible;

            if (!esbmsg.IsSuccess)
            {
                return;
            }
        }
        #endregion
    }
}
