using System.Data;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.EntrustAll.ViewModel;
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
    }
}
