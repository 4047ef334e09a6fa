extern alias fw;
using System.Data;
using System.Linq;
using COM.Model;
using DB.Database;
using Privirio.SpotSale.Main;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>017's host login against the trading server stand-in.</summary>
    [Collection("session")]
    public class SpotSaleMainTests
    {
        [Fact]
        public void LoginSetsTheSessionGlobalsFromTheUsersAccounts()
        {
            GlobalData.goodInfoList_ys.Clear();
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
            Assert.Equal(("S100001", "200001"), (HostSession.SpotAccount, HostSession.ContinuousAccount));
            Assert.Equal(("u001", "S100001", "S100001"), (GlobalData.UserId, GlobalData.Account, GlobalData.CurrentUser.Account));
            Assert.Equal(new[] { "1", "2" }, GlobalData.LoginMarkets.Select(m => m.MarketID).OrderBy(m => m));
            // the lists the screens read: the user's accounts, the listing menu's market, goods, contracts, invoice details
            Assert.Equal(3, GlobalData.TradeAccountList.Count);
            Assert.Equal(HostSession.SpotAccount, GlobalData.GetMarketTradeAccount(GlobalData.MarketDic[11115])[0].TradeAccount);
            Assert.Equal(0.01m, GlobalData.goodInfoList.Single(g => g.GoodsCode == "600001").MinimumSpread);
            Assert.Equal(1100m, fw::H5SDK.Connection.SnapShotCaches.Instance.T2StockInfoList.Single(g => g.StockCode == "600001").UpLimitPrice);
            Assert.Equal(11m, GlobalData.goodInfoList_ys.Single(g => g.GoodCode == "600001").UpPrice);
            Assert.Equal("张三商贸有限公司", GlobalData.UserBillInfo.Account);

            Assert.False(HostSession.Login("nobody", "123456", out msg));
            Assert.Equal("用户[nobody]没有交易账户", msg);
            Assert.Equal("u001", GlobalData.UserId);
        }
    }

    /// <summary>017's choice of the goods the listing tab opens on, among the quote login's code lists.</summary>
    [Collection("quote")]
    public class SpotSaleMainQuoteTests
    {
        public SpotSaleMainQuoteTests(QuoteServiceFixture fixture)
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void ListingTabTakesTheQuotedListingGoodsElseTheFirstListingGoods()
        {
            Stock listed = Database.AllStockList.Single(s => s.ProdCode == "600002");
            Assert.Same(listed, HostSession.ListingStock(listed));
            // the continuous goods is in the goods answer too, but not in the listing menu's market
            Stock first = HostSession.ListingStock(Database.AllStockList.Single(s => s.ProdCode == "700001"));
            Assert.Equal("600001", first.ProdCode);
            Assert.Same(first, HostSession.ListingStock(null));
        }
    }

    /// <summary>The answer of a request sent with a callback, as the pages' callbacks get it.</summary>
    internal static class Answer
    {
        internal static (IT2ESBMessage Message, DataTable Table) Of(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            var answer = new TaskCompletionSource<(IT2ESBMessage, DataTable)>();
            Assert.True(send((m, t) => answer.TrySetResult((m, t))));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }
    }
}
