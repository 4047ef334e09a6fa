using COM.Model;
using Privirio.Continuous.T2;
using TORREBEX.Communication;

namespace DataBaseOperate
{
	/// <summary>
	/// 委托数据请求: 当日委托 (TS100221) 与撤单 (TS30007), 经 T2Service 发往连续交易账号
	/// </summary>
	public static class EntrustData
	{
		/// <summary>
		/// 当日委托查询; 应答交给 callback
		/// </summary>
		public static bool TS100221(string date, bool allUser, OnReceivedDataTableDelegate callback)
		{
			// 应答交回发起查询的线程 (界面线程), 列表在其上更新
			System.Threading.SynchronizationContext caller = System.Threading.SynchronizationContext.Current;
			return T2Service.QueryTodayOrder(caller == null ? callback : (m, t) => caller.Post(_ => callback(m, t), null), 0);
		}

		/// <summary>
		/// 撤单: 委托号为 bf1
		/// </summary>
		public static bool TS30007(EntrustInfoModel entrust, out string result)
		{
			return T2Service.RevokeEntrust(T2Service.Account, entrust.bf1, false, out result);
		}
	}
}
