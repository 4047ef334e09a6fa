// Stand-in for the trading-client framework's hold-detail row (COM.Model.HoldDetailModel): a
// holding of the continuous-trading T2 layer (021) and its hold-detail, support, receipt and
// freeze-record members as the continuous queries (018 HoldDetailViewModel, PlanDetailed,
// SupportApply) show and edit them; built from an answer row.
using System;
using System.Data;

namespace COM.Model
{
    /// <summary>持仓明细 (申买/销售持仓单)</summary>
    public partial class HoldDetailModel
    {
        public HoldDetailModel()
        {
        }

        /// <summary>持仓明细应答的一行</summary>
        public HoldDetailModel(DataRow row)
        {
            Func<string, string> text = c => row.Table.Columns.Contains(c) ? Convert.ToString(row[c]) : string.Empty;
            decimal d;
            MarketID = text("market_id");
            TradeAccount = text("fund_account");
            GoodsCode = text("prod_code");
            GoodsName = text("prod_name");
            RemainAmount = decimal.TryParse(text("enable_amount"), out d) ? d : 0m;
            OpenPrice = decimal.TryParse(text("cost_price"), out d) ? d : 0m;
            ClosePrice = decimal.TryParse(text("last_price"), out d) ? d : 0m;
            ProfitOrLoss = decimal.TryParse(text("float_value"), out d) ? d : 0m;
        }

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

        /// <summary>明细的可解锁 (或可锁定) 总数</summary>
        public decimal totalHoldAmount { get; set; }
        public string holdDate { get; set; }
        public string depName { get; set; }
        /// <summary>明细的编号 (锁定单号或商品代码)</summary>
        public string innerBondCode { get; set; }
        public bool isValidAmount { get; set; }
        public decimal SaleLockAmount { get; set; }
        public decimal SaleBailBalance { get; set; }

        public string MarketID { get; set; }
        public string MarketName { get; set; }
        public string TradeAccount { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public int Direction { get; set; }
        public int OrderNo { get; set; }
        public decimal RemainAmount { get; set; }
        public int GiveupPriority { get; set; }
        public decimal PurchasePrice { get; set; }
        public decimal OpenPrice { get; set; }
        public decimal PurchaseProfitOrLoss { get; set; }
        public decimal ClosePrice { get; set; }
        public decimal ProfitOrLoss { get; set; }
        public decimal ExecutePrice { get; set; }
        public decimal ExerciseSettlePL { get; set; }
        public decimal PurchaseBailBalance { get; set; }
        public decimal PurchaseLockAmount { get; set; }

        /// <summary>选中</summary>
        public int scope { get; set; }

        /// <summary>锁定数量</summary>
        public decimal? amount { get; set; }
    }
}
