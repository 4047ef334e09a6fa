using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.EntrustAll.Model;
using Privirio.SpotSale.EntrustAll.ViewModel;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>003's financing page view model against the financing web service stand-in and the trading stand-in.</summary>
    [Collection("session")]
    public class FinanceTests
    {
        public FinanceTests()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void CancelCommandWithdrawsTheOrderOfTheRow()
        {
            // an open buy below the best ask rests in the book; the page's cancel hands its row to CancelCmd
            Assert.True(T2Func.SubmitEntrust(Privirio.SpotSale.Main.HostSession.SpotAccount, "600001", 5, 9.10m, "26", "0", "1", out string placed), placed);
            string no = placed.Substring(placed.IndexOf('：') + 1);
            var vm = new FinanceViewModel();
            vm.CancelCmd.Execute(new Stock { InitOrderNumber = no, MarketId = "1" });

            string status = null;
            for (int i = 0; i < 50 && status != "6"; i++)
            {
                Thread.Sleep(100);
                var orders = new TaskCompletionSource<DataTable>();
                Assert.True(T2Func.QueryTodayOrder("", (m, t) => orders.TrySetResult(t)));
                Assert.True(orders.Task.Wait(5000));
                status = (string)Assert.Single(orders.Task.Result.Select("entrust_no = '" + no + "'"))["entrust_status"];
            }
            Assert.Equal("6", status);
        }

        /// <summary>The 10 s timer that every submit starts leaves the label and term index as it is (MsgHandle reads
        /// ListLabel[Counter - 1] on the next quote).</summary>
        [Fact]
        public void SubmitTimerTickKeepsTheLabelIndex()
        {
            var vm = new FinanceViewModel();
            Set(vm, "marketId", "1");
            vm.Counter = 1;
            typeof(FinanceViewModel).GetMethod("CallbackTimer", Private).Invoke(vm, new object[] { null, null });
            Assert.Equal(1, vm.Counter);
        }

        /// <summary>A quote keeps the price quoted, and the amount and cost count each unit's price, deposit share
        /// and fee once.</summary>
        [Fact]
        public void QuotePriceAmountAndCostFollowTheGoods()
        {
            var vm = new FinanceViewModel();
            Set(vm, "marketId", "9");
            Set(vm, "isEnableEvents", true);
            Set(vm, "maxPrice", 100m);
            vm.Amount = 5m;
            typeof(FinanceViewModel).GetMethod("UpdateUI", Private).Invoke(vm, new object[] { new Stock { prodCode = "X1", marketId = "9", bid1 = "10", ask1 = "11", last = "10", priceStep = "0.5" }, false });
            Assert.Equal((11m, 0m), (vm.Price, vm.Amount));

            // all that the server balance buys at 10 a unit
            Set(vm, "tradeStock", new Stock { serverBalance = 1000m });
            vm.Price = 10m;
            vm.CanUseBalance = 10000m;
            vm.QuickAmountCmd.Execute("ALL");
            Assert.Equal(100m, vm.Amount);

            // the max-buy reply's cost: 10 units of 100 with a 10% deposit share
            Set(vm, "tradeStock", new Stock { cashDeposit = 0.1m });
            vm.Price = 100m;
            vm.Amount = 10m;
            var reply = new DataTable();
            foreach (var c in new[] { "fundcanbuy", "fee_rate_list", "g_buyjsj", "price", "g_fundcanbuyafterrzl" }) reply.Columns.Add(c);
            reply.Rows.Add("5000", "", "100", "100", "0");
            var msg = new T2ESBMessage(0);
            msg.SetAnswer(0, "", reply);
            typeof(FinanceViewModel).GetMethod("CallbackMaxbuy", Private).Invoke(vm, new object[] { msg, reply });
            Assert.Equal(1100m, vm.Balance);
        }

        /// <summary>An order is sent in whole hundredths of the price the user entered, which stays as entered for the next one.</summary>
        [Fact]
        public void SentOrdersLeaveThePriceAsEntered()
        {
            var vm = new FinanceViewModel();
            Set(vm, "marketId", "9");
            Set(vm, "tradeStock", new Stock { prodCode = "600001", last = "9.1" });
            vm.SelectAccount = new TradeAccountModel();
            vm.Price = 9.10m;
            vm.Amount = 5m;
            vm.SubmitCmd.Execute(null);
            vm.SubmitCmd.Execute(null);
            Assert.Equal(9.10m, vm.Price);
        }

        /// <summary>Market 1's order list: each order once, whatever its entrust way.</summary>
        [Fact]
        public void OrderListOfMarketOneListsEachOrderOnce()
        {
            var vm = new FinanceViewModel();
            Set(vm, "prodCode", "X1");
            Set(vm, "marketId", "1");
            var t = new DataTable();
            foreach (var c in new[] { "g_gssn", "g_jrzxm", "g_jrzxm_name", "jrzx_market_id", "entrust_way", "g_bsflag", "g_entrustamount", "g_canceledamount",
                "g_finishedamount", "enrollDate", "g_price", "g_amount", "g_afterrzbl", "buy_rate", "fee_rate_list", "g_wtzt", "g_fundjsj" }) t.Columns.Add(c);
            t.Rows.Add("1", "X1", "x", "1", "0", "1", "5", "0", "0", "", "910", "5", "0", "0", "", "0", "9.1");
            t.Rows.Add("2", "X1", "x", "1", "1", "1", "5", "0", "0", "", "910", "5", "0", "0", "", "0", "9.1");
            var orders = (ObservableCollection<FinanceModel>)typeof(FinanceViewModel).GetMethod("DealDt", Private).Invoke(vm, new object[] { t });
            Assert.Equal(new[] { "1", "2" }, orders.Select(o => o.InitOrderNumber));
        }

        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static void Set(FinanceViewModel vm, string field, object value)
        {
            typeof(FinanceViewModel).GetField(field, Private).SetValue(vm, value);
        }
    }
}
