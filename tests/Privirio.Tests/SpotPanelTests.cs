using System.Collections.Generic;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using DB.Database;
using PRIVIRIO.Controls.BizHelper;
using PRIVIRIO.Controls.ViewModel;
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
    }

    /// <summary>The home page's quote: the code of an order side is followed through 013's HQForTradeHelper, and the five levels fill from it.</summary>
    [Collection("quote")]
    public class SpotPanelQuoteTests
    {
        public SpotPanelQuoteTests(QuoteServiceFixture fixture)
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void ChosenCodeIsSubscribedAndItsQuotesReachTheSideAfterAnotherPageTookTheHelper()
        {
            var quotes = new List<SpotData>();
            // the continuous tab's pages show their code's five levels and take the helper
            FivePostionViewModel.GetInstance().SetID = "700001";
            var buy = new BuyBase { RecivedHq = hq => { lock (quotes) quotes.Add(hq); } };
            buy.CurrentStockCode = "600002";
            // its snapshot (the session's tests follow other codes through the same helper meanwhile)
            SpotPanelTests.WaitFor(() => { lock (quotes) return quotes.Any(q => q.StockCode == "600002"); });
        }

        /// <summary>A goods followed twice (a listing page's first load, the spot side's re-follow), then another: the
        /// helper's handler hears the other goods alone.</summary>
        [Fact]
        public void GoodsFollowedTwiceThenAnotherLeavesNoPushOfTheFirst()
        {
            var helper = HQForTradeHelper.Instance;
            var heard = new List<string>();
            helper.ReciveCurStock = hq => { lock (heard) heard.Add(hq.StockCode); };
            Stock first = Database.AllStockList.Single(s => s.ProdCode == "600001");
            helper.SetCurrentStock(first, true);
            helper.SetCurrentStock(first, true);
            // both snapshots and a push
            SpotPanelTests.WaitFor(() => { lock (heard) return heard.Count(c => c == "600001") > 2; });
            helper.SetCurrentStock(Database.AllStockList.Single(s => s.ProdCode == "600002"), true);
            SpotPanelTests.WaitFor(() => { lock (heard) return heard.Contains("600002"); });
            Thread.Sleep(200);
            lock (heard) heard.Clear();
            Thread.Sleep(300);
            lock (heard) Assert.Equal(new[] { "600002" }, heard.Distinct());
        }

        /// <summary>A code with two resting bids and no offer: its quote carries those levels only, and the five levels
        /// fill from it, bids bottom up (the best bid is the bottom row), each with its amount in shares and its gap to
        /// the better level.</summary>
        [Fact]
        public void FiveLevelsOfACodeWithRestingBidsFill()
        {
            var bid = new BuyBase { Price = 299m, Amount = 1 };
            bid.UpdataStock("600003", false);
            Assert.True(bid.SendEntrust(out string bought), bought);
            bid.Price = 298m;
            bid.Amount = 2;
            Assert.True(bid.SendEntrust(out bought), bought);
            var five = FivePostionViewModel.GetInstance();
            five.InitFivePostion();
            SpotData quote = QuoteService.GetSpotQuote(new SpotSecu("600003", "XCSM"));
            five.UpdataUI(quote, 100m);
            Assert.Equal((299m, 298m, 0m, 0m), (five.BuyPostion[4].Price, five.BuyPostion[3].Price, five.BuyPostion[2].Price, five.SellPostion[0].Price));
            Assert.Equal((100m, 200m, 1m / 298m), (five.BuyPostion[4].BusinessAmount, five.BuyPostion[3].BusinessAmount, five.BuyPostion[3].Pressure));
            Assert.Equal(quote.vol, five.BusinessAmount);
            Assert.Equal(299m, five.GetBuyOnePrice());

            // a quote with no bids left clears the bid rows
            quote.bidInfos.Clear();
            five.UpdataUI(quote, 100m);
            Assert.Equal((0m, 0m), (five.BuyPostion[4].Price, five.BuyPostion[3].Price));

            // an index shows its last price and the points it moved from the previous close
            five.UpdataUI(new SpotData { ProductType = COM.Enumerate.ProductType.Index, RefPrice = 3000m, LastPrice = 3012m }, 100m);
            Assert.Equal((3012m, 12m), (five.LastPx, five.DIncrease));
        }
    }
}
