/*
 * Helpers for the frozen-withdrawal flow. CreditParseModel checks a send result and shows an
 * information box on failure. ComFunc loads a product's pledge records from function 315198 into
 * HoldDetailModel rows; its other two helpers return a fixed value or their input unchanged.
 * HSPublicFunction and QueryDialog wrap WPF message boxes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Model;
using COM.XmlOperate;
using Privirio.Continuous.T2.Com.ComEnum;
using TORREBEX.Communication;

namespace Privirio.Continuous.T2.Com.ComEnum
{
	/// <summary>
	/// 内部服务的交易类型: 冻结支取的确认
	/// </summary>
	public enum InnerTradeType
	{
		PledgeCheck = 2,
	}
}

namespace Privirio.Continuous.T2.Com.ComModel
{
	/// <summary>
	/// 协同交易应答的判断
	/// </summary>
	public static class CreditParseModel
	{
		/// <summary>
		/// 返回值与应答包均为成功; 否则提示 (前缀 + 应答错误信息)
		/// </summary>
		public static bool bCommSucc(int result, SendPackage receive, string text)
		{
			// Success needs all three conditions: result 0, a package, and ErrorNo 0. On failure
			// the box shows the package's ErrorInfo, or the numeric result when there is no
			// package; for example, text "Apply" with result -1 and no package shows "Apply: -1".
			if (result == 0 && receive != null && receive.ErrorNo == 0)
			{
				return true;
			}
			Com.ComBusmanage.HSPublicFunction.ShowInformation(text + ": " + (receive == null ? result.ToString() : receive.ErrorInfo));
			return false;
		}
	}
}

namespace Privirio.Continuous.T2.Com.ComBusmanage
{
	/// <summary>
	/// 冻结支取的业务函数
	/// </summary>
	public static class ComFunc
	{
		/// <summary>
		/// 商品的冻结 (质押) 记录 (质押列表 315198): 均为导入件, 冻结中 (子状态 2)
		/// </summary>
		public static List<HoldDetailModel> GetSupportApplyInfo(string prodCode)
		{
			DataTable dt;
			ContinuousChannel.Send(315198, new Dictionary<string, object> { { "prod_code", prodCode } }, out dt);
			// A null table gives an empty list. (decimal)r["amount"] needs the column to hold a
			// boxed decimal; any other type or DBNull throws InvalidCastException. Every row is
			// marked as imported, with child status 2 and the Entrust biz type, whatever its
			// columns hold.
			return dt == null ? new List<HoldDetailModel>() : dt.Rows.Cast<DataRow>().Select(r => new HoldDetailModel
			{
				prodcode = r["prod_code"].ToString(),
				holdamount = (decimal)r["amount"],
				cusacct = r["fund_account"].ToString(),
				accno = r["serial_no"].ToString(),
				accseq = r["hold_detail_no"].ToString(),
				holddate = r["init_date"].ToString(),
				operatetime = r["init_time"].ToString(),
				remark = r["receipt_no"].ToString(),
				importflag = 1,
				freezeunfrozenchildstatus = 2,
				cogntype = (int)enumBizType.Entrust,
			}).ToList();
		}

		/// <summary>
		/// 所选记录作为 INRPINFO 结构
		/// </summary>
		public static List<HoldDetailModel> SetBusiSubIndexStruct(List<HoldDetailModel> list)
		{
			// Returns the same list instance, so changes made through the result also show in the
			// caller's list.
			return list;
		}

		/// <summary>
		/// 业务方式对应的内部交易类型
		/// </summary>
		public static InnerTradeType GetInnerTradetype(enumBizType bizType)
		{
			// Every call gives PledgeCheck, whatever bizType is passed.
			return InnerTradeType.PledgeCheck;
		}
	}

	public static class HSPublicFunction
	{
		public static void ShowInformation(string text)
		{
			// Without a running WPF Application, nothing is shown and the text is dropped.
			if (Application.Current != null)
			{
				MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}
	}

	/// <summary>
	/// 确认对话框: 确定返回 true
	/// </summary>
	public class QueryDialog
	{
		private readonly string title;
		private readonly string text;

		public QueryDialog(string title, string text)
		{
			this.title = title;
			this.text = text;
		}

		public bool? ShowDialog()
		{
			// Returns true only for OK; Cancel or closing the box gives false, never null, even
			// though the return type is nullable.
			return MessageBox.Show(text, title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
		}
	}
}
