using System.Data;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.EntrustAll.ViewModel;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>003's buy and sell order sides against the trading server stand-in.</summary>
    [Collection("session")]
    public class EntrustAllTests
    {
        public EntrustAllTests()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void BuyAndSellSidesPlaceOrdersInTheirDirection()
        {
            // the two sides of BuyAndSellViewModel (which also holds 015's holdings, WPF types: not loadable here)
            var spotBuy = new BuyBase();
            spotBuy.UpdataStock("600002", false);
            spotBuy.Price = 18.10m;
            spotBuy.Amount = 10;
            Assert.True(spotBuy.SendEntrust(out string buy), buy);
            var spotSell = new SellBase();
            spotSell.UpdataStock("600001", false);
            spotSell.Price = 10.50m;
            spotSell.Amount = 20;
            Assert.True(spotSell.SendEntrust(out string sell), sell);

            var orders = new TaskCompletionSource<DataTable>();
            Assert.True(T2Func.QueryTodayOrder("", (m, t) => orders.TrySetResult(t)));
            Assert.True(orders.Task.Wait(5000));
            DataRow b = Assert.Single(orders.Task.Result.Select("entrust_no = '" + buy.Substring(buy.IndexOf('：') + 1) + "'"));
            DataRow s = Assert.Single(orders.Task.Result.Select("entrust_no = '" + sell.Substring(sell.IndexOf('：') + 1) + "'"));
            Assert.Equal(("1", "600002", 10m), ((string)b["entrust_bs"], (string)b["prod_code"], (decimal)b["entrust_amount"]));
            Assert.Equal(("2", "600001", 20m), ((string)s["entrust_bs"], (string)s["prod_code"], (decimal)s["entrust_amount"]));
        }
    }
}
