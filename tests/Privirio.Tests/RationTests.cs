using System.Data;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.Ration.Model;
using Privirio.SpotSale.Ration.ViewModel;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>006: the ration (配股) confirmation against the trading server stand-in.</summary>
    [Collection("session")]
    public class RationTests
    {
        public RationTests()
        {
            GlobalData.Account = "S100001";
            GlobalData.UserId = "u001";
        }

        [Fact]
        public void ConfirmingARationPaysForItOnceAndMovesItIntoTheHolding()
        {
            // the requests as ConfirmRationViewModel builds them (query, then confirm of a row)
            DataRow row = Assert.Single(Ask(new ECIF { ESBMethod = "queryRation", OtCode = "600003", Account = "S100001", MarketId = "1" }).Table.Select());
            Assert.Equal(10m, row.Field<decimal>("useNum"));
            Assert.Equal(280m, row.Field<decimal>("nowPrice"));
            decimal balance = (decimal)Ask(T2Func.QueryFunds).Table.Rows[0]["current_balance"];

            var confirm = new ECIF { ESBMethod = "updateRationInfo", OtCode = "600003", MarketId = "1", ShareholderAccount = "S100001", ReqReserve4 = row.Field<string>("otName2") };
            DataRow done = Assert.Single(Ask(confirm).Table.Select("code = '600003'"));
            Assert.Equal("10", done.Field<string>("entrustNum"));
            Assert.Equal(0m, done.Field<decimal>("useNum"));
            Assert.Equal(balance - 2800m, (decimal)Ask(T2Func.QueryFunds).Table.Rows[0]["current_balance"]);
            Assert.Single(Ask(cb => T2Func.QueryHold("", cb)).Table.Select("prod_code = '600003' AND current_amount = 10"));

            var again = Ask(confirm);
            Assert.False(again.Message.IsSuccess);
            Assert.Contains("已认购", again.Message.Result);
        }

        [Fact]
        public void ChoosingARationShowsItsCodeMarketAndAmount()
        {
            var vm = new ConfirmRationViewModel();
            vm.SelectedRation = new RationModel { OtCode = "600002", MarketId = "1", RmainNum = 200, CurPirce = 0.99m };
            Assert.Equal(198m, vm.CanUseAmount);
            Assert.Equal("600002", vm.RationNo);
            Assert.Equal("1", vm.MaketId);
        }

        private static (IT2ESBMessage Message, DataTable Table) Ask(ECIF request)
        {
            return Ask(cb => new Common<ECIF>(request).Send(cb));
        }

        private static (IT2ESBMessage Message, DataTable Table) Ask(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            var answer = new TaskCompletionSource<(IT2ESBMessage, DataTable)>();
            Assert.True(send((m, t) => answer.TrySetResult((m, t))));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }
    }
}
