/*
 * Tests the quote client against a running quote service through one shared login. The areas
 * covered are snapshots and their price scaling, push subscriptions and their cancellation,
 * overwritten subscriptions, K-lines and minute trends, the product-name query, an unknown code,
 * and the saved server list. The module initializer points configuration at the program's config
 * before any settings are read. QuoteServiceFixture then logs in once for the "quote" collection,
 * and every test in that collection reuses that login and its shared static state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alnonex.Framework.H5Common;
using Alnonex.H5.SDK;
using Alnonex.Service.H5Sdk;
using Xunit;

// the session's and the quote's tests share the program's singletons (the code HQForTradeHelper follows,
// Database.QuoteStock): the two collections run one after the other
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Privirio.Tests
{
    /// <summary>The tests read the program's settings (the start's App.config), as the program does.</summary>
    internal static class ProgramSettings
    {
        /// <summary>
        /// This runs before any other code in the test assembly, so every later settings lookup
        /// resolves to the program's .exe.config in the test output folder.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Use() => System.AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", Path.Combine(System.AppContext.BaseDirectory, "Privirio.SpotSale.Main.exe.config"));
    }

    /// <summary>Logs in once, as the host does: server list, speed test, SDKLogin, market infos, the markets' code lists.</summary>
    public class QuoteServiceFixture
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the server list as
        /// read before StartQuote; ServerListSavedAtLoginIsReadBackEqual compares against it.
        /// </summary>
        public readonly List<H5Session> Sessions = H5SdkConfigManager.GetH5Server();
        public readonly List<MarketInfo> Markets;

        public QuoteServiceFixture()
        {
            // The interval is set before the login so that the subscription tests can see three
            // pushes well within their 5000 ms waits.
            QuoteServer.PushInterval = 50;
            // If the login fails, the fixture throws with msg, and every test in the collection
            // fails with it.
            Assert.True(Privirio.SpotSale.Main.HostSession.StartQuote(out string msg), msg);
            Markets = QuoteService.GetMarketInfos(new[] { "XCSM", "XCTM" });
        }
    }

    /// <summary>The tests on the one quote login (and on the quoted product) run one at a time.</summary>
    [CollectionDefinition("quote")]
    public class QuoteCollection : ICollectionFixture<QuoteServiceFixture>
    {
    }

    [Collection("quote")]
    public class QuoteServiceTests
    {
        private readonly QuoteServiceFixture fixture;

        public QuoteServiceTests(QuoteServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Snapshots in price units; a fill moves the last price, the change rate (涨跌幅 of the analysis pages and the footer) and 外盘.</summary>
        [Fact]
        public void SnapshotPricesAreScaledByTheMarketInfoAndFollowAFill()
        {
            // Single also fails if a market carries more than one HQTypeGroup.
            Assert.All(fixture.Markets, m => Assert.Equal(1000, m.HQTypeGroup.Single().PXScale));
            var quotes = QuoteService.GetSpotQuoteList(new List<SpotSecu> { new SpotSecu("600001", "XCSM"), new SpotSecu("700001", "XCTM") });

            Assert.Equal(new[] { "600001", "700001" }, quotes.Select(q => q.ProdCode));
            // the goods' limits (T2ServerData.xml) come back in price units
            Assert.Equal(new[] { (11m, 9m), (3300m, 2700m) }, quotes.Select(q => (q.uppx, q.downpx)));
            // The last price must lie between the lower and upper limits, inclusive.
            Assert.All(quotes, q => Assert.InRange(q.last, q.downpx, q.uppx));

            var secu = new SpotSecu("600002", "XCSM");
            SpotData before = QuoteService.GetSpotQuote(secu);
            decimal offer = before.offerInfos[0].Price;
            // another user takes 1 at the quoted offer
            Assert.True(Galriro.SpotSale.T2.T2Func.SubmitEntrust("100003", "600002", 1, offer, "0", "", "1", out string result), result);
            SpotData after = QuoteService.GetSpotQuote(secu);
            Assert.Equal(offer, after.last);
            // The change rate is a truncated percentage: with preClose 10 and offer 10.37, the
            // calculation (0.37 * 100 / 10) gives 3.7, which truncates to 3.
            Assert.Equal(Math.Truncate((offer - after.preClose) * 100 / after.preClose), after.chgPct);
            // The fill adds 1 to outvol and leaves invol unchanged.
            Assert.Equal((before.outvol + 1, before.invol), (after.outvol, after.invol));
        }

        [Fact]
        public void SubscriptionGetsPushesUntilCancelled()
        {
            int count = 0;
            SpotData got = null;
            // The increment is interlocked because pushes arrive on another thread while the test
            // thread reads count.
            System.Action<SpotData> callback = d => { got = d; Interlocked.Increment(ref count); };
            var secu = new List<SpotSecu> { new SpotSecu("600002", "XCSM") };

            QuoteService.AddSpotSubList(secu, callback);
            // SpinUntil returns false if three pushes have not arrived within 5000 ms.
            Assert.True(SpinWait.SpinUntil(() => count >= 3, 5000));
            Assert.Equal("600002", got.ProdCode);
            Assert.True(got.last > 0);

            QuoteService.CancelSpotSubList(secu, callback);
            // The first sleep lets any push already in flight land; a push between the two reads
            // would then fail the equality.
            Thread.Sleep(300);
            int after = count;
            Thread.Sleep(300);
            Assert.Equal(after, count);
        }

        /// <summary>An overwrite follows every code it names: one already followed and two new ones.</summary>
        [Fact]
        public void OverwrittenSubscriptionFollowsEachCodeItNames()
        {
            var seen = new System.Collections.Concurrent.ConcurrentDictionary<string, int>();
            System.Action<SpotData> callback = d => seen.AddOrUpdate(d.ProdCode, 1, (code, n) => n + 1);
            QuoteService.OverSpotSubList(new List<SpotSecu> { new SpotSecu("600001", "XCSM") }, callback);
            Assert.True(SpinWait.SpinUntil(() => seen.ContainsKey("600001"), 5000));

            var secus = new List<SpotSecu> { new SpotSecu("600001", "XCSM"), new SpotSecu("600002", "XCSM"), new SpotSecu("600003", "XCSM") };
            QuoteService.OverSpotSubList(secus, callback);
            // The pause and Clear drop the counts left from the first subscription, so each of the
            // three codes must then reach three fresh pushes on its own.
            Thread.Sleep(300);
            seen.Clear();
            Assert.True(SpinWait.SpinUntil(() => seen.Count == 3 && seen.Values.All(n => n >= 3), 5000), string.Join(",", seen));
            // Cancelling stops this callback from receiving pushes while later tests run.
            QuoteService.CancelSpotSubList(secus, callback);
        }

        [Fact]
        public void KlinesAndTrendsComeInTimeOrderForThePeriodAsked()
        {
            var days = QuoteService.GetKline("600001", "XCSM", Peroid.day, Kmode.direct, 5, SearchDirection.BACK).kList;
            var fives = QuoteService.GetKline("600001", "XCSM", Peroid.minutes5, Kmode.direct, 30, SearchDirection.BACK).kList;
            var trend = QuoteService.SyncGetTrend("XCSM.GDS", "600001", 0, 1, 0, false);

            Assert.Equal(5, days.Count);
            // The dates must already be strictly ascending, which also rules out duplicate bars.
            Assert.Equal(days.Select(k => k.date).OrderBy(d => d).Distinct(), days.Select(k => k.date));
            Assert.Equal(30, fives.Count);
            Assert.All(fives, k => Assert.Equal(0, k.minTime % 5));
            // Multiplying date by 10000 leaves room for minTime in the low four digits, so the
            // combined key orders bars by date first and then by minute.
            Assert.Equal(fives.Select(k => k.date * 10000L + k.minTime).OrderBy(t => t).Distinct(), fives.Select(k => k.date * 10000L + k.minTime));
            Assert.Equal(240, trend.Count);
            // All 240 trend points belong to a single market date.
            Assert.Single(trend.Select(t => t.marketDate).Distinct());
            Assert.Equal(trend.Select(t => t.minTime).OrderBy(t => t).Distinct(), trend.Select(t => t.minTime));
            Assert.All(trend, t => Assert.True(t.businessAmount > 0));
        }

        [Fact]
        public void ProductNameQueryKeepsTheLongNames()
        {
            var loaded = new ManualResetEventSlim();
            // This handler stays attached after the test and only signals the wait below.
            QuoteService.OninitComplete += t => { loaded.Set(); return true; };
            QuoteService.Querey();

            Assert.True(loaded.Wait(5000));
            Assert.Equal("云南勐海古树普洱茶饼二零一八年春茶珍藏版礼盒装", QuoteService.pairCodeName.GetValue("600003"));
            // Code 600001 gets no entry from the query, so GetValue returns null for it.
            Assert.Null(QuoteService.pairCodeName.GetValue("600001"));
        }

        [Fact]
        public void AnUnknownCodesErrorAnswerGivesNoKline()
        {
            // An error answer for an unknown code yields null instead of a throw.
            Assert.Null(QuoteService.GetKline("999999", "XCSM", Peroid.day, Kmode.direct, 5, SearchDirection.BACK));
        }

        [Fact]
        public void ServerListSavedAtLoginIsReadBackEqual()
        {
            // Each session is flattened into one string so that sequence equality compares every
            // field, including each market's Mic and each service's address and name.
            System.Func<H5Session, string> key = s => string.Join("|", s.User, s.Passwd, s.Ip, s.Port, s.Level,
                string.Join(",", s.Markets.Select(m => m.Mic)), string.Join(",", s.Services.Select(v => v.Ip + ":" + v.Port + ":" + v.Name)));
            var back = H5SdkConfigManager.Deserialize();

            Assert.Equal(fixture.Sessions.Select(key), back.Select(key));
            Assert.Equal("h5user", back[0].User);
            // Deserialize returns the user name, yet the name never appears as plain text in
            // config/H5Server.xml.
            Assert.DoesNotContain("h5user", File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "config", "H5Server.xml")));
        }
    }
}
