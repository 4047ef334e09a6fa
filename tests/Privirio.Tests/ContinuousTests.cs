using System.Data;
using COM.Fun;
using COM.Model;
using DataBaseOperate;
using Privirio.Continuous.T2;
using Privirio.SpotSale.Main;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>Continuous orders (005/011/022's pages to 021's T2Service): the cancel list, deals and holdings, after the host's login.</summary>
    [Collection("session")]
    public class ContinuousTests
    {
        public ContinuousTests()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
        }

        /// <summary>An order of a decimal amount (PgSell's 1/2 of 104 is 52.00) shows in the cancel list with the whole
        /// numbers its cancel parses, and is cancelled once; an unknown code is refused with the server's text.</summary>
        [Fact]
        public void OrderShowsInTheCancelListAndIsCancelledOnce()
        {
            Assert.False(T2Service.SubmitEntrust(T2Service.Account, "799999", "0", "2", 10m, 1m, null, "", out string result));
            Assert.Contains("799999", result);

            Assert.True(T2Service.SubmitEntrust(T2Service.Account, "700001", "0", "1", 2750m, 104 * 0.50m, null, "", out result), result);
            string no = result.Substring(result.IndexOf('：') + 1);
            DataTable orders = Answer.Of(cb => EntrustData.TS100221("", true, cb)).Table;
            Assert.Equal(HostSession.ContinuousAccount, orders.Select("bf1 = '" + no + "'").Single()["fund_account"]);
            EntrustInfoModel order = CommonBusinessService.StaticDatatableToList<EntrustInfoModel>(orders, 0).Single(o => o.bf1 == no);
            Assert.Equal(("1", "52", "0"), (order.Entst_Bs, order.Ex10, order.BargainAmount));

            Assert.True(EntrustData.TS30007(order, out result), result);
            Assert.False(EntrustData.TS30007(order, out result));
            Assert.Contains("不能撤单", result);
        }

        [Fact]
        public void CrossingOrderFillsAndShowsInDealsAndHoldings()
        {
            decimal held = (decimal)Find(Answer.Of(T2Service.QueryHold).Table, "prod_code", "700001")["current_amount"];

            // crosses the resting sell of 200002 at 3000
            Assert.True(T2Service.SubmitEntrust(T2Service.Account, "700001", "0", "1", 3000m, 40m, null, "", out string result), result);

            DataRow deal = Find(Answer.Of(T2Service.QueryTodayDeal).Table, "entrust_no", result.Substring(result.IndexOf('：') + 1));
            Assert.Equal((HostSession.ContinuousAccount, 40m, "200002"), (deal["fund_account"], deal["business_amount"], deal["opp_fund_account"]));
            Assert.Equal(held + 40m, Find(Answer.Of(T2Service.QueryHold).Table, "prod_code", "700001")["current_amount"]);
        }

        private static DataRow Find(DataTable table, string field, string value)
        {
            return Assert.Single(table.Select(field + " = '" + value + "'"));
        }
    }
}
