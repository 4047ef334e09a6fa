using System.Data;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.Continuous.T2;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The T2 request layers (001, 007, 021) against the trading server stand-in.</summary>
    /// <remarks>In the "session" collection: the tests that set the session account run one at a time.</remarks>
    [Collection("session")]
    public class T2FuncTests
    {
        public T2FuncTests()
        {
            GlobalData.Account = "S100001";
            GlobalData.UserId = "u001";
        }

        [Fact]
        public void OrderAppearsInTodayOrdersWithFundsFrozen()
        {
            decimal frozen = Funds("frozen_balance");
            Assert.True(T2Func.SubmitEntrust("S100001", "600002", 100, 19.00m, "0", "", "1", out string result), result);

            DataRow order = Find(Ask(cb => T2Func.QueryTodayOrder("", cb)).Table, "entrust_no", EntrustNo(result));
            Assert.Equal("2", order["entrust_status"]);
            Assert.Equal(frozen + 1900m * 1.001m, Funds("frozen_balance"));
        }

        [Fact]
        public void CancelReleasesTheFreezeAndASecondCancelIsRefused()
        {
            decimal frozen = Funds("frozen_balance");
            Assert.True(T2Func.SubmitEntrust("S100001", "600002", 50, 19.50m, "0", "", "1", out string result), result);
            string no = EntrustNo(result);

            Assert.True(T2Func.SubmitRevoke("S100001", no, out result, "600002"), result);
            Assert.Equal(frozen, Funds("frozen_balance"));
            Assert.False(T2Func.SubmitRevoke("S100001", no, out result, "600002"));
            Assert.Contains("不能撤单", result);
        }

        [Fact]
        public void CrossingOrderFillsAndShowsInDealsAndHoldings()
        {
            GlobalData.Account = "200001";
            decimal held = (decimal)Find(Ask(T2Service.QueryHold).Table, "prod_code", "700001")["current_amount"];

            Assert.True(T2Service.SubmitEntrust("200001", "700001", "0", "1", 3000m, 40m, null, "", out string result), result);

            DataRow deal = Find(Ask(T2Service.QueryTodayDeal).Table, "entrust_no", EntrustNo(result));
            Assert.Equal(40m, deal["business_amount"]);
            Assert.Equal("200002", deal["opp_fund_account"]);
            Assert.Equal(held + 40m, Find(Ask(T2Service.QueryHold).Table, "prod_code", "700001")["current_amount"]);
        }

        [Fact]
        public void QueryOnAnEmptyAccountReturnsNoRows()
        {
            GlobalData.Account = "100009";
            var answer = Ask(cb => T2Func.QueryHold("", cb, 0));
            Assert.True(answer.Message.IsSuccess);
            Assert.Empty(answer.Table.Rows);
        }

        [Fact]
        public void BadRequestsComeBackAsErrorsToShow()
        {
            Assert.False(T2Func.SubmitEntrust("S100001", "699999", 100, 10m, "0", "", "1", out string result));
            Assert.Contains("699999", result);

            Assert.False(Privirio.Trade.HangT2.T2Func.SubmitHangEntrust("S100001", "600001", 0, 10m, "2", "1", "1", "", "", out result, out int errorNo));
            Assert.NotEqual(0, errorNo);
            Assert.Contains("数量", result);
        }

        private static (IT2ESBMessage Message, DataTable Table) Ask(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            var answer = new TaskCompletionSource<(IT2ESBMessage, DataTable)>();
            Assert.True(send((m, t) => answer.TrySetResult((m, t))));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }

        private static decimal Funds(string field)
        {
            return (decimal)Ask(T2Func.QueryFunds).Table.Rows[0][field];
        }

        private static DataRow Find(DataTable table, string field, string value)
        {
            return Assert.Single(table.Select(field + " = '" + value + "'"));
        }

        private static string EntrustNo(string result)
        {
            return result.Substring(result.IndexOf('：') + 1);
        }
    }
}
