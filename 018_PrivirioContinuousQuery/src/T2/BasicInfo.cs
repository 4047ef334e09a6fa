/*
 * Enumerations for the lock page plus a few continuous-trading helpers. BasicInfo passes through
 * the trader's account and user id from T2Service and GlobalData, and returns fixed market ids.
 * RelationTrader is a control that fetches the user's related accounts and lists them while it is
 * being built. LockModel is a lock row that can turn its numeric status into its description text.
 */
using System.Windows.Controls;
using System;
using System.Linq;
using COM.Model;
using COM.TQ;
using TORREBEX.Communication;

namespace Privirio.Continuous.T2.Enum
{
	/// <summary>
	/// 锁定来源
	/// </summary>
	public enum LockFromOptionEnum
	{
		买方锁定备货量,
		卖方锁定备货量,
	}

	/// <summary>
	/// 锁定页的输入块
	/// </summary>
	public enum FunctionalBlockEnum
	{
		无,
		采购预计交收量,
		标的,
		销售预计交收量,
		预计交收量,
	}
}

namespace Privirio.Continuous.T2.Model
{
	/// <summary>
	/// 连续交易的交易员信息: 交易账号 (连续交易账号), 用户, 采购与销售市场 (连续交易市场 2)
	/// </summary>
	public static class BasicInfo
	{
		/// <summary>
		/// Read on every access, so it follows any later change to T2Service.Account.
		/// </summary>
		public static string TradeAccount
		{
			get { return T2Service.Account; }
		}

		public static string UserID
		{
			get { return GlobalData.UserId; }
		}

		/// <summary>
		/// The purchase and sale market ids both return the same fixed "2".
		/// </summary>
		public static string PMarketID
		{
			get { return "2"; }
		}

		public static string SMarketID
		{
			get { return "2"; }
		}
	}

	/// <summary>
	/// 关联交易员: 用户的关联交易账户 (314586)
	/// </summary>
	public class RelationTrader : UserControl
	{
		public RelationTrader(string userAccount)
		{
			var list = new ListBox { MinWidth = 200, MinHeight = 80 };
			System.Data.DataTable dt;
			// The query runs synchronously in the constructor, so creating the control waits for
			// the answer. fund_account is sent explicitly as null alongside user_id.
			ContinuousChannel.Send(T2FuncCons.GetRelationAccount, new System.Collections.Generic.Dictionary<string, object> { { "fund_account", null }, { "user_id", userAccount } }, out dt);
			if (dt != null)
			{
				foreach (System.Data.DataRow r in dt.Rows)
				{
					// Each item is a plain string made of the account, two spaces and the client
					// name, for example "A1  Wang".
					list.Items.Add(r["fund_account"] + "  " + r["client_name"]);
				}
			}
			Content = list;
		}
	}

	/// <summary>
	/// 锁单 (持仓锁定页所列的锁定)
	/// </summary>
	public class LockModel
	{
		public string LockNo { get; set; }
		public string TradeAccount { get; set; }
		public string GoodsCode { get; set; }
		public string GoodsName { get; set; }
		/// <summary>买方/卖方</summary>
		public string LockType { get; set; }
		public decimal LockAmount { get; set; }
		/// <summary>仍锁定的数量</summary>
		public decimal? CanLockQty { get; set; }
		public string Status { get; set; }
		public string LockTime { get; set; }

		/// <summary>锁定状态的文字</summary>
		public string GetStatusMemo()
		{
			int code;
			// Returns the raw Status text when it is not an integer or not a defined LockedStatus
			// value; otherwise it returns the description key whose Value equals the code.
			return int.TryParse(Status, out code) && System.Enum.IsDefined(typeof(LockedStatus), code)
				? EnumHelper.GetDescriptions(typeof(LockedStatus)).First(d => d.Value == code).Key : Status;
		}
	}
}
