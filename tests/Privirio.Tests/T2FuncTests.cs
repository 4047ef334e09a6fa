using System.Data;
using COM.Model;
using COM.XmlOperate;
using Galriro.SpotSale.T2;
using Privirio.Continuous.T2;
using Privirio.SpotSale.Main;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The T2 request layers (001, 007, 021) against the trading server stand-in, after the host's login.</summary>
    /// <remarks>In the "session" collection: the tests that set the session account run one at a time.</remarks>
    [Collection("session")]
    public class T2FuncTests
    {
        public T2FuncTests()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
        }

        /// <summary>015's today's orders (TodayOrderViewModel, WPF-typed): the fields it reads from the
        /// query's row, then its cancel (SendEntrust: a revoke) and its amend (a revoke and a new order) of that row.</summary>
        [Fact]
        public void TodayOrdersRowIsCancelledAndAmendedAsTheOrderPageSendsThem()
        {
            decimal frozen = Funds();
            Assert.True(T2Func.SubmitEntrust(HostSession.SpotAccount, "600002", 50, 19.50m, "0", "", "1", out string result), result);
            var (table, row) = TodayOrder(EntrustNo(result));
            Assert.Equal((19.50m, 50, "1"), (FormatterHelper.GetColDecimalValue(table, row, ExportSettingCons.EntrustPrice) / 100,
                FormatterHelper.GetColIntValue(table, row, ExportSettingCons.EntrustAmount), Text(table, row, ExportSettingCons.EntrustBS)));

            Assert.True(T2Func.SubmitRevoke(Text(table, row, ExportSettingCons.AccountCode), FormatterHelper.GetColIntValue(table, row, ExportSettingCons.OrderNo).ToString(),
                out result, Text(table, row, ExportSettingCons.CommodityNo)), result);
            (table, row) = TodayOrder(EntrustNo(result));
            Assert.Equal(50, FormatterHelper.GetColIntValue(table, row, ExportSettingCons.UnDoneAmount));
            Assert.Equal(frozen, Funds());

            Assert.True(T2Func.SubmitEntrust(HostSession.SpotAccount, "600002", 50, 19.50m, "0", "", "1", out result), result);
            (table, row) = TodayOrder(EntrustNo(result));
            T2Func.SubmitRevoke(Text(table, row, ExportSettingCons.AccountCode), FormatterHelper.GetColIntValue(table, row, ExportSettingCons.OrderNo).ToString(),
                out result, Text(table, row, ExportSettingCons.CommodityNo));
            Assert.True(T2Func.SubmitEntrust(HostSession.SpotAccount, "600002", 30, 19.60m, "3", "R", Text(table, row, ExportSettingCons.EntrustBS), out result), result);
            (table, row) = TodayOrder(EntrustNo(result));
            Assert.Equal((19.60m, 30), (FormatterHelper.GetColDecimalValue(table, row, ExportSettingCons.EntrustPrice) / 100,
                FormatterHelper.GetColIntValue(table, row, ExportSettingCons.EntrustAmount)));
            Assert.Equal(frozen + 588m * 1.001m, Funds());
        }

        [Fact]
        public void CrossingOrderFillsAndShowsInDealsAndHoldings()
        {
            string account = GlobalData.Account = HostSession.ContinuousAccount;
            decimal held = (decimal)Find(Ask(T2Service.QueryHold).Table, "prod_code", "700001")["current_amount"];

            Assert.True(T2Service.SubmitEntrust(account, "700001", "0", "1", 3000m, 40m, null, "", out string result), result);

            DataRow deal = Find(Ask(T2Service.QueryTodayDeal).Table, "entrust_no", EntrustNo(result));
            Assert.Equal(40m, deal["business_amount"]);
            Assert.Equal("200002", deal["opp_fund_account"]);
            Assert.Equal(held + 40m, Find(Ask(T2Service.QueryHold).Table, "prod_code", "700001")["current_amount"]);
        }

        [Fact]
        public void ARefusedListingOrderComesBackWithItsErrorNumber()
        {
            Assert.False(Privirio.Trade.HangT2.T2Func.SubmitHangEntrust(HostSession.SpotAccount, "600001", 0, 10m, "2", "1", "1", "", "", out string result, out int errorNo));
            Assert.NotEqual(0, errorNo);
            Assert.NotEmpty(result);
        }

        private static (DataTable, DataRow) TodayOrder(string entrustNo)
        {
            DataTable table = Ask(cb => T2Func.QueryTodayOrder(ExportSettingCons.ENTRUSTNO, cb)).Table;
            return (table, Find(table, ExportSettingCons.OrderNo, entrustNo));
        }

        private static string Text(DataTable table, DataRow row, string field)
        {
            return FormatterHelper.GetColStringValue(table, row, field);
        }

        private static (IT2ESBMessage Message, DataTable Table) Ask(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            return StandInRulesTests.Ask(send);
        }

        private static decimal Funds()
        {
            return (decimal)Ask(T2Func.QueryFunds).Table.Rows[0]["frozen_balance"];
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
