using System.Collections.Generic;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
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

        /// <summary>A code with one resting bid and no offer: its quote carries those levels only, and the five levels fill from it.</summary>
        [Fact]
        public void FiveLevelsOfACodeWithOneRestingBidFill()
        {
            var bid = new BuyBase { Price = 299m, Amount = 1 };
            bid.UpdataStock("600003", false);
            Assert.True(bid.SendEntrust(out string bought), bought);
            var five = FivePostionViewModel.GetInstance();
            five.InitFivePostion();
            five.UpdataUI(QuoteService.GetSpotQuote(new SpotSecu("600003", "XCSM")), 1m);
            Assert.Equal((299m, 0m, 0m), (five.BuyPostion[4].Price, five.BuyPostion[3].Price, five.SellPostion[0].Price));
        }

        [Fact]
        public void FivePostionFillsBidsBottomUpAndOffersTopDownFromTheSnapshot()
        {
            var vm = FivePostionViewModel.GetInstance();
            vm.InitFivePostion();
            var data = new SpotData
            {
                last = 10.5M, preClose = 10M, vol = 1200,
                bidInfos = new List<BidOfferInfo> { new BidOfferInfo { Price = 10.4M, Amount = 3 }, new BidOfferInfo { Price = 10.2M, Amount = 5 } },
                offerInfos = new List<BidOfferInfo> { new BidOfferInfo { Price = 10.6M, Amount = 2 }, new BidOfferInfo { Price = 11.13M, Amount = 4 } },
                sharesPerHand = 100
            };
            vm.UpdataUI(data, 100M);

            Assert.Equal(0.05M, vm.DIncrease);
            Assert.Equal(1200M, vm.BusinessAmount);
            var best = vm.BuyPostion[4];
            Assert.Equal(10.4M, best.Price);
            Assert.Equal(300M, best.BusinessAmount);
            Assert.Equal(10.2M, vm.BuyPostion[3].Price);
            Assert.Equal(0.2M / 10.2M, vm.BuyPostion[3].Pressure);
            Assert.Equal(0M, vm.BuyPostion[0].Price);
            Assert.Equal(10.6M, vm.SellPostion[0].Price);
            Assert.Equal(0.05M, vm.SellPostion[1].Pressure);
            Assert.Equal(400M, vm.SellPostion[1].BusinessAmount);
            Assert.Equal(10.6M, vm.GetSellOnePrice());
        }
    }
}
