extern alias fw;
using System.Data;
using Alnonex.Framework.H5Common;
using Alnonex.Service.H5Sdk;
using COM.Model;
using Galriro.SpotSale.T2;
using Privirio.Continuous.T2;
using Privirio.SpotSale.EntrustAll.ViewModel;
using Privirio.SpotSale.Main;
using Privirio.SpotSale.Ration.ViewModel;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The trading server's rules as the client's order, funds and unlock requests meet them, after the host's login.</summary>
    [Collection("session")]
    public class StandInRulesTests
    {
        public StandInRulesTests()
        {
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void OrdersOutsideTheGoodsRulesAreRefusedWithTheServersText()
        {
            var buy = new BuyBase();
            buy.UpdataStock("600001", false);
            buy.Amount = 10;
            buy.Price = 11.01m;
            Assert.False(buy.SendEntrust(out string result));
            Assert.Contains("涨跌停价[9-11]", result);
            buy.Price = 10.005m;
            Assert.False(buy.SendEntrust(out result));
            Assert.Contains("最小变动价位[0.01]", result);

            Assert.False(T2Func.SubmitEntrust(HostSession.SpotAccount, "700001", 1, 3000m, "0", "", "1", out result));
            Assert.Contains("不在资金账号[" + HostSession.SpotAccount + "]的市场", result);
        }

        [Fact]
        public void FillsChargeTheFeeAndFillsAndCancelsShowInTheFundsDetail()
        {
            string account = HostSession.SpotAccount, today = System.DateTime.Today.ToString("yyyyMMdd");
            decimal balance = Funds();
            // crosses the other account's sell of 600001 at 10.00: value 100.00, fee 0.1% = 0.10
            Assert.True(T2Func.SubmitEntrust(account, "600001", 10, 10.00m, "0", "", "1", out string result), result);
            Assert.Equal(balance - 100.10m, Funds());
            Assert.True(T2Func.SubmitEntrust(account, "600001", 10, 9.50m, "0", "", "1", out result), result);
            Assert.True(T2Func.SubmitRevoke(account, result.Substring(result.IndexOf('：') + 1), out result, "600001"), result);

            var rows = Ask(cb => T2Func.QueryFundsDetail(today, today, "600001", cb)).Table.Select("fund_account = '" + account + "'");
            Assert.Equal(new[] { ("买入成交", "-100.00"), ("手续费", "-0.10"), ("撤单解冻", "0.00") },
                rows.Skip(rows.Length - 3).Select(r => ((string)r["business_name"], (string)r["occur_balance"])));
        }

        [Fact]
        public void RationPageOffersTheUsersAccountsOfTheSessionsMarket()
        {
            var accounts = new ConfirmRationViewModel().LstTradeAccount;
            Assert.Equal(GlobalData.GetMarketTradeAccount("1").Select(a => a.FundAccount), accounts.Select(a => a.FundAccount));
            Assert.Equal(2, accounts.Count);
        }

        private static decimal Funds()
        {
            return (decimal)Ask(T2Func.QueryFunds).Table.Rows[0]["current_balance"];
        }

        internal static (IT2ESBMessage Message, DataTable Table) Ask(System.Func<OnReceivedDataTableDelegate, bool> send)
        {
            var answer = new TaskCompletionSource<(IT2ESBMessage, DataTable)>();
            Assert.True(send((m, t) => answer.TrySetResult((m, t))));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }
    }

    /// <summary>The quote client sees the trading server's book and fills as one market.</summary>
    [Collection("quote")]
    public class StandInMarketTests
    {
        [Fact]
        public void AQuotedOfferCrossesTheBookAndTheFillIsQuotedAsABuy()
        {
            var secu = new List<SpotSecu> { new SpotSecu("600002", "XCSM") };
            SpotData before = QuoteService.GetSpotQuoteList(secu).Single();
            decimal offer = before.offerInfos[0].Price, size = before.offerInfos[0].Amount;

            // another user takes 4, then 6 at the quoted offer
            Assert.True(T2Func.SubmitEntrust("100003", "600002", 4, offer, "0", "", "1", out string result), result);
            Assert.True(T2Func.SubmitEntrust("100003", "600002", 6, offer, "0", "", "1", out result), result);

            SpotData after = QuoteService.GetSpotQuoteList(secu).Single();
            Assert.Equal(offer, after.last);
            Assert.Equal(System.Math.Truncate((offer - after.preClose) * 100 / after.preClose), after.chgPct);
            Assert.Equal((before.outvol + 10, before.invol), (after.outvol, after.invol));
            Assert.Equal(size - 10, after.offerInfos[0].Price == offer ? after.offerInfos[0].Amount : 0);
            after.Transactions = null;
            // the latest tick, asked as the lite quote panel asks
            fw::Alnonex.Framework.H5Service.H5ServiceCaller.SetLatestTick(after, SearchDirection.TO_FORWARD, 1, 1);
            Transaction tick = after.Transactions.Single();
            Assert.Equal((offer, 6m), (tick.hqPx, tick.businessAmount));
            Assert.Equal("B", fw::Alnonex.Service.H5Sdk.SdkConnection.Instance.BS_Dic[tick.businessDirection]);
        }
    }
}
