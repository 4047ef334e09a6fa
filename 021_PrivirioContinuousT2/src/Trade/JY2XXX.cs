using System;

namespace Privirio.Continuous.T2.BizFacility
{
	/// <summary>
	/// 委托成功后的通知: 订阅者 (查询视图模型) 据此重新查询
	/// </summary>
	public static class JY2XXX
	{
		/// <summary>
		/// 成功条数
		/// </summary>
		public static event Action<int> Succeeded;

		public static void RequestSuccess(Func<int> count)
		{
			int n = count();
			Action<int> handler = Succeeded;
			if (handler != null)
			{
				handler(n);
			}
		}
	}
}
