using System;

namespace Privirio.Continuous.T2.BizFacility
{
	/// <summary>
	/// 委托成功后的后续请求: 委托后的刷新由下单页自己发出, 这里没有别的请求要发
	/// </summary>
	public static class JY2XXX
	{
		/// <summary>
		/// count 为成功条数
		/// </summary>
		public static void RequestSuccess(Func<int> count)
		{
		}
	}
}
