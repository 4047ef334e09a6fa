using System.Collections.Generic;
using System.Data;
using System.Threading;
using Alnonex.Framework.H5Common;
using DB.Database;
using PRIVIRIO.Controls.BizHelper;
using Privirio.SpotSale.EntrustAll.ViewModel;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The spot-sale panel's jobs (017 and the pages it shows) down to the two stand-in servers.</summary>
    [Collection("session")]
    public class SpotPanelTests
    {
        public SpotPanelTests()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        internal static void WaitFor(System.Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }

        [Fact]
        public void OrderSideShowsWhatItSendsAndTheGoodsNameBalanceAndMaxAmount()
        {
            var buy = new BuyBase { Price = 10m, Amount = 300 };
            buy.CurrentStockCode = "600001";
            WaitFor(() => buy.MaxAmount > 0);
            Assert.False(string.IsNullOrEmpty(buy.StockName));
            Assert.InRange(buy.MaxAmount, 1m, buy.CanUseBalance / 10m);
            Assert.Contains("600001", buy.GetMsg());
            Assert.Contains("300", buy.GetMsg());

            var sell = new SellBase { Price = 99m, Amount = 1 };
            sell.CurrentStockCode = "600001";
            WaitFor(() => sell.MaxAmount > 0);
            Assert.StartsWith("卖出 600001", sell.GetMsg());
        }

        [Fact]
        public void TodaysDealsCarryTheEntrustTimeTheDealPageSortsOn()
        {
            Assert.True(Galriro.SpotSale.T2.T2Func.SubmitEntrust("100002", "600001", 10, 10m, "0", "", "2", out string sold), sold);
            var buy = new BuyBase { Price = 10m, Amount = 10 };
            buy.UpdataStock("600001", false);
            Assert.True(buy.SendEntrust(out string result), result);

            DataTable deals = null;
            Assert.True(Privirio.Trade.HangT2.T2Func.QueryTodayDeal((m, t) => deals = t));
            WaitFor(() => deals != null);
            deals.DefaultView.Sort = "entrust_time DESC";
            Assert.All(deals.DefaultView.ToTable().Rows.Cast<DataRow>(), r => Assert.Matches("^[0-9]{6}$", (string)r["entrust_time"]));
        }
    }

    /// <summary>The home page's quote: the code of an order side is followed through 013's HQForTradeHelper.</summary>
    [Collection("quote")]
    public class SpotPanelQuoteTests
    {
        public SpotPanelQuoteTests(QuoteServiceFixture fixture)
        {
        }

        [Fact]
        public void ChosenCodeIsSubscribedAndItsQuotesReachTheSideAfterAnotherPageTookTheHelper()
        {
            var quotes = new List<SpotData>();
            // the continuous tab's pages hand the helper their own handler
            HQForTradeHelper.Instance.ReciveCurStock = hq => { };
            var buy = new BuyBase { RecivedHq = hq => { lock (quotes) quotes.Add(hq); } };
            buy.CurrentStockCode = "600002";
            // its snapshot (the session's tests follow other codes through the same helper meanwhile)
            SpotPanelTests.WaitFor(() => { lock (quotes) return quotes.Any(q => q.StockCode == "600002"); });
        }

        /// <summary>A code with one resting bid and no offer: its quote carries those levels only, and the five levels fill from it.</summary>
        [Fact]
        public void FiveLevelsOfACodeWithOneRestingBidFill()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
            Assert.True(Galriro.SpotSale.T2.T2Func.SubmitEntrust("S100001", "600003", 1, 299m, "0", "", "1", out string bought), bought);
            var five = PRIVIRIO.Controls.ViewModel.FivePostionViewModel.GetInstance();
            five.InitFivePostion();
            five.UpdataUI(Alnonex.Service.H5Sdk.QuoteService.GetSpotQuote(new SpotSecu("600003", "XCSM")), 1m);
            Assert.Equal((299m, 0m, 0m), (five.BuyPostion[4].Price, five.BuyPostion[3].Price, five.SellPostion[0].Price));
        }
    }
}
