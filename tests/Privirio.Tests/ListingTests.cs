/*
 * Drives the listing flow through WinHangTradeViewModel, HangDetailViewModel and HangBuyViewModel.
 * It covers listing sells and buys, picking another account's listing, cancelling in a batch, and
 * the listing buy page's own checks. Window builds the trade window view model for a code, with a
 * failure callback that stores its text in failed, so tests can see whether any call reported a
 * failure. HangList clears HangData, asks for a reload and spins until the answer arrives, because
 * the load fills HangData later.
 */
extern alias fw;
using System.Data;
using COM.Model;
using DB.Database;
using EntrustAll.ViewModel;
using PRIVIRIO.Controls.Dialog.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The listing area (004 listing screens, WinHangTrade's list, WinHangDetail's pick) against the trading stand-in.</summary>
    [Collection("session")]
    public class ListingTests
    {
        /// <summary>
        /// The last failure text from a window's error callback; it stays null while nothing has
        /// failed.
        /// </summary>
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
            // With no amount the sell listing fails, and the same text reaches the failure
            // callback.
            Assert.False(window.Hang("2", out string result));
            Assert.Equal(result, failed);
            window.TradeHang.HangAmount = 7;
            Assert.True(window.Hang("2", out result), result);
            window.TradeHang.HangPrice = 9.10m;
            window.TradeHang.HangAmount = 3;
            Assert.True(window.Hang("1", out result), result);

            DataTable list = HangList("600001");
            // The listing shows the account in JYZH, the price in WTJG and side "2" in MMLB, with
            // SYSL holding the remaining 7.
            DataRow listedSell = Assert.Single(list.Select("JYZH = '" + Spot + "' AND WTJG = 10.60 AND MMLB = '2'"));
            Assert.Equal(7m, listedSell["SYSL"]);
            Assert.Equal("已挂牌", listedSell["GDZT"]);
            // CDBZ is "1" followed by the order number WTBH.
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
            // Picking 5 from the other account's 20 leaves 15; the pick fills in the logged-in
            // spot account by itself.
            var pick = new HangDetailViewModel(null, mine.GetHangTradeModel(listing), false, 0) { Amount = 5 };
            Assert.Equal(Spot, pick.TradeAccount);
            Assert.True(pick.Submit(out result), result);
            Assert.Equal(15m, HangList("600002", mine).Select("JYZH = '100002' AND WTJG = 20.70")[0]["SYSL"]);

            string own = (string)list.Select("JYZH = '" + Spot + "' AND WTJG = 19.90")[0]["WTBH"];
            // The batch holds one own listing and one from another account. Only the own one is
            // withdrawn, and failed stays null, so no failure was reported.
            mine.DelistBatch(new[] { own, (string)listing["WTBH"] });
            list = HangList("600002", mine);
            Assert.Empty(list.Select("WTBH = '" + own + "'"));
            Assert.Single(list.Select("JYZH = '100002' AND WTJG = 20.70"));
            Assert.Null(failed);
        }

        [Fact]
        public void ListingBuyTakesTheMarketsAccountAndChecksCodeAndAmount()
        {
            // the listing tab's main menu
            Database.CurMainMenuID = 11115;
            // The view model reads the menu ID while it is built; the ID is reset straight after.
            var vm = new HangBuyViewModel();
            // its quote-start handler runs on the WPF dispatcher, which is not here (the quote tests' login raises it)
            fw::Alnonex.Framework.H5Service.H5ServiceCaller.OnServerInfoChanged -= vm.ServerInit_Success;
            Database.CurMainMenuID = 0;
            Assert.Equal(Spot, vm.TradeAccount);
            // With no code set, GetMsg builds the confirmation text with an empty code.
            Assert.StartsWith("委托方式：挂牌买入；商品代码：；", vm.GetMsg());

            // a code the page found no goods for (outside the listing menu it looks none up)
            vm.StockCode = "600001";
            vm.SubmitTradeCmd.Execute(null);
            Assert.Equal("商品代码不存在！", vm.StrCodeError);
            Assert.True(vm.FocusCode);

            string result = null;

            vm.MaxAmount = 10;
            vm.Amount = 11;
            // An amount of 11 against a maximum of 10 is refused with the maximum in the text, and
            // 10 itself passes.
            Assert.False(vm.CheckAmount(ref result));
            Assert.Equal("委托数量不能大于最大可委托数量[10]！", result);
            vm.Amount = 10;
            Assert.True(vm.CheckAmount(ref result));
        }

        private WinHangTradeViewModel Window(string code)
        {
            // Success text is discarded, and failure text goes into failed.
            return new WinHangTradeViewModel(null, new Stock { ProdCode = code }, s => { }, s => failed = s);
        }

        private DataTable HangList(string code, WinHangTradeViewModel vm = null)
        {
            vm = vm ?? Window(code);
            // HangData is nulled so the spin waits for this load and not an earlier table; the
            // wait is at most 5 seconds.
            vm.HangData = null;
            vm.LoadHangTradeData();
            Assert.True(SpinWait.SpinUntil(() => vm.HangData != null, 5000));
            return vm.HangData.Table;
        }
    }
}
