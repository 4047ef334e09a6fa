/*
 * Places buy and sell orders through the order-side view models BuyBase and SellBase, and checks
 * them in today's orders and deals. It also checks that prices and goods outside the rules come
 * back refused with the server's text. Send loads a code into a side, sets the price and amount,
 * submits, and returns the order number cut from the success text.
 */
using System.Data;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.EntrustAll.ViewModel;
using Privirio.SpotSale.Main;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>003's buy and sell order sides against the trading server stand-in, after the host's login.</summary>
    [Collection("session")]
    public class EntrustAllTests
    {
        public EntrustAllTests()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
        }

        /// <summary>The two sides of BuyAndSellViewModel (which also holds 015's holdings, WPF types: not loadable here)
        /// send in their direction; the buy that crosses shows in today's deals (016's page).</summary>
        [Fact]
        public void BuyAndSellSidesPlaceOrdersInTheirDirectionAndAFillShowsInTodaysDeals()
        {
            // another user's sell, which the buy crosses
            Assert.True(T2Func.SubmitEntrust("100002", "600001", 10, 10m, "0", "", "2", out string sold), sold);
            // Buys 10 at 10, matching the 10 that the other account sells at 10 above, so this buy
            // fills.
            string buy = Send(new BuyBase(), "600001", 10m, 10);
            string sell = Send(new SellBase(), "600001", 10.50m, 20);

            DataTable orders = Answer.Of(cb => T2Func.QueryTodayOrder("", cb)).Table;
            DataRow b = Assert.Single(orders.Select("entrust_no = '" + buy + "'"));
            DataRow s = Assert.Single(orders.Select("entrust_no = '" + sell + "'"));
            // entrust_bs is "1" on the buy side and "2" on the sell side.
            Assert.Equal(("1", "600001", 10m), ((string)b["entrust_bs"], (string)b["prod_code"], (decimal)b["entrust_amount"]));
            Assert.Equal(("2", "600001", 20m), ((string)s["entrust_bs"], (string)s["prod_code"], (decimal)s["entrust_amount"]));

            DataRow deal = Assert.Single(Answer.Of(cb => Privirio.Trade.HangT2.T2Func.QueryTodayDeal(cb)).Table.Select("entrust_no = '" + buy + "'"));
            Assert.Equal((HostSession.SpotAccount, "1"), (deal["fund_account"], deal["entrust_bs"]));
        }

        [Fact]
        public void OrdersOutsideTheGoodsRulesAreRefusedWithTheServersText()
        {
            var buy = new BuyBase();
            buy.UpdataStock("600001", false);
            buy.Amount = 10;
            // 11.01 is above the goods' upper limit of 11, and 10.005 is finer than the 0.01 price
            // step; each refusal quotes the rule it broke.
            buy.Price = 11.01m;
            Assert.False(buy.SendEntrust(out string result));
            Assert.Contains("涨跌停价[9-11]", result);
            buy.Price = 10.005m;
            Assert.False(buy.SendEntrust(out result));
            Assert.Contains("最小变动价位[0.01]", result);

            // Goods 700001 lie outside the spot account's market, so the order is refused whatever
            // its price.
            buy.UpdataStock("700001", false);
            buy.Price = 3000m;
            Assert.False(buy.SendEntrust(out result));
            Assert.Contains("不在资金账号[" + HostSession.SpotAccount + "]的市场", result);
        }

        private static string Send(TwoEntrustBase side, string code, decimal price, int amount)
        {
            side.UpdataStock(code, false);
            side.Price = price;
            side.Amount = amount;
            Assert.True(side.SendEntrust(out string result), result);
            // The success text ends with the order number after a full-width colon.
            return result.Substring(result.IndexOf('：') + 1);
        }
    }
}
