using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.Main;
using Privirio.SpotSale.Ration.Model;
using Privirio.SpotSale.Ration.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>006: the ration (配股) confirmation against the trading server stand-in.</summary>
    [Collection("session")]
    public class RationTests
    {
        /// <summary>ConfirmRationViewModel's query and confirm answer into WPF message boxes: the requests are
        /// sent as its QueryCmd and ConfirmCmd build them, the answer read by its own DealDt.</summary>
        [Fact]
        public void ARationChosenFromTheQueryIsPaidForAndMovesIntoTheHolding()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
            var vm = new ConfirmRationViewModel();
            vm.SelectAccount = vm.LstTradeAccount.Single(a => a.FundAccount == HostSession.SpotAccount);
            DataTable answer = Ask(new ECIF { ESBMethod = "queryRation", OtCode = "600003", Account = vm.SelectAccount.ShareholderAccount, MarketId = vm.MaketId });
            var rows = (ObservableCollection<RationModel>)typeof(ConfirmRationViewModel).GetMethod("DealDt", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, new object[] { answer });

            vm.SelectedRation = Assert.Single(rows);
            Assert.Equal(("600003", "1", 2800m), (vm.RationNo, vm.MaketId, vm.CanUseAmount));
            decimal balance = (decimal)StandInRulesTests.Ask(T2Func.QueryFunds).Table.Rows[0]["current_balance"];

            RationModel model = vm.SelectedRation;
            DataRow done = Assert.Single(Ask(new ECIF { ESBMethod = "updateRationInfo", MarketId = model.MarketId, OtCode = model.OtCode,
                ShareholderAccount = model.ShareholderAccount, ReqReserve4 = model.ReqReserve4 }).Select("code = '600003'"));
            Assert.Equal(("10", 0m), (done.Field<string>("entrustNum"), done.Field<decimal>("useNum")));
            Assert.Equal(balance - 2800m, (decimal)StandInRulesTests.Ask(T2Func.QueryFunds).Table.Rows[0]["current_balance"]);
            Assert.Single(StandInRulesTests.Ask(cb => T2Func.QueryHold("", cb)).Table.Select("prod_code = '600003' AND current_amount = 10"));
        }

        private static DataTable Ask(ECIF request)
        {
            var answer = StandInRulesTests.Ask(cb => new Common<ECIF>(request).Send(cb));
            Assert.True(answer.Message.IsSuccess, answer.Message.Result);
            return answer.Table;
        }
    }
}
