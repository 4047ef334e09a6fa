namespace Privirio.Continuous.T2
{
	/// <summary>
	/// T2功能函数配置
	/// </summary>
	public class T2FuncCons
	{
		/// <summary>
		/// Logout is a public static field rather than a const, so other assemblies read its value
		/// at run time instead of compiling it in. Because it is neither const nor readonly, any
		/// code can reassign it.
		/// </summary>
		public static int Logout;

		/// <summary>
		/// This static constructor runs before the first access to Logout. Reading the const
		/// members does not trigger it, since those values are compiled into the caller. Several
		/// consts below are sums, for example SubmitEntrust 305635 - 35 = 305600, RevokeEntrust
		/// 305601, QueryTotalTodayOrder 305695 and QueryHold_HisAndToday 313672.
		/// QueryHistoryOrderByCode and QueryHistoryOrderByCodeDate share 99301351, and both history
		/// deal summary codes share 99301213, so only their grid names tell those pairs apart.
		/// </summary>
		static T2FuncCons()
		{
			// This is the only place that sets Logout. Until this constructor has run, the field
			// would read as 0.
			Logout = 305872;
		}

		/// <summary>
		/// 持仓查询
		/// </summary>
		public const int QueryHold = 305635;
		/// <summary>
		/// 持仓数据grid
		/// </summary>
		public const string DgHold = "dgvContinousHold";
		/// <summary>
		/// 持仓查询
		/// </summary>
		public const int QueryHold_HisAndToday = 305635 + 8037;
		/// <summary>
		/// 持仓数据查询，今日币加上历史币
		/// </summary>
		public const string DgTodayHold = "dgvContinousHold_Today";
		/// <summary>
		/// 历史持仓数据查询
		/// </summary>
		public const string DgHistoryHold = "dgvContinousHold_History";
		/// <summary>
		/// 锁定持仓查询
		/// </summary>
		public const int QueryLock = 305638;
		/// <summary>
		/// 解锁持仓查询
		/// </summary>
		public const int QueryUnLock = 301552;
		/// <summary>
		/// 申请锁定
		/// </summary>
		public const int LockPosition = 301550;
		/// <summary>
		/// 申请解锁
		/// </summary>
		public const int UnLockPosition = 301551;
		/// <summary>
		/// 客户资产查询
		/// </summary>
		public const int QueryAsset = 306355;
		/// <summary>
		/// 客户资产grid
		/// </summary>
		public const string DgAsset = "dgvContinousAssetQuery";
		/// <summary>
		/// 获取关联账户
		/// </summary>
		public const int GetRelationAccount = 305635 + 8951;
		/// <summary>
		/// 当日委托查询
		/// </summary>
		public const int QueryTodayOrder = 305633;
		/// <summary>
		/// 当日委托grid
		/// </summary>
		public const string DgTodayOrder = "dgvContinousOrder";
		/// <summary>
		/// 报单余额查询
		/// </summary>
		public const int ReportBanlanceQuery = 305635 + 684385;
		/// <summary>
		/// 当日委托查询
		/// </summary>
		public const int QueryTotalTodayOrder = 305635 + 60;

		/// <summary>
		/// 额度/出入金查询
		/// </summary>
		public const int QueryQuotaInfo = 305635 + 8107;
		/// <summary>
		/// 当日已撤委托查询
		/// </summary>
		public const int QueryTodayRevokeOrder = 99305633;
		/// <summary>
		/// 当日已撤委托grid
		/// </summary>
		public const string DgTodayRevokeOrder = "dgvContinousRevokeOrder";
		/// <summary>
		/// 持仓明细
		/// </summary>
		public const int QueryHoldDetail = 305636;
		/// <summary>
		/// 持仓明细
		/// </summary>
		public const string dgvHoldDetail = "dgvHoldDetail";
		/// <summary>
		/// 持仓明细
		/// </summary>
		public const string dgHoldSupport = "dgHoldSupport";
		/// <summary>
		/// 当日成交查询
		/// </summary>
		public const int QueryTodayDeal = 305634;
		/// <summary>
		/// 当日成交grid
		/// </summary>
		public const string DgTodayDeal = "dgvContinousQueryDeal";
		/// <summary>
		/// 当日成交汇总
		/// </summary>
		public const int QuerySummaryDeal = 305635 + 8039;
		/// <summary>
		/// 当日成交汇总grid
		/// </summary>
		public const string DgSummaryDeal = "dgvContinousSummaryDeal";
		/// <summary>
		/// 历史委托查询
		/// </summary>
		public const int QueryHistoryOrder = 301351;
		/// <summary>
		/// 历史委托grid
		/// </summary>
		public const string DgHistoryOrder = "dgvContinousQueryHisOrder";
		/// <summary>
		/// 按合同查询历史委托查询
		/// </summary>
		public const int QueryHistoryOrderByCode = 99301351;
		/// <summary>
		/// 按合同查询历史委托grid
		/// </summary>
		public const string DgHistoryOrderByCode = "dgvContinousQueryHisOrderByCode";
		/// <summary>
		/// 按合同查询历史委托查询
		/// </summary>
		public const int QueryHistoryOrderByCodeDate = 99301351;
		/// <summary>
		/// 按合同查询历史委托grid
		/// </summary>
		public const string DgHistoryOrderByCodeDate = "dgvContinousQueryHisOrderByCodeDate";
		/// <summary>
		/// 历史成交查询
		/// </summary>
		public const int QueryHistoryDeal = 301635;
		/// <summary>
		/// 历史成交grid
		/// </summary>
		public const string DgHistoryDeal = "dgvContinousQueryHisDeal";
		/// <summary>
		/// 按合同查询历史成交汇总
		/// </summary>
		public const int QueryHistoryDealSummeryByCode = 99301213;
		/// <summary>
		/// 按合同查询历史成交汇总grid
		/// </summary>
		public const string DgHistoryDealSummeryByCode = "dgvContinousQueryHisDealCode";
		/// <summary>
		/// 按合同查询历史成交汇总
		/// </summary>
		public const int QueryHistoryDealSummeryByCodeDate = 99301213;
		/// <summary>
		/// 按合同查询历史成交汇总grid
		/// </summary>
		public const string DgHistoryDealSummeryByCodeDate = "dgvContinousQueryHisDealCodeDate";
		/// <summary>
		/// 委托申报
		/// </summary>
		public const int SubmitEntrust = 305635 - 35;
		/// <summary>
		/// 可用余额查询
		/// </summary>
		public const int EnableBalanceQuery = 305637;
		/// <summary>
		/// 异地交割模式查询
		/// </summary>
		public const int TransDescInfo = 315010;
		/// <summary>
		/// 可用查寻数量
		/// </summary>
		public const int EnableAmountQuery = 305632;
		/// <summary>
		/// 交割地查询
		/// </summary>
		public const int DeliveryPlaceQuery = 301293;
		/// <summary>
		/// 转让标志查询
		/// </summary>
		public const int TransMarkQuery = 313664;
		/// <summary>
		/// 发布交收
		/// </summary>
		public const int DeliveryApplyEntrust = 301202;
		/// <summary>
		/// 撤销交收
		/// </summary>
		public const int RevokeDeliveryEntrust = 301611;
		/// <summary>
		/// 查询交收
		/// </summary>
		public const int QueryDelivery = 301214;
		/// <summary>
		/// 交收数据grid
		/// </summary>
		public const string DgDelivery = "dgvContinousDelivery";

		/// <summary>
		/// 库单查询
		/// </summary>
		public const int WarehouseReceiptQuery = 304206;
		/// <summary>
		/// GetVarietyByGoodsCode
		/// </summary>
		public const int GetVarietyByGoodsCode = 301252;
		/// <summary>
		/// 远期交收天数计算
		/// </summary>
		public const int DeliveryDiff = 301379;
		/// <summary>
		/// 查询可交易的商品
		/// </summary>
		public const int QueryGoodsInfo = 305630;
		/// <summary>
		/// 查询所有商品
		/// </summary>
		public const string DgGoodsInfo = "dgvContinousGoodsInfo";
		/// <summary>
		/// 查询可交易的商品
		/// </summary>
		public const int QueryNoAccountGoodsInfo = 305635 + 14;
		/// <summary>
		/// 撤销委托
		/// </summary>
		public const int RevokeEntrust = 305635 - 34;
		/// <summary>
		/// 摆盘报单
		/// </summary>
		public const int SubmitSwap = 313660;
		/// <summary>
		/// 申请质押
		/// </summary>
		public const int SupportApply = 315196;
		/// <summary>
		/// 撤销质押
		/// </summary>
		public const int SupportRevoke = 315197;
		/// <summary>
		/// 提单查询
		/// </summary>
		public const int ReceiptQuery = 304392;
		/// <summary>
		/// 提单查询grid
		/// </summary>
		public const string dgReceipt = "dgReceipt";

		/// <summary>
		/// 获取远期交收延指定天数的日期
		/// </summary>
		public const int AdvanceDeliveryDate = 315219;
	}
}
