using System;
using COM.Model;

namespace Privirio.Continuous.T2.Trade.Data
{
	/// <summary>
	/// 应答状态
	/// </summary>
	public enum EnumT2Status
	{
		Success = 0,
		Fail = 1
	}

	/// <summary>
	/// 买卖方向 (值为 T2 的 entrust_bs)
	/// </summary>
	public enum EntrustDirection
	{
		Buy = 1,
		Sell = 2
	}

	/// <summary>
	/// 价格类型
	/// </summary>
	public enum SysPriceType
	{
		Limit = 0,
		Market = 1
	}

	/// <summary>
	/// 委托应答
	/// </summary>
	public class JY2001MX
	{
		public EnumT2Status entrustSystatus { get; set; }

		/// <summary>
		/// 应答信息: 成功时含委托号, 失败时为错误信息
		/// </summary>
		public string Info { get; set; }
	}

	/// <summary>
	/// 委托下单 (JY2001): 经 T2Service.SubmitEntrust 报单
	/// </summary>
	public class JY2001Cls
	{
		public JY2001Cls(string token)
		{
		}

		/// <summary>
		/// 报单; direction 与 priceType 为 EntrustDirection / SysPriceType 的名称. 报单功能只收限价, 市价单以所给价格报出
		/// </summary>
		public JY2001MX QueryEntrust(string userCode, string marketCode, string code, string direction, string priceType, decimal price, decimal amount)
		{
			string bs = ((int)(EntrustDirection)Enum.Parse(typeof(EntrustDirection), direction)).ToString();
			string result;
			bool ok = T2Service.SubmitEntrust(userCode, code, "0", bs, price, amount, null, string.Empty, out result);
			return new JY2001MX { entrustSystatus = ok ? EnumT2Status.Success : EnumT2Status.Fail, Info = result };
		}
	}
}
