using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Model;
using COM.T2;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;

namespace Privirio.Trade.Query.Common
{
    /// <summary>
    /// T2 连接状态: 交易连接在, 交割直接申请 (否则为交割预约)
    /// </summary>
    public static class CheckT2Online
    {
        public static bool IsT2Online()
        {
            return TORREBEX.WPF.Core.UcfContext.T2 != null;
        }
    }

    /// <summary>
    /// T2 基础服务: 当前用户的交易账号
    /// </summary>
    public class T2BaseService
    {
        private static readonly T2BaseService service = new T2BaseService();

        public static T2BaseService GetT2BaseService()
        {
            return service;
        }

        /// <summary>用户的交易账号 (失败时为空表)</summary>
        public List<TradeAccountModel> GetTradeAccount()
        {
            T2Exception ex = null;
            string msg = string.Empty;
            DataTable dt = T2Operate.SyncSendT2(Galriro.SpotSale.T2.T2FuncCons.QueryGoodsAccount, "查询交易账号",
                new List<string> { "user_id", "prod_code" }, new List<object> { GlobalData.UserId, string.Empty }, ref ex, ref msg);
            if (dt == null)
                return new List<TradeAccountModel>();
            return dt.Rows.Cast<DataRow>().Select(r => new TradeAccountModel
            {
                TradeAccount = r["fund_account"].ToString(),
                StockHolderID = r["fund_account"].ToString(),
                MarketID = r["market_id"].ToString(),
            }).ToList();
        }
    }

    /// <summary>
    /// 提示框
    /// </summary>
    public static class MessageBoxX
    {
        public static MessageBoxResult Show(string msg)
        {
            return HsMessageBox.Show(msg);
        }

        public static MessageBoxResult Show(string msg, string caption)
        {
            return HsMessageBox.Show(msg, caption, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string msg, string caption, MessageBoxButton button)
        {
            return HsMessageBox.Show(msg, caption, button);
        }
    }
}
