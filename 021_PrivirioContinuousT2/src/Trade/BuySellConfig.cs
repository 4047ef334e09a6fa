using System.Collections.Generic;
using COM.Model;
using Privirio.Continuous.T2;
using Privirio.Continuous.T2.Trade.Data;

namespace Privirio.Continuous.Config
{
	/// <summary>
	/// 买卖业务配置: 每个业务号 (BizId) 的方向与价格类型
	/// </summary>
	public static class BuySellConfig
	{
		/// <summary>限价买入</summary>
		public const int Buy = 0;

		/// <summary>限价卖出</summary>
		public const int Sell = 1;

		/// <summary>
		/// 业务号 → EntrustDirection
		/// </summary>
		public static readonly Dictionary<int, int> directDic = new Dictionary<int, int>
		{
			{ Buy, (int)EntrustDirection.Buy },
			{ Sell, (int)EntrustDirection.Sell },
		};

		/// <summary>
		/// 业务号 → SysPriceType
		/// </summary>
		public static readonly Dictionary<int, int> isLimitDic = new Dictionary<int, int>
		{
			{ Buy, (int)SysPriceType.Limit },
			{ Sell, (int)SysPriceType.Limit },
		};

		/// <summary>
		/// 业务号已配置
		/// </summary>
		public static bool CheckEntrust(int bizId, EntrustInfoModel entrust)
		{
			return directDic.ContainsKey(bizId);
		}
	}

	/// <summary>
	/// 交易用户
	/// </summary>
	public class TradeUser
	{
		public string Token { get; set; }

		/// <summary>交易账号</summary>
		public string UserCode { get; set; }

		/// <summary>市场号</summary>
		public string MarketCode { get; set; }
	}

	/// <summary>
	/// 账户配置: 主用户为会话用户与其连续交易账号
	/// </summary>
	public static class AccountConfig
	{
		public static TradeUser primaryUser
		{
			get { return new TradeUser { Token = GlobalData.UserId, UserCode = T2Service.Account, MarketCode = "2" }; }
		}
	}
}
