// Stand-ins for the trading-client framework pieces that the continuous-trading hold-detail view
// model (018 HoldDetailViewModel) uses besides its rows (HoldDetailModel.cs): code-and-name pairs
// (CodeModel), the session's settings (BaseInfo: also the entrust confirm's, 013
// EntrustDetailViewModel) and the query-name prefix of the named services (Current4Oracle; the
// services themselves are routed by the query view model base).
using System.Collections.Generic;
using TORREBEX.Communication;

namespace COM.Model
{
    /// <summary>A code and its name.</summary>
    public class CodeModel
    {
        public string Code { get; set; }

        public string CodeName { get; set; }

        /// <summary>The code as goods code.</summary>
        public string GoodsCode
        {
            get { return Code; }
        }
    }

    /// <summary>The session's exchange and what the hold-detail queries include.</summary>
    public static class BaseInfo
    {
        /// <summary>The continuous-trading market.</summary>
        public static string ExchangeId
        {
            get { return "2"; }
        }

        public static string UserID
        {
            get { return GlobalData.UserId; }
        }

        public static string IsShowHoldInventory { get; set; } = "1";

        public static string IsShowHoldWarrant { get; set; } = "1";

        public static string IsShowLend { get; set; } = "0";

        public static string Suit { get; set; } = "";

        /// <summary>The entrust confirm's deposit flag (013 EntrustDetailViewModel).</summary>
        public static COM.TradeCore.FundInfos FundInfos { get; set; }

        public static List<TradeAccountModel> LstTradeAccount
        {
            get { return GlobalData.TradeAccountList; }
        }

        public static string DEF_BRANCH_NO { get; set; } = string.Empty;

        public static string CUST_ID
        {
            get { return GlobalData.UserId; }
        }

        public static string CUST_NAME
        {
            get { return GlobalData.UserId; }
        }
    }
}

namespace COM
{
    /// <summary>Prefix of the named query services.</summary>
    public static class Current4Oracle
    {
        public static string GetQueryName()
        {
            return "Privirio.Continuous.Query";
        }
    }
}
