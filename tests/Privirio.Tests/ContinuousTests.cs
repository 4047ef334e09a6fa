using System.Data;
using COM.Model;
using DataBaseOperate;
using Privirio.Continuous.Config;
using Privirio.Continuous.Home;
using Privirio.Continuous.Query;
using Privirio.Continuous.VMBase;
using COM.XmlOperate;
using Privirio.Continuous.T2;
using Privirio.Continuous.T2.Trade.Data;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>Continuous trading (009/018/021): orders and queries through 021 against the trading stand-in.</summary>
    [Collection("session")]
    public class ContinuousTests
    {
        public ContinuousTests()
        {
            Assert.True(Privirio.SpotSale.Main.HostSession.Login("u001", "123456", out string msg), msg);
        }

        [Fact]
        public void OrderReachesTheServerAndShowsInTheCancelList()
        {
            TradeUser user = AccountConfig.primaryUser;
            JY2001MX answer = new JY2001Cls(user.Token).QueryEntrust(user.UserCode, user.MarketCode, "700001", "Buy", "Limit", 2990m, 5m);
            Assert.Equal(EnumT2Status.Success, answer.entrustSystatus);
            string no = answer.Info.Substring(answer.Info.IndexOf('：') + 1);

            DataRow order = Assert.Single(Ask(cb => EntrustData.TS100221("", true, cb)).Table.Select("bf1 = '" + no + "'"));
            Assert.Equal("200001", order["fund_account"]);
            Assert.Equal("1", order["Entst_Bs"]);
            Assert.Equal(2990m, order["Entst_Prc"]);
            Assert.Equal(5m, order["Entst_Amt"]);

            Assert.True(EntrustData.TS30007(new EntrustInfoModel { bf1 = no }, out string result), result);
            Assert.False(EntrustData.TS30007(new EntrustInfoModel { bf1 = no }, out result));
            Assert.Contains("不能撤单", result);
        }

        /// <summary>An amount with decimals (PgSell's 1/2 of 104 is 52.00) comes back in the cancel list as the whole number the cancel reads.</summary>
        [Fact]
        public void OrderOfADecimalAmountIsCancelledFromTheCancelList()
        {
            TradeUser user = AccountConfig.primaryUser;
            JY2001MX answer = new JY2001Cls(user.Token).QueryEntrust(user.UserCode, user.MarketCode, "700001", "Buy", "Limit", 2750m, 104 * 0.50m);
            Assert.Equal(EnumT2Status.Success, answer.entrustSystatus);
            string no = answer.Info.Substring(answer.Info.IndexOf('：') + 1);

            DataTable orders = Ask(cb => EntrustData.TS100221("", true, cb)).Table;
            EntrustInfoModel order = COM.Fun.CommonBusinessService.StaticDatatableToList<EntrustInfoModel>(orders, 0).Single(o => o.bf1 == no);
            Assert.True(long.Parse(order.Ex10) >= long.Parse(order.BargainAmount));
            Assert.True(EntrustData.TS30007(order, out string result), result);
        }

        [Fact]
        public void RefusedOrderComesBackWithTheServersText()
        {
            JY2001MX answer = new JY2001Cls("u001").QueryEntrust("200001", "2", "799999", "Sell", "Limit", 10m, 1m);
            Assert.Equal(EnumT2Status.Fail, answer.entrustSystatus);
            Assert.Contains("799999", answer.Info);
        }

        [Fact]
        public void DealQueryFillsFromTodaysDealsOfTheContinuousAccount()
        {
            Assert.True(T2Service.SubmitEntrust("200001", "700001", "0", "1", 3000m, 2m, null, "", out string result), result);
            string no = result.Substring(result.IndexOf('：') + 1);

            DataRow query = BalanceSheetQueryViewModel.GetBanlanceVm().GetBanlanceQueryData(null);
            var dic = query.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => query[c]);
            DataTable deals = null;
            Assert.NotEqual("", new ESBClient().SendSync(dic, (m, t) => deals = t));

            DataRow deal = Assert.Single(deals.Select("Column1 = '" + no + "'"));
            Assert.Equal("2", deal["Column11"].ToString());
            Assert.Equal("1", deal["Column3"]);
            Assert.Equal("8", deal["Column7"]);
        }

        [Fact]
        public void AssetQueryGetsTheBalanceSheetOfTheContinuousAccount()
        {
            DataRow query = BLocalQuery.GetDataRow();
            var dic = query.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => query[c]);
            DataTable sheet = null;
            Assert.NotEqual("", new ESBClient().SendSync(dic, (m, t) => sheet = t));

            DataRow funds = Assert.Single(Ask(cb => T2Service.QueryAsset("", cb)).Table.Rows.Cast<DataRow>());
            Assert.Equal(funds["enable_balance"].ToString(), sheet.Select("sploantype = '1银行存款'").Single()["OfBalanceOfTustees"]);
            Assert.Equal(funds["total_asset"].ToString(), sheet.Select("sploantype = '0净值'").Single()["OfBalanceOfTustees"]);
        }

        /// <summary>A request that names no account goes for the continuous account: its holdings fill the HoldModel.</summary>
        [Fact]
        public void HoldingRowsOfTheContinuousAccountFillTheHoldModel()
        {
            DataRow row = Ask(T2Service.QueryHold).Table.Select("prod_code = '700001'").Single();
            var hold = new HoldModel(row);
            Assert.Equal("200001", hold.TradeAccount);
            Assert.Equal("700001", hold.prodCode);
            Assert.Equal(row["current_amount"], hold.HoldAmount);
            Assert.Equal(row["enable_amount"], hold.EnableAmount);
        }

        /// <summary>The hold lock page's purchase quota: the continuous account's enabled funds over the goods' price.</summary>
        [Fact]
        public void PurchaseQuotaIsTheEnabledFundsOverTheGoodsPrice()
        {
            DataRow quota = Ask(T2Service.QueryQuotaInfo).Table.Select("prod_code = '700001'").Single();
            Assert.Equal("200001", quota["fund_account"]);
            Assert.Equal(Math.Floor((decimal)quota["enable_balance"] / (decimal)quota["price"]), quota["purchase_quota"]);
        }

        /// <summary>A delivery apply (现货申购) without goods or amount is refused with the server's text.</summary>
        [Fact]
        public void DeliveryApplyWithoutGoodsOrAmountIsRefused()
        {
            Assert.False(T2Service.SubmitDeliveryApply("200001", "", "", "0", 0, 5m, "1", "0", "", out string result));
            Assert.Contains("商品代码", result);
            Assert.False(T2Service.SubmitDeliveryApply("200001", "700001", "", "0", 0, 0m, "1", "0", "", out result));
            Assert.Contains("数量", result);
        }

        [Fact]
        public void BuyAndSellPanelsDefaultToABuyAndASellBusinessType()
        {
            var area = new BusinessArea();
            string buy = area.SortBSTypeName("市价", enumBizType.BUY)[0];
            string sell = area.SortBSTypeName("市价", enumBizType.SELL)[0];

            Assert.Equal(BuySellConfig.Buy, BusinessArea.BizIds[buy]);
            Assert.Equal(BuySellConfig.Sell, BusinessArea.BizIds[sell]);
            Assert.Equal(2, area.SortBSTypeName("市价", enumBizType.ALL).Count);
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
