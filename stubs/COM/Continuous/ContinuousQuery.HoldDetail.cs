// Stand-ins for the trading-client framework pieces that the continuous-trading hold-detail view
// model (018 HoldDetailViewModel) uses: the hold-detail/support/receipt row members of
// COM.Model.HoldDetailModel (see ContinuousT2Models.cs), code-and-name pairs (CodeModel), the
// session's settings (BaseInfo: also the entrust confirm's, 013 EntrustDetailViewModel) and the query-name prefix of the named services
// (Current4Oracle; the services themselves are routed by the query view model base), and the
// freeze records' columns of the pledge withdraw page (018 SupportApply).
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

    public partial class HoldDetailModel
    {
        public bool IsSelect { get; set; }
        public string HoldDetailNo { get; set; }
        public string BDate { get; set; }
        public string ReceiptNo { get; set; }
        public string BefJmNo { get; set; }
        public string TransReasonType { get; set; }
        public string BizDate { get; set; }
        public decimal TransAmt { get; set; }
        public CodeModel ClientCode { get; set; }
        public CodeModel ProdCode { get; set; }
        public CodeModel SubProdCode { get; set; }
        public CodeModel BrandCode { get; set; }
        public CodeModel ProdGradeCode { get; set; }
        public decimal BasisQty { get; set; }
        public CodeModel UnitCode { get; set; }
        public decimal BefJmDay { get; set; }
        public CodeModel IsFundOccupation { get; set; }
        public decimal HandleAmt { get; set; }
        public decimal HandleTemporaryAmt { get; set; }
        public CodeModel T2GoodsClassCode { get; set; }
        public decimal SupportAmt { get; set; }
        public string MarketPlace { get; set; }
        public string Date { get; set; }
        public string BillReasonType { get; set; }
        public CodeModel MemberCode { get; set; }

        // 冻结记录 (支取申请页的列)
        public bool isChecked { get; set; }
        public int? cogntype { get; set; }
        public int importflag { get; set; }
        public int freezeunfrozenchildstatus { get; set; }
        public string prodcode { get; set; }
        public decimal holdamount { get; set; }
        public string cusacct { get; set; }
        public string accno { get; set; }
        public string acctype { get; set; }
        public string accseq { get; set; }
        public string holdbrchno { get; set; }
        public string holddate { get; set; }
        public string holdtlrno { get; set; }
        public string holdtransrefno { get; set; }
        public string freezeunfrozenreason { get; set; }
        public string remark { get; set; }
        public string operatetime { get; set; }

        /// <summary>The goods of the hold (its product code).</summary>
        public CodeModel WarrantGoods
        {
            get { return ProdCode; }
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
