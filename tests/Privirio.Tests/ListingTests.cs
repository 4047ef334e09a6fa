extern alias fw;
using System.Data;
using COM.Model;
using COM.T2;
using EntrustAll.ViewModel;
using Galriro.SpotSale.T2;
using PRIVIRIO.Controls.Dialog.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The listing area (004 listing screens, WinHangTrade's list, WinHangDetail's pick) against the trading stand-in.</summary>
    [Collection("session")]
    public class ListingTests
    {
        private string failed;

        private static string Spot => Privirio.SpotSale.Main.HostSession.SpotAccount;

        public ListingTests()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        /// <remarks>The listing pages' view models (HangBuy/HangSellViewModel) take no price here: their price hook holds a WPF message box.</remarks>
        [Fact]
        public void ListingSellAndBuyReachTheServerAndAreListedForPicking()
        {
            var window = Window("600001");
            window.TradeHang.TradeAccount = Spot;
            window.TradeHang.HangPrice = 10.60m;
            window.TradeHang.HangAmount = 7;
            Assert.True(window.Hang("2", out string result), result);
            window.TradeHang.HangPrice = 9.10m;
            window.TradeHang.HangAmount = 3;
            Assert.True(window.Hang("1", out result), result);

            DataTable list = HangList("600001");
            DataRow listedSell = Assert.Single(list.Select("JYZH = '" + Spot + "' AND WTJG = 10.60 AND MMLB = '2'"));
            Assert.Equal(7m, listedSell["SYSL"]);
            Assert.Equal("已挂牌", listedSell["GDZT"]);
            Assert.Equal("1" + listedSell["WTBH"], listedSell["CDBZ"]);
            Assert.Single(list.Select("JYZH = '" + Spot + "' AND WTJG = 9.10 AND MMLB = '1'"));
        }

        [Fact]
        public void PickFillsAgainstTheListingAndCancelTakesOnlyOwnListings()
        {
            var other = Window("600002");
            other.TradeHang.TradeAccount = "100002";
            other.TradeHang.HangPrice = 20.70m;
            other.TradeHang.HangAmount = 20;
            Assert.True(other.Hang("2", out string result), result);
            var mine = Window("600002");
            mine.TradeHang.TradeAccount = Spot;
            mine.TradeHang.HangPrice = 19.90m;
            mine.TradeHang.HangAmount = 4;
            Assert.True(mine.Hang("1", out result), result);

            DataTable list = HangList("600002", mine);
            DataRow listing = Assert.Single(list.Select("JYZH = '100002' AND WTJG = 20.70"));
            var pick = new HangDetailViewModel(null, mine.GetHangTradeModel(listing), false, 0) { Amount = 5 };
            Assert.Equal(Spot, pick.TradeAccount);
            Assert.True(pick.Submit(out result), result);
            Assert.Equal(15m, HangList("600002", mine).Select("JYZH = '100002' AND WTJG = 20.70")[0]["SYSL"]);

            string own = (string)list.Select("JYZH = '" + Spot + "' AND WTJG = 19.90")[0]["WTBH"];
            mine.DelistBatch(new[] { own, (string)listing["WTBH"] });
            list = HangList("600002", mine);
            Assert.Empty(list.Select("WTBH = '" + own + "'"));
            Assert.Single(list.Select("JYZH = '100002' AND WTJG = 20.70"));
            Assert.Null(failed);
        }

        [Fact]
        public void EmptyCodeAndZeroAmountShowTheChecksTexts()
        {
            var buy = new HangBuyViewModel();
            // its quote-start handler runs on the WPF dispatcher, which is not here (the quote tests' login raises it)
            fw::Alnonex.Framework.H5Service.H5ServiceCaller.OnServerInfoChanged -= buy.ServerInit_Success;
            buy.SubmitTradeCmd.Execute(null);
            Assert.Equal("股票代码不能为空！", buy.StrCodeError);
            string result = null;
            Assert.False(buy.CheckAmount(ref result));
            Assert.Equal("委托数量必须大于0！", result);

            var pick = new HangDetailViewModel(null, new PRIVIRIO.Controls.Dialog.Model.HangTradeModel { StockCode = "600001", Amount = 10 }, false, 0) { Amount = 0 };
            Assert.False(pick.Submit(out result));
            Assert.Equal("委托数量必须大于0！", result);
            pick.Amount = 11;
            Assert.False(pick.Submit(out result));
            Assert.Equal("摘牌数量[11]不能大于挂牌剩余数量[10]！", result);
        }

        /// <summary>016's holdings/funds and today's orders (WPF-typed view models) behind the listing pages' grids: the columns they sort on and read.</summary>
        [Fact]
        public void ListingGridsAnswersCarryTheColumnsTheirViewModelsSortOnAndRead()
        {
            Assert.True(T2Func.SubmitEntrust(Spot, "600001", 10, 11m, "0", "", "2", out string result), result);
            DataTable holds = StandInRulesTests.Ask(cb => T2Func.QueryHold(ClientPublic.LoginAccount, cb, 0)).Table;
            holds.DefaultView.Sort = "Mkid asc";
            DataRow hold = holds.Select("StkCode = '600001'")[0];
            Assert.Equal(hold["frozen_amount"], hold["AllocQty_Qty/AvailQty"]);
            DataRow funds = StandInRulesTests.Ask(T2Func.QueryFunds).Table.Rows[0];
            Assert.Equal((decimal)funds["enable_balance"] * 100, funds["AvailBal_Bal/AvailQty"]);
            DataTable orders = StandInRulesTests.Ask(cb => T2Func.QueryTodayOrder("2416", cb)).Table;
            orders.DefaultView.Sort = "委托编号 Desc";
        }

        private WinHangTradeViewModel Window(string code)
        {
            return new WinHangTradeViewModel(null, new Stock { ProdCode = code }, s => { }, s => failed = s);
        }

        private DataTable HangList(string code, WinHangTradeViewModel vm = null)
        {
            vm = vm ?? Window(code);
            vm.HangData = null;
            vm.LoadHangTradeData();
            Assert.True(SpinWait.SpinUntil(() => vm.HangData != null, 5000));
            return vm.HangData.Table;
        }
    }
}
