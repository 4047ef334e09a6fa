using System.Collections.Generic;
using System.Data;
using COM.Model;
using TORREBEX.Communication;

namespace Privirio.Continuous.T2
{
	/// <summary>
	/// T2业务服务类
	/// </summary>
	public class T2Service
	{
		/// <summary>
		/// 关联账户获取
		/// </summary>
		public static string GetRelateAccount()
		{
			// Always returns null, so callers must handle a missing related account.
			return null;
		}

		/// <summary>
		/// 客户资产查询
		/// </summary>
		/// <param name="strSettlementAccount"></param>
		/// <param name="callback"></param>
		public static bool QueryAsset(string strSettlementAccount, OnReceivedDataTableDelegate callback)
		{
			// Returns true without using strSettlementAccount or invoking callback, so a caller
			// waiting on the callback for data never receives a table.
			return true;
		}

		/// <summary>
		/// 持仓查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHold(OnReceivedDataTableDelegate callback)
		{
			// True is returned whether or not any data arrives, and callback is never invoked
			// here.
			return true;
		}

		/// <summary>
		/// 持仓查询，今日建仓及历史持仓
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHold_HisAndToday(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 持仓明细查询
		/// </summary>
		/// <param name="holdbs"></param>
		/// <param name="goodsCode"></param>
		/// <param name="callback"></param>
		public static bool QueryHoldDetail(string holdbs, string goodsCode, OnReceivedDataTableDelegate callback)
		{
			// Both filter arguments are ignored, and the result is always true.
			return true;
		}

		/// <summary>
		/// 锁定持仓明细查询
		/// </summary>
		/// <param name="holdbs"></param>
		/// <param name="goodsCode"></param>
		/// <param name="callback"></param>
		public static bool QueryHoldLock(string holdbs, string goodsCode, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 当日委托查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryTodayOrder(OnReceivedDataTableDelegate callback, int action_in)
		{
			// action_in has no effect, and this overload and the four-argument one behave the
			// same.
			return true;
		}

		/// <summary>
		/// 当日成交查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryTodayDeal(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 当日成交汇总查询
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="callback"></param>
		public static bool QuerySummaryDeal(string tradeAccount, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 当日委托查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryTodayOrder(OnReceivedDataTableDelegate callback, int action_in, int entrust_bs, string goods_code)
		{
			return true;
		}

		/// <summary>
		/// 额度/出入金查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryQuotaInfo(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 拆分合同委托
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="codeFar"></param>
		/// <param name="amount"></param>
		/// <param name="price"></param>
		/// <param name="holdDetailNo"></param>
		/// <param name="entrustProp"></param>
		/// <param name="entrustWay"></param>
		/// <param name="entrustBS"></param>
		/// <param name="entrustTS"></param>
		/// <param name="closeOrder"></param>
		/// <param name="transMark"></param>
		/// <param name="result"></param>
		/// <param name="entrustNO"></param>
		public static bool SubmitEntrust_DetailChange(string tradeAccount, string code, string codeFar, decimal amount, decimal price, string holdDetailNo, string entrustProp, string entrustWay, string entrustBS, string entrustTS, string closeOrder, string transMark, out string result, out string entrustNO)
		{
			// The out values are always null even on a true return, so callers must not
			// dereference result or entrustNO.
			result = null;
			entrustNO = null;
			return true;
		}

		/// <summary>
		/// 委托报单
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="entrustTS"></param>
		/// <param name="entrustBS"></param>
		/// <param name="price"></param>
		/// <param name="amount"></param>
		/// <param name="result"></param>
		public static bool SubmitEntrust(string tradeAccount, string code, string entrustTS, string entrustBS, decimal price, decimal amount, List<DeliveryPlaceModelData> selectPlaceList, string transMark, out string result, int advanceDate = 0)
		{
			// The return is always true with a null result, and advanceDate, selectPlaceList and
			// transMark are unused.
			result = null;
			return true;
		}
		/// <summary>
		/// 轧差委托报单
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="entrustTS"></param>
		/// <param name="entrustBS"></param>
		/// <param name="price"></param>
		/// <param name="amount"></param>
		/// <param name="result"></param>
		public static bool SubmitEntrust(string tradeAccount, string opp_trade_account, decimal opp_entrust_no, string code, string entrustTS, string entrustBS, decimal price, decimal amount, List<DeliveryPlaceModelData> selectPlaceList, string transMark, out string result, int advanceDate = 0)
		{
			// The opposite-side account and entrust number are ignored, so this overload behaves
			// like the one above.
			result = null;
			return true;
		}

		/// <summary>
		/// 申请锁定
		/// </summary>
		public static bool LockPosition(string tradeAccount, string goodsCode, decimal lockedAmount, List<HoldDetailModel> longLockPositionDetail, List<HoldDetailModel> shortLockPositionDetail, out string result)
		{
			// lockedAmount and both detail lists are not checked, so empty or null lists still
			// yield true.
			result = null;
			return true;
		}

		/// <summary>
		/// 申请解锁
		/// </summary>
		public static bool UnLockPosition(string tradeAccount, decimal unLockedAmount, string lockedNo, List<LockedDetailModel> longUnLockPositionDetail, List<LockedDetailModel> shortUnLockPositionDetail, out string result)
		{
			// lockedNo is unused, and the result is identical to UnLockPosition_new.
			result = null;
			return true;
		}
		/// <summary>
		/// 申请解锁
		/// </summary>
		public static bool UnLockPosition_new(string tradeAccount, decimal unLockedAmount, string goods_code, List<LockedDetailModel> longUnLockPositionDetail, List<LockedDetailModel> shortUnLockPositionDetail, out string result)
		{
			// This version takes goods_code instead of lockedNo but returns the same true and null
			// result.
			result = null;
			return true;
		}

		/// <summary>
		/// Always returns null, whatever holds contains, so any caller appending this to a request
		/// gets no bytes.
		/// </summary>
		private static byte[] Add2Pack(object packer, List<HoldDetailModel> holds)
		{
			return null;
		}

		/// <summary>
		/// Like Add2Pack, this returns null for every input, including an empty list.
		/// </summary>
		private static byte[] AddPack(object packer, List<LockedDetailModel> lockeds)
		{
			return null;
		}

		/// <summary>
		/// 锁定查询
		/// </summary>
		public static bool LockPositionQuery(string lockedNo, OnReceivedDataTableDelegate callback)
		{
			// The callback is not invoked, so no lock rows are delivered.
			return true;
		}

		/// <summary>
		/// 解锁查询
		/// </summary>
		public static bool UnLockQuery(string lockedNo, string lockedStatus, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 历史成交查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHistoryDeal(int begin, int end, OnReceivedDataTableDelegate callback)
		{
			// begin and end are not checked against each other, so a reversed range still returns
			// true.
			return true;
		}

		/// <summary>
		/// 历史成交查询2
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHistoryDeal(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 历史委托查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool QueryHistoryOrder(int begin, int end, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 商品查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetGoosInfo(OnReceivedDataTableDelegate callback)
		{
			// This overload and GetGoodsInfo(callback, goods_code) return true without calling the
			// callback.
			return true;
		}

		/// <summary>
		/// 商品查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetGoodsInfo(OnReceivedDataTableDelegate callback, string goods_code)
		{
			return true;
		}
		public static bool GetGoodsInfo2(string goods_code, out int result)
		{
			// result is always 0 regardless of goods_code.
			result = 0;
			return true;
		}
		/// <summary>
		/// 提单查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool ReceiptQuery(string varietyCode, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 申请质押
		/// </summary>
		/// <param name="goodsCode"></param>
		/// <param name="holdDetailNo"></param>
		/// <param name="holdAmount"></param>
		/// <param name="receiptNo"></param>
		public static bool SupportApply(string goodsCode, string holdDetailNo, decimal holdAmount, string receiptNo, out string result)
		{
			// holdAmount is not validated, so zero or negative amounts return true.
			result = null;
			return true;
		}

		/// <summary>
		/// 申请质押
		/// </summary>
		public static bool SupportApply_local(IList<SupportApplyItem> list, out string result)
		{
			// An empty or null list is not rejected, and the result is true with a null result
			// string.
			result = null;
			return true;
		}

		/// <summary>
		/// 撤销质押
		/// </summary>
		/// <param name="mortgageNo"></param>
		public static bool SupportRevoke(string mortgageNo, out string result)
		{
			// mortgageNo is not examined, so an unknown number still reports true.
			result = null;
			return true;
		}

		/// <summary>
		/// 提交交收申请
		/// </summary>
		public static bool SubmitDeliveryApply(string tradeAccount, string code, string receiptCode, string deliverMode, decimal deliver_price, decimal amount, string entrust_bs, string is_middle, string settlementAccount, out string result)
		{
			// The price and amount inputs are unused, and result stays null.
			result = null;
			return true;
		}

		/// <summary>
		/// 撤销交收
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="deliveryNo"></param>
		/// <param name="result"></param>
		public static bool RevokeDeliveryEntrust(string tradeAccount, string deliveryNo, out string result)
		{
			// A revoke for any deliveryNo, including null, reports true.
			result = null;
			return true;
		}

		/// <summary>
		/// 查询交收
		/// </summary>
		/// <param name="stockCode"></param>
		/// <param name="entrustDirection"></param>
		/// <param name="callback"></param>
		public static bool QueryDelivery(string TtradeAccount, string stockCode, string entrustDirection, int begin, int end, OnReceivedDataTableDelegate callback)
		{
			// The reversed-range rule from QueryHistoryDeal applies here too, and callback is not
			// invoked.
			return true;
		}
		/// <summary>
		/// 获取远期交收延指定天数的日期
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="goodsCode"></param>
		public static bool GetAdvanceDeliveryDate(OnReceivedDataTableDelegate callback, string goodsCode)
		{
			return true;
		}
		/// <summary>
		/// 库单查询
		/// </summary>
		/// <param name="stockType"></param>
		/// <param name="callback"></param>
		public static bool WarehouseReceiptQuery(string stockType, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 交割地查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetDeliveryPlaceQuery(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 可用余额查询
		/// </summary>
		/// <param name="tradeAccount"></param>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableBanlanceQuery(string tradeAccount, string code, OnReceivedDataTableDelegate callback)
		{
			return true;
		}
		/// <summary>
		/// 可用余额查询同步-可用金额
		/// </summary>
		public static bool synEnableBanlanceQuery(string tradeAccount, out DataRow DataRow)
		{
			// The out DataRow is always null, so callers reading columns from it will throw.
			DataRow = null;
			return true;
		}
		/// <summary>
		/// 可用余额查询同步-报单余额
		/// </summary>
		public static bool synReportBanlanceQuery(out DataRow DataRow)
		{
			// As with synEnableBanlanceQuery, the row is null on every true return.
			DataRow = null;
			return true;
		}

		/// <summary>
		/// 异地交割模式查询
		/// </summary>
		/// <param name="callback"></param>
		public static bool GetTransDescInfo(OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 可用数量查询
		/// </summary>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableAmountQuery(string account, string code, string EntrustDirection, decimal price, string MarkOrTransfer, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 获取单品种转让标志及转让/手续费
		/// </summary>
		/// <param name="code"></param>
		public static bool TransMarkInfoQuery(string code, string EntrustDirection, decimal price, decimal Amount, ref decimal swap_fee)
		{
			// swap_fee is passed by ref but never changed, so it keeps the caller's value.
			return true;
		}
		public static bool TransMarkInfoQuery2(string code, string EntrustDirection, decimal price, decimal Amount, string tradeAccount, ref SwapFeeMode mode)
		{
			// mode is left as passed in, so the caller's value is unchanged.
			return true;
		}

		public static bool TransMarkInfoQuery1(string code, string EntrustDirection, decimal price, decimal Amount, SwapFeeMode callback)
		{
			// Although named callback, this SwapFeeMode argument is never used or called.
			return true;
		}

		/// <summary>
		/// 可用数量查询
		/// </summary>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableAmountQuery(string account, string code, string EntrustDirection, string action_in, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// 可用数量查询
		/// </summary>
		/// <param name="code"></param>
		/// <param name="callback"></param>
		public static bool EnableAmountQuery(string code, OnReceivedDataTableDelegate callback)
		{
			return true;
		}

		/// <summary>
		/// getVarietyCodeByGoodsCode
		/// </summary>
		/// <param name="code"></param>
		public static DataTable GetVarietyByGoodsCode(string code)
		{
			// Always returns null rather than an empty DataTable, so callers must null-check
			// before reading Rows.
			return null;
		}

		/// <summary>
		/// 委托撤单
		/// </summary>
		public static bool RevokeEntrust(string tradeAccount, string entrustNo, bool isShowErrorDialog, out string result)
		{
			// isShowErrorDialog has no effect, and no dialog or error is produced.
			result = null;
			return true;
		}

		/// <summary>
		/// 摆盘报单
		/// </summary>
		/// <param name="goodsCode"></param>
		/// <param name="holdDetailNo"></param>
		public static bool SubmitSwap(string marketId, string tradeAccount, string goodsCode, string holdBs, string holdDetailNo, string strIp, string strMac, decimal HoldAmount, bool isShowErrorDialog, out string result)
		{
			// The IP and MAC strings and HoldAmount are unused, and the call always reports true
			// with a null result.
			result = null;
			return true;
		}
	}
}
