/*
 * Gives the detail page account data and a visual tree search. PublicService returns the
 * continuous channel account, the logged-in user id and, after a synchronous query, an account's
 * available balance. FindVisualChildren walks the visual tree depth first and yields every
 * descendant of the requested type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using COM.Model;
using TORREBEX.Communication;

namespace Privirio.Continuous.Query
{
    public partial class PlanDetailed
    {
        /// <summary>
        /// 账户信息: 交易账户与用户, 可用资金
        /// </summary>
        private readonly PublicService publicService = new PublicService();

        private class PublicService
        {
            /// <summary>
            /// 市场的交易账户 (连续交易账号)
            /// </summary>
            public AccountModel GetTradeAccountInfo(string marketId)
            {
                // Every market id gets the same ContinuousChannel.Account.
                return new AccountModel { accountType = false, accountNo = ContinuousChannel.Account };
            }

            public string GetUserXt()
            {
                return GlobalData.UserId;
            }

            /// <summary>
            /// 账户的可用资金
            /// </summary>
            public AccountModel GetAccountInfo(string tradeAccount)
            {
                System.Data.DataTable dt;
                // The send result is not inspected; only the returned table decides the balance.
                ContinuousChannel.Send(305637, new Dictionary<string, object> { { "fund_account", tradeAccount } }, out dt);
                // Only the first row's enable_balance counts; no table or no rows gives 0.
                decimal enable = dt != null && dt.Rows.Count > 0 ? (decimal)dt.Rows[0]["enable_balance"] : 0m;
                return new AccountModel { accountType = false, accountNo = tradeAccount, AvailableSum = enable };
            }
        }

        /// <summary>
        /// 可视树中所有类型为 T 的后代
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            // A null parent yields nothing; the child count is read again on each pass.
            for (int i = 0; parent != null && i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                    yield return (T)child;
                // Recurses into each child after testing it, so a match is yielded before its own
                // descendants.
                foreach (T c in FindVisualChildren<T>(child))
                    yield return c;
            }
        }
    }
}
