/*
 * Turns hold-detail request objects into T2Service calls and wraps each outcome in HoldResponse.
 * The service's bool becomes Code and its out message becomes Msg. The single pledge makes one
 * call. The batch pledge tries every item and keeps only the items that succeeded. The batch
 * conversion and the revoke make one call per entry and stop at the first failure; entries sent
 * before it are not undone here.
 */
using System.Collections.Generic;
using System.Linq;
using COM.Model;
using Privirio.Continuous.T2;

namespace Privirio.Continuous.Query.ContinuousContract.HoldDetail
{
	/// <summary>
	/// 持有明细的质押/转换请求: 经 T2Service 发往连续交易账号 (质押 315196, 撤销质押 315197, 转换 313660); Code 0 为成功
	/// </summary>
	public static class HoldDetailHttpClient
	{
		/// <summary>
		/// 单笔质押
		/// </summary>
		public static HoldResponse<HoldSupportModel> PostApply(HoldDetailRequest request)
		{
			string result;
			bool ok = T2Service.SupportApply(request.goodsCode, request.holdDetailNo, request.holdAmount, request.receiptNo, out result);
			// Data is always null for a single pledge; only Code and Msg report the outcome.
			return new HoldResponse<HoldSupportModel>(ok, result, null);
		}

		/// <summary>
		/// 批量质押: 逐笔申请, 成功的各笔在 Data 中; 全部失败时 Code 为 -1
		/// </summary>
		public static HoldResponse<HoldSupportModel> PostApplyBatch(HoldBatchSupportRequest request)
		{
			var done = new List<HoldSupportModel>();
			string result = string.Empty;
			foreach (SupportItemRequest item in request.items)
			{
				// Every item uses the batch's shared receiptNo. A failed item does not stop the
				// loop, and result ends up holding the message of the last call, whether that call
				// succeeded or not.
				if (T2Service.SupportApply(item.goodsCode, item.holdDetailNo, item.holdAmount, request.receiptNo, out result))
				{
					done.Add(new HoldSupportModel { goodsCode = item.goodsCode, holdDetailNo = item.holdDetailNo, holdAmount = item.holdAmount });
				}
			}
			// An empty items array gives Code -1 with an empty message.
			return new HoldResponse<HoldSupportModel>(done.Count > 0, result, done.ToArray());
		}

		/// <summary>
		/// 批量转换/转临时: 每笔按持有明细号 (即商品) 报摆盘单, 数量为转换与转临时之和
		/// </summary>
		public static HoldResponse<HoldSupportModel> PostApplyBatch(HoldBatchApplyRequest request)
		{
			string result = string.Empty;
			foreach (ApplyItemRequest item in request.items)
			{
				// The item's HoldDetailNo is passed in both code positions. The quantity is the
				// sum of the two amounts, e.g. HandleAmt 3 plus HandleTemporaryAmt 2 sends 5.
				if (!T2Service.SubmitSwap("2", T2Service.Account, item.HoldDetailNo, "1", item.HoldDetailNo, "", "", item.HandleAmt + item.HandleTemporaryAmt, false, out result))
				{
					return new HoldResponse<HoldSupportModel>(false, result, null);
				}
			}
			// Reached only when every item succeeded or when items is empty. Msg then carries the
			// last call's message, or an empty string.
			return new HoldResponse<HoldSupportModel>(true, result, null);
		}

		/// <summary>
		/// 撤销质押: 质押编号列表 (["no1","no2"])
		/// </summary>
		public static HoldResponse<HoldSupportModel> PostRevoke(HoldMortgageRequest request)
		{
			string result = string.Empty;
			// Parses e.g. ["A1", "B2"] as follows: the brackets are stripped, the text is split on
			// commas, and spaces and quotes are trimmed, giving A1 and B2. Empty pieces are
			// dropped, so "[]" sends nothing and returns Code 0.
			foreach (string no in request.mortgageNoList.Trim('[', ']').Split(',').Select(s => s.Trim().Trim('"')).Where(s => s.Length > 0))
			{
				if (!T2Service.SupportRevoke(no, out result))
				{
					return new HoldResponse<HoldSupportModel>(false, result, null);
				}
			}
			return new HoldResponse<HoldSupportModel>(true, result, null);
		}
	}

	/// <summary>
	/// 应答: Code 0 成功, Msg 服务端信息, Data 成功的各笔
	/// </summary>
	public class HoldResponse<T>
	{
		public HoldResponse(bool ok, string msg, T[] data)
		{
			// Code is only ever 0 or -1.
			Code = ok ? 0 : -1;
			Msg = msg;
			Data = data;
		}

		public int Code { get; private set; }

		public string Msg { get; private set; }

		public T[] Data { get; private set; }
	}

	public class HoldDetailRequest
	{
		public HoldDetailRequest(string goodsCode, string holdDetailNo, decimal holdAmount, string receiptNo)
		{
			this.goodsCode = goodsCode;
			this.holdDetailNo = holdDetailNo;
			this.holdAmount = holdAmount;
			this.receiptNo = receiptNo;
		}

		public string goodsCode { get; private set; }

		public string holdDetailNo { get; private set; }

		public decimal holdAmount { get; private set; }

		public string receiptNo { get; private set; }
	}

	public class SupportItemRequest
	{
		public string goodsCode { get; set; }

		public string holdDetailNo { get; set; }

		public decimal holdAmount { get; set; }
	}

	public class HoldBatchSupportRequest
	{
		public HoldBatchSupportRequest(SupportItemRequest[] items, string receiptNo)
		{
			this.items = items;
			this.receiptNo = receiptNo;
		}

		public SupportItemRequest[] items { get; private set; }

		public string receiptNo { get; private set; }
	}

	public class ApplyItemRequest
	{
		public string HoldDetailNo { get; set; }

		public int HandleAmt { get; set; }

		public int HandleTemporaryAmt { get; set; }

		public string TransReasonType { get; set; }
	}

	public class HoldBatchApplyRequest
	{
		public HoldBatchApplyRequest(ApplyItemRequest[] items)
		{
			this.items = items;
		}

		public ApplyItemRequest[] items { get; private set; }
	}

	public class HoldMortgageRequest
	{
		public HoldMortgageRequest(string mortgageNoList, string userId, string ip, string mac)
		{
			this.mortgageNoList = mortgageNoList;
			this.userId = userId;
			this.ip = ip;
			this.mac = mac;
		}

		public string mortgageNoList { get; private set; }

		public string userId { get; private set; }

		public string ip { get; private set; }

		public string mac { get; private set; }
	}

	/// <summary>
	/// 质押成功的一笔
	/// </summary>
	public class HoldSupportModel
	{
		public string goodsCode { get; set; }

		public string holdDetailNo { get; set; }

		public decimal holdAmount { get; set; }

		/// <summary>
		/// 成功各笔的摘要: 商品 数量
		/// </summary>
		public static string BuildSuccessSummary(HoldSupportModel[] data)
		{
			// E.g. G1 with 10 and G2 with 5.5 give "G1 10; G2 5.5". Null or empty data gives an
			// empty string.
			return data == null ? string.Empty : string.Join("; ", data.Select(d => d.goodsCode + " " + d.holdAmount));
		}
	}
}
