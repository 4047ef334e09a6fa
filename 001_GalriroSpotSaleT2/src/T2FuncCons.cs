using System.Web;


namespace Galriro.SpotSale.T2
{
    /// <summary>
    /// 现货交易
    /// </summary>
    public class T2FuncCons
    {
        /// <summary>
        /// 挂牌
        /// </summary>
        public const string Mode_Hang = "26";

        #region dataGrid

        /// <summary>
        /// Grid names are compiled into callers as const strings. A name changed here must also
        /// change on the grid control it identifies, or lookups by this name will not find it.
        /// </summary>
        public const string DgQueryReceipt = "dgvSpotSaleReceipt";
        /// <summary>
        /// 持仓 
        /// </summary>
        public const string DgHold = "dgvSpotSaleAsset";
        /// <summary>
        /// 销售方持仓
        /// </summary>
        public const string DgSellerHold = "dgvSellerHold";
        /// <summary>
        /// The query grid is stored under the asset member and the asset grid under the hold
        /// member. Use the member name, not the string, to decide which screen a constant belongs
        /// to.
        /// </summary>
        public const string DgAsset = "dgvSpotSaleQuery";
        public const string DgCancelOrder = "dgvSpotSaleRevokeCancel";
        public const string DgCancelApply = "dgvSpotSaleKillApplyQuery";
        public const string DgDelivery = "dgvSpotSaleDelivery";
        /// <summary>
        /// The misspelling in this string is part of the identifier. Correcting it alone would
        /// break the match with the grid.
        /// </summary>
        public const string DgConfirmAddition = "dgvSpotSaleConfirmRationQeuty";
        public const string DgTodayOrder = "dgvSpotSaleQueryOrder";
        /// <summary>
        /// 当日成交
        /// </summary>
        public const string DgTodayDeal = "dgvSpotSaleNowDayDeal";
        /// <summary>
        /// 历史成交
        /// </summary>
        public const string DgHistoryDeal = "dgvSpotSaleHistoryDeal";
        /// <summary>
        /// 历史委托
        /// </summary>
        public const string DgGatherOp = "dgvSpotSaleGatherOp";
        /// <summary>
        /// 历史委托按日期
        /// </summary>
        public const string DgGatherOpDate = "dgvSpotSaleGatherOpDate";

        public const string DgStatement = "dgvStatement";

        public const string DgMonthlyStatement = "dgvMonthlyStatement";
        /// <summary>
        /// 历史订单
        /// </summary>
        public const int QueryHistoryOrder = 300612;
        public const string DgHistoryOrder = "";

        public const string DgMatch = "dgvSpotSalePeiHao";
        public const string DgLuck = "dgvSpotSaleZhongQian";

        /// <summary>
        /// Output-settings name of a query answer (the name 015 passes as "T2OutPara"), the
        /// display-setting sections of plain texts and of faults, and the separator put between
        /// a caption and its text (016 TodayOrderViewModel).
        /// </summary>
        public const string Table = "T2OutPara";
        public const string 普通类 = "普通类";
        public const string Fault = "Fault";
        public const string Colon = "：";

        /// <summary>
        /// Unlike the request codes in the function region, this code is a compile-time constant
        /// rather than a configuration read. Changing it requires rebuilding every assembly that
        /// uses it, because C# copies const values into the callers.
        /// </summary>
        public const int SubmitIntime = 305658;


        public const string DgQueryCanApply = "dgvSpotSaleNewShareQuery";

        #region 金融
        /// <summary>
        /// This name keeps the member's own spelling instead of the "dgv" prefix used by its
        /// neighbours. Match it exactly as written.
        /// </summary>
        public const string DgFinanceMatch = "DgFinanceMatch";
        #endregion

        public const string DgQueryFinance = "dgvQueryFinance";
        #endregion

        #region function

        /// <summary>
        /// 查询仓单
        /// </summary>
        public static int QueryReceipt { get { return COM.XmlOperate.T2FuncPara.QueryReceipt; } }

        /// <summary>
        /// 查询持仓
        /// </summary>
        public static  int QueryHold { get { return COM.XmlOperate.T2FuncPara.QueryHold; } }

        /// <summary>
        /// 查询销售方持仓
        /// </summary>
        public static int QuerySellerHold { get { return COM.XmlOperate.T2FuncPara.QuerySellerHold; } }

        /// <summary>
        /// 查询资产
        /// </summary>
        public static int QueryAsset { get { return COM.XmlOperate.T2FuncPara.QueryAsset; } }

        /// <summary>
        /// 查询撤单
        /// </summary>
        public static int QueryCancelOrder { get { return COM.XmlOperate.T2FuncPara.QueryCancelOrder; } }
 
        /// <summary>
        /// 查询撤单申请
        /// </summary>
        public static int QueryCancelApply { get { return COM.XmlOperate.T2FuncPara.QueryCancelApply; } }

        /// <summary>
        /// 查询交收
        /// </summary>
        public static int QueryDelivery { get { return COM.XmlOperate.T2FuncPara.QueryDelivery; } }

        /// <summary>
        /// 查询配股
        /// </summary>
        public static int QueryConfirmAddition { get { return COM.XmlOperate.T2FuncPara.QueryConfirmAddition; } }

        /// <summary>
        /// 查询当日委托
        /// </summary>
        public static int QueryTodayOrder { get { return COM.XmlOperate.T2FuncPara.QueryTodayOrder; } }

        /// <summary>
        /// 查询当日成交
        /// </summary>
        public static int QueryTodayDeal { get { return COM.XmlOperate.T2FuncPara.QueryTodayDeal; } }

        /// <summary>
        /// 查询历史成交
        /// </summary>
        public static int QueryHistoryDeal { get { return COM.XmlOperate.T2FuncPara.QueryHistoryDeal; } }


        /// <summary>
        /// Each access reads through to the configuration holder, and nothing is cached here. The
        /// value is whatever that holder holds at the moment of the call, so callers should read it
        /// when sending a request rather than storing it early.
        /// </summary>
        public static int QueryStatement { get { return COM.XmlOperate.T2FuncPara.QueryStatement; } }
        public static int MonthlyStatement { get { return COM.XmlOperate.T2FuncPara.MonthlyStatement; } }
        /// <summary>
        /// 确认配股
        /// </summary>
        public static int SubmitRation { get { return COM.XmlOperate.T2FuncPara.SubmitRation; } }

        /// <summary>
        /// 查询配号
        /// </summary>
        public static int QueryMatch { get { return COM.XmlOperate.T2FuncPara.QueryMatch; } }

        /// <summary>
        /// 查询中签
        /// </summary>
        public static int QueryLuck { get { return COM.XmlOperate.T2FuncPara.QueryLuck; } }

        /// <summary>
        /// 确认交收
        /// </summary>
        public static int SubmitDeliver { get { return COM.XmlOperate.T2FuncPara.SubmitDeliver; } }

        /// <summary>
        /// 委托
        /// </summary>
        public static int SubmitEntrust { get { return COM.XmlOperate.T2FuncPara.SubmitEntrust; } }
        /// <summary>
        /// 委托
        /// </summary>
        public static int SubmitEntrustFs { get { return COM.XmlOperate.T2FuncPara.SubmitEntrustFs; } }

        /// <summary>
        /// 撤单
        /// </summary>
        public static int SubmitCancel { get { return COM.XmlOperate.T2FuncPara.SubmitCancel; } }

        /// <summary>
        /// 撤单申请
        /// </summary>
        public static int SubmitApplyCancel { get { return COM.XmlOperate.T2FuncPara.SubmitApplyCancel; } }

        /// <summary>
        /// 查询可委托量
        /// </summary>
        public static int GetMaxEntrust { get { return COM.XmlOperate.T2FuncPara.GetMaxEntrust; } }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        public static int QueryGoodInfo { get { return COM.XmlOperate.T2FuncPara.QueryGoodInfo; } }

        /// <summary>
        /// 查询可申购股份
        /// </summary>
        public static int QueryCanApply { get { return COM.XmlOperate.T2FuncPara.QueryCanApply; } }

        /// <summary>
        /// 申请新股认购
        /// </summary>
        public static int SubmitApply { get { return COM.XmlOperate.T2FuncPara.SubmitApply; } }

        /// <summary>
        /// 金融-融资试算
        /// </summary>
        public static int FinanceEvaluate { get { return COM.XmlOperate.T2FuncPara.FinanceEvaluate; } }

        /// <summary>
        /// 金融-配比-查询
        /// </summary>
        public static int FinanceMatch { get { return COM.XmlOperate.T2FuncPara.FinanceMatch; } }

        /// <summary>
        /// 金融-配比
        /// </summary>
        public static int SaveFinanceOrder { get { return COM.XmlOperate.T2FuncPara.SaveFinanceOrder; } }

        /// <summary>
        /// 金融-配比-查询
        /// </summary>
        public static int QueryFinance { get { return COM.XmlOperate.T2FuncPara.QueryFinance; } }

        /// <summary>
        /// 金融-取消配比
        /// </summary>
        public static int FinanceMatchCancel { get { return COM.XmlOperate.T2FuncPara.FinanceMatchCancel; } }


        #endregion

        #region 查询最多配货功能

        /// <summary>
        /// 查询功能
        /// </summary>
        public static int QueryInfo { get { return COM.XmlOperate.T2FuncPara.QueryInfo; } }

        /// <summary>
        /// 查询商品可配货量
        /// </summary>
        public static int QueryWhreceiptToStockAmount { get { return COM.XmlOperate.T2FuncPara.QueryWhreceiptToStockAmount; } }

        /// <summary>
        /// 查询商品可用交易账号
        /// </summary>
        public static int QueryGoodsAccount { get { return COM.XmlOperate.T2FuncPara.QueryGoodsAccount; } }

        /// <summary>
        /// 查询资金明细
        /// </summary>
        public static int QueryFundsDetail { get { return COM.XmlOperate.T2FuncPara.QueryFundsDetail; } }

        #endregion

    }

    /// <summary>
    /// Field names to read from a query result row, plus fixed trade-mode codes. These are
    /// constants, so a changed field name in the response has to be matched here and every caller
    /// rebuilt.
    /// </summary>
    public class T2OutCons 
    {
        #region 提取配货字段

        /// <summary>
        /// 提取配货字段
        /// </summary>
        public const string minAmountH = "min_limit_amount_h";
        /// <summary>
        /// Each limit is read under two names, one with the "_h" suffix and one without. A row may
        /// carry either form, so keep both members of each pair in step when renaming.
        /// </summary>
        public const string minAmount = "min_limit_amount";
        public const string enableBuyAmountH = "enable_buy_h";
        public const string enableBuyAmount = "enable_buy";
        public const string enableSellAmountH = "enable_sell_h";
        public const string enableSellAmount = "enable_sell";

        #endregion

        /// <summary>
        /// 方式买卖
        /// </summary>
        public const string FSMode = "7";

        /// <summary>
        /// 集企方式
        /// </summary>
        public const string JQMode = "6";

    }
}
