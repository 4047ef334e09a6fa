using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace Privirio.Continuous.T2.Trade
{
	/// <summary>
	/// 下单页的查询表格: 页面按 T2FuncCons.Dg* 名登记表格, 查询 (连续交易账号) 的应答放入该表格
	/// </summary>
	public class QueryHolder
	{
		private static readonly QueryHolder instance = new QueryHolder();

		private readonly Dictionary<string, ItemsControl> grids = new Dictionary<string, ItemsControl>();

		public static QueryHolder Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// 查询页签已打开 (资金页签时为否)
		/// </summary>
		public bool QueryPanelOpened { get; set; }

		/// <summary>
		/// 登记表格
		/// </summary>
		public static void Register(string name, ItemsControl grid)
		{
			instance.grids[name] = grid;
		}

		/// <summary>
		/// 表格都已登记: 可以查询
		/// </summary>
		public static void SetGridEnableAfter()
		{
			foreach (ItemsControl grid in instance.grids.Values)
			{
				grid.IsEnabled = true;
			}
		}

		/// <summary>
		/// 可撤委托 (actionIn 1) 放入撤单表格
		/// </summary>
		public static bool GetQueryRevoke(int actionIn)
		{
			return T2Service.QueryTodayOrder(Fill(T2FuncCons.DgTodayRevokeOrder), actionIn);
		}

		/// <summary>
		/// 当日委托
		/// </summary>
		public static bool GetQueryAsk()
		{
			return T2Service.QueryTodayOrder(Fill(T2FuncCons.DgTodayOrder), 0);
		}

		/// <summary>
		/// 当日成交
		/// </summary>
		public static bool GetQueryDeal()
		{
			return T2Service.QueryTodayDeal(Fill(T2FuncCons.DgTodayDeal));
		}

		/// <summary>
		/// 应答放入名为 name 的表格 (界面线程)
		/// </summary>
		internal static TORREBEX.Communication.OnReceivedDataTableDelegate Fill(string name)
		{
			return (msg, dt) =>
			{
				ItemsControl grid;
				if (instance.grids.TryGetValue(name, out grid))
				{
					grid.Dispatcher.BeginInvoke(new Action(() => grid.ItemsSource = dt == null ? null : dt.DefaultView));
				}
			};
		}
	}

	/// <summary>
	/// 交易状态机: 资金查询
	/// </summary>
	public static class TradeApiFSM
	{
		/// <summary>
		/// 可用资金 (连续交易账号) 的显示: 最近打开的下单页 (如登记的表格)
		/// </summary>
		public static Action<decimal> BalanceUpdated;

		/// <summary>
		/// 资金查询: 应答放入资金表格, 可用资金通知 BalanceUpdated
		/// </summary>
		public static bool GetAccountBalance()
		{
			TORREBEX.Communication.OnReceivedDataTableDelegate fill = QueryHolder.Fill(T2FuncCons.DgAsset);
			return T2Service.QueryAsset(string.Empty, (msg, dt) =>
			{
				fill(msg, dt);
				Action<decimal> handler = BalanceUpdated;
				if (dt != null && dt.Rows.Count > 0 && handler != null)
				{
					handler(Convert.ToDecimal(dt.Rows[0]["enable_balance"]));
				}
			});
		}
	}
}
