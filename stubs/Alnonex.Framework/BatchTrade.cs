// Stand-in for the equity multi-account client's trading layer that 013's batch trade
// window (TransBuy) drives, answered by the stand-in servers: the data centre of the signed trade
// accounts (GlobalData.TradeAccountList) with each account's trade model (today's orders 330009,
// holdings 330002, funds 330004 kept as tables), the account's funds for the check (available funds,
// fee ratio of the goods 330023 as FirstFund = 1 + ratio), its order sender (BatchOperationAsync:
// one order 330018, "S" a sell, else a buy), the product list by code (Database.AllStockList), the
// latest prices (TnacModuleDAO: the market-data client's snapshots), session currency and direction,
// and the client's message box with its message list (MsgBox, PopInformationList), as WPF message boxes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using TORREBEX.Communication;

namespace PRIVIRIO.Controls.Dialog.Presenter
{
    public class PopInformationList : List<PopInformation>
    {
        public void Add(string msg, MessageBoxImage image, string title)
        {
            Add(new PopInformation { Message = msg, Image = image, Title = title });
        }
    }

    public class PopInformation
    {
        public string Message { get; set; }
        public MessageBoxImage Image { get; set; }
        public string Title { get; set; }
    }

    public static class MsgBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }

        public static MessageBoxResult Show(string text, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(text, string.Empty, button, image, defaultResult);
        }

        public static MessageBoxResult Show(PopInformationList list, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult, bool modal = true)
        {
            return Show(string.Join("\r\n", list.Select(i => "[" + i.Title + "] " + i.Message)), button, image, defaultResult);
        }
    }

    internal static class BatchT2
    {
        public static DataTable Query(int func, string name, string account)
        {
            T2Exception ex = null;
            string msg = null;
            return T2Operate.SyncSendT2(func, name, new List<string> { "fund_account" }, new List<object> { account }, ref ex, ref msg);
        }
    }

    public class TnacPrice
    {
        public double LastPrice { get; set; }
    }

    /// <summary>一个代码的价格</summary>
    public class TnacInfo
    {
        public TnacPrice[] PriceArr { get; set; }
    }

    public class ResContract
    {
        public bool Success { get; set; }
        public string Msg { get; set; }
    }

    /// <summary>下单的股东信息: 资金账户与代码</summary>
    public class ShareHolderInfo
    {
        public string FundAccount { get; set; }
        public string StockCode { get; set; }
    }

    public class AccountShareHoldersPresenter
    {
        private readonly string account;

        public AccountShareHoldersPresenter(string account)
        {
            this.account = account;
        }

        /// <summary>可用资金</summary>
        public decimal AvailableFile
        {
            get
            {
                DataTable dt = BatchT2.Query(T2FuncPara.QueryAsset, "资金查询", account);
                return dt == null || dt.Rows.Count == 0 ? 0 : Convert.ToDecimal(dt.Rows[0]["enable_balance"]);
            }
        }

        /// <summary>每元成交所需资金 (1 + 最高费率)</summary>
        public decimal FirstFund
        {
            get
            {
                DataTable dt = BatchT2.Query(T2FuncPara.QueryGoodInfo, "商品信息查询", "");
                return 1 + (dt == null ? 0 : dt.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["fee_rate"])).DefaultIfEmpty(0).Max());
            }
        }

        /// <summary>每笔固定费用</summary>
        public decimal LastFund { get; set; }
    }

    public class EquityTradePresenter
    {
        /// <summary>报一笔委托 ("S" 卖出, 其余买入)</summary>
        public ResContract BatchOperationAsync(int amount, decimal price, ShareHolderInfo holder, string bs)
        {
            T2Exception ex = null;
            string msg = null;
            DataTable dt = T2Operate.SyncSendT2(T2FuncPara.SubmitEntrust, "批量委托",
                new List<string> { "fund_account", "prod_code", "entrust_amount", "entrust_price", "entrust_prop", "entrust_bs" },
                new List<object> { holder.FundAccount, holder.StockCode, amount, price, "0", bs == "S" ? "2" : "1" }, ref ex, ref msg);
            return new ResContract { Success = dt != null, Msg = dt != null ? "委托号：" + dt.Rows[0]["entrust_no"] : msg };
        }
    }

    public class ClientAccountModel
    {
        public ClientAccountModel(TradeAccountModel account)
        {
            AccountModel = account;
            AccountShareHoldersPresenter = new AccountShareHoldersPresenter(account.TradeAccount);
        }

        public TradeAccountModel AccountModel { get; private set; }

        public AccountShareHoldersPresenter AccountShareHoldersPresenter { get; private set; }

        public EquityTradePresenter EquityTradePresenter { get; } = new EquityTradePresenter();
    }

    public class TransationContent
    {
        private readonly string account;

        public TransationContent(string account)
        {
            this.account = account;
        }

        /// <summary>持仓</summary>
        public DataTable Block { get; private set; }

        public void RefreshBlockData()
        {
            Block = BatchT2.Query(T2FuncPara.QueryHold, "持仓查询", account);
        }
    }

    public class PosBlockPresenter
    {
        private readonly string account;

        public PosBlockPresenter(string account)
        {
            this.account = account;
            TransationContent = new TransationContent(account);
        }

        /// <summary>资金</summary>
        public DataTable Funds { get; private set; }

        public TransationContent TransationContent { get; private set; }

        public void QueryOrderFundAsync(bool refresh)
        {
            Funds = BatchT2.Query(T2FuncPara.QueryAsset, "资金查询", account);
        }
    }

    public class TradeModel
    {
        public TradeModel(TradeAccountModel account)
        {
            Account = account;
            PosBlockPresenter = new PosBlockPresenter(account.TradeAccount);
        }

        public TradeAccountModel Account { get; private set; }

        public PosBlockPresenter PosBlockPresenter { get; private set; }

        /// <summary>当日委托</summary>
        public DataTable Entrusts { get; private set; }

        public void QueryEntrust(string currType)
        {
            Entrusts = BatchT2.Query(T2FuncPara.QueryTodayOrder, "当日委托查询", Account.TradeAccount);
        }

        public void QueryTaasAsync(object arg, string type)
        {
            PosBlockPresenter.TransationContent.RefreshBlockData();
        }

        public void RefreshTrading()
        {
            PosBlockPresenter.QueryOrderFundAsync(true);
            QueryEntrust(Session.CurrType);
        }
    }

    public class DataCenter
    {
        public static DataCenter Instance { get; } = new DataCenter();

        /// <summary>签约的交易账户</summary>
        public List<TradeAccountModel> SignTradeAccount
        {
            get { return GlobalData.TradeAccountList; }
        }

        public List<TradeModel> tcList
        {
            get { return SignTradeAccount.Select(a => new TradeModel(a)).ToList(); }
        }

        /// <summary>会话账户的交易</summary>
        public TradeModel currTC
        {
            get { return new TradeModel(SignTradeAccount.FirstOrDefault(a => a.TradeAccount == GlobalData.Account) ?? new TradeAccountModel { TradeAccount = GlobalData.Account }); }
        }

        /// <summary>委托后再查询的延时 (秒)</summary>
        public int queryDelayTime { get; set; } = 1;

        public void PollingCurrTrade(int delay)
        {
            currTC.RefreshTrading();
        }
    }

    public static class Session
    {
        public static string CurrType { get; set; } = "CNY";
    }

    public class MSEntrust
    {
        public string BsId { get; set; }
    }

    public static class Logic
    {
        public static MSEntrust SelectedMSEntrust { get; set; } = new MSEntrust { BsId = "B" };
    }

    public static class DoubleCurrencyHelper
    {
        public static TradeModel SwitchTradeAccount { get; set; }

        public static string QueryExCode { get; set; }
    }

    public class StockInformationDict
    {
        public static StockInformationDict Instance { get; } = new StockInformationDict();

        public Action<long, string> TNACDelegate { get; set; }

        public static Stock FindStockByExCode(string currType, string code)
        {
            return DB.Database.Database.AllStockList?.FirstOrDefault(s => s.StockCode == code);
        }
    }
}

namespace PRIVIRIO.Trade.Dll
{
    using PRIVIRIO.Controls.Dialog.Presenter;

    public static class TnacModuleDAO
    {
        /// <summary>各代码 (SecuCode 列) 的最新价</summary>
        public static TnacInfo[] GetTNACInformation(DataTable codes, string currType, Action<long, string> callback)
        {
            return codes.Rows.Cast<DataRow>().Select(r =>
            {
                Stock stock = PRIVIRIO.Controls.Dialog.Presenter.StockInformationDict.FindStockByExCode(currType, r["SecuCode"].ToString());
                SpotData spot = stock == null ? null : QuoteService.GetSpotQuote(new SpotSecu(stock.StockCode, stock.StockMarket));
                return spot == null ? null : new TnacInfo { PriceArr = new[] { new TnacPrice { LastPrice = (double)spot.last } } };
            }).ToArray();
        }
    }
}
