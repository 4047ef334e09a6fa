/*
 * Drives the continuous trading account through T2Service, raw ContinuousChannel function calls
 * and the hold-detail HTTP client, and checks each change against the server's own query answers.
 * Before every test the constructor logs in and keeps the continuous fund account that all
 * submissions use. EnableAmount reads the usable holding of goods 700001, and Send returns a
 * function's answer table, failing the test at once when the call does not succeed. Tests that
 * change the holding compare against the amount read at their start, and the lock and pledge tests
 * end by giving the amount back.
 */
using System.Data;
using COM.Model;
using Privirio.Continuous.Query.ContinuousContract.HoldDetail;
using Privirio.Continuous.T2;
using Privirio.SpotSale.Main;
using TORREBEX.Communication;
using TORREBEX.Pub.DataAccess;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The continuous tab's delivery, amend, lock and pledge pages (018, 020) through 021's T2Service, after the host's login.</summary>
    [Collection("session")]
    public class ContinuousQueryTests
    {
        private readonly string account;

        public ContinuousQueryTests()
        {
            // xUnit builds a new instance for each test, so this login and account read happen
            // before every test.
            Assert.True(HostSession.Login("u001", "123456", out string msg), msg);
            account = T2Service.Account;
        }

        /// <summary>现货申购 (020) without goods or amount is refused with the server's text; an apply shows in the delivery details (018).</summary>
        [Fact]
        public void DeliveryApplyIsRefusedWithoutGoodsOrAmountAndShowsInTheDeliveryDetails()
        {
            // An empty goods code is refused first, then a code with a zero amount; each refusal
            // carries the server's text naming the missing field.
            Assert.False(T2Service.SubmitDeliveryApply(account, "", "", "0", 0, 5m, "1", "0", "", out string result));
            Assert.Contains("商品代码", result);
            Assert.False(T2Service.SubmitDeliveryApply(account, "700001", "", "0", 0, 0m, "1", "0", "", out result));
            Assert.Contains("数量", result);
            // A complete apply for 7 units on receipt R0001 succeeds, and that quantity of 7 picks
            // its row out of the delivery details below.
            Assert.True(T2Service.SubmitDeliveryApply(account, "700001", "R0001", "1", 3000m, 7m, "2", "0", "62220001", out result), result);

            var param = new Param { QueryNameCode = "Query_DeliveryDetail_Privirio.Continuous.Query" };
            param.AddParam("700001");
            IT2ESBMessage msg = null;
            DataTable dt = null;
            // The callback sets msg and dt, and the assertions follow with no wait, so the answer
            // has to arrive before Query returns.
            DataAccess.GetInstance().Query(param, (m, t) => { msg = m; dt = t; });

            Assert.True(msg.IsSuccess);
            // Exactly one detail row with a quantity of 7 must exist, and it carries the goods
            // code and its spec name.
            DataRow row = dt.Select("REGS_CTRT_QNTY = 7").Single();
            Assert.Equal(("700001", "白银现货"), (row["CTRT_NO"], row["REGS_SPEC"]));
        }

        /// <summary>An amend cancels the order and places the new one; today's orders (action_in 0) list the cancelled,
        /// the open and a filled order, the cancel lists (action_in 1) the open one alone.</summary>
        [Fact]
        public void AmendCancelsTheOrderAndPlacesTheNewOne()
        {
            Assert.True(T2Service.SubmitEntrust(account, "700001", "0", "1", 2800m, 4m, null, "", out string result), result);
            // The order number is the text after the full-width colon in the success message; if
            // there is no colon, IndexOf gives -1 and Substring takes the whole text.
            string old = result.Substring(result.IndexOf('：') + 1);

            var amend = new EntrustInfoModel { CancelNo = old, ProductA_CODE = "700001", TradeDirection = "0", EntrustPrice = "2810", EntrustAmount = "6" };
            // An EntrustInfoModel that carries CancelNo makes ConinuousEntrust cancel that order
            // and place price 2810 for amount 6. The outcome text, with the new order number,
            // comes back in ReportResult.
            Assert.True(EntrustUfxManage.ConinuousEntrust(amend, 8), amend.ReportResult);
            string now = amend.ReportResult.Substring(amend.ReportResult.IndexOf('：') + 1);
            // crosses the resting sell of 200002 at 3000
            Assert.True(T2Service.SubmitEntrust(account, "700001", "0", "1", 3000m, 1m, null, "", out result), result);
            string filled = result.Substring(result.IndexOf('：') + 1);
            // The filter limits the cancel list to this test's three orders, so other open orders
            // on the account do not disturb the comparison.
            string mine = "bf1 IN ('" + old + "', '" + now + "', '" + filled + "')";

            DataTable orders = Answer.Of(cb => T2Service.QueryTodayOrder(cb, 0)).Table;
            // Read against the summary, state "6" marks the cancelled old order and "8" the filled
            // one.
            Assert.Equal(("6", "8"), (orders.Select("bf1 = '" + old + "'").Single()["States"], orders.Select("bf1 = '" + filled + "'").Single()["States"]));
            DataRow placed = orders.Select("bf1 = '" + now + "'").Single();
            Assert.Equal((2810m, 6m), (placed["Entst_Prc"], placed["Entst_Amt"]));

            DataTable open = Answer.Of(cb => T2Service.QueryTodayOrder(cb, 1)).Table;
            // Of the three orders, only the amended one is still open, so the cancel list holds
            // just its number.
            Assert.Equal(new object[] { now }, open.Select(mine).Select(r => r["bf1"]));
        }

        [Fact]
        public void LockAndPartUnlockChangeTheHoldingAndShowInTheRecords()
        {
            // The amount is read first, so the checks below measure changes rather than absolute
            // amounts.
            decimal enable = EnableAmount();
            Assert.True(T2Service.LockPosition(account, "700001", 10m, null, null, out string result), result);
            Assert.Equal(enable - 10m, EnableAmount());

            // Last() takes the latest still-locked row of 10 in state "0"; its smanager_code is
            // the lock number that the unlocks and queries below use.
            DataRow locked = Send(T2FuncCons.QueryLock, "fund_account", account).Select("nnot_release_namount = 10 AND slstate = '0'").Last();
            string no = locked["smanager_code"].ToString();
            Assert.Equal(("700001", "1"), (locked["scode"], locked["sside"]));

            // Unlocking 4 of the 10 succeeds. A further 7 is more than the 6 left and is refused,
            // so the holding is back by 4 only: enable - 10 + 4 = enable - 6.
            Assert.True(T2Service.UnLockPosition(account, 4m, no, null, null, out result), result);
            Assert.False(T2Service.UnLockPosition(account, 7m, no, null, null, out result));
            Assert.Contains("超过", result);
            Assert.Equal(enable - 6m, EnableAmount());

            locked = Send(T2FuncCons.QueryLock, "serial_no", no).Rows[0];
            // After the part unlock the lock shows state "2" with 4 released and 6 outstanding,
            // plus one unlock record for 4 in state "1".
            Assert.Equal(("2", 4m, 6m), (locked["slstate"], locked["known_release_namount"], locked["nnot_release_namount"]));
            DataRow unlocked = Send(T2FuncCons.QueryUnLock, "lock_no", no).Rows.Cast<DataRow>().Single();
            Assert.Equal((4m, "1"), (unlocked["srequest_namount"], unlocked["srelease_state"]));

            // An amount of 0 releases everything left: the lock goes to state "1" and the whole 10
            // is usable again.
            Assert.True(T2Service.UnLockPosition(account, 0m, no, null, null, out result), result);
            Assert.Equal("1", Send(T2FuncCons.QueryLock, "serial_no", no).Rows[0]["slstate"]);
            Assert.Equal(enable, EnableAmount());
        }

        /// <summary>The hold lock page's purchase quota: the continuous account's enabled funds over the goods' price.</summary>
        [Fact]
        public void PurchaseQuotaIsTheEnabledFundsOverTheGoodsPrice()
        {
            // QueryQuotaInfo needs only the callback, so it goes to Answer.Of as a method group.
            DataRow quota = Answer.Of(T2Service.QueryQuotaInfo).Table.Select("prod_code = '700001'").Single();
            Assert.Equal(account, quota["fund_account"]);
            // The quota is the whole number of units the funds buy: for example, an enable_balance
            // of 10000 at a price of 3000 gives floor(3.33) = 3.
            Assert.Equal(Math.Floor((decimal)quota["enable_balance"] / (decimal)quota["price"]), quota["purchase_quota"]);
        }

        [Fact]
        public void PledgeApplyAndRevokeChangeTheHoldingAndThePledgeList()
        {
            decimal enable = EnableAmount();
            // One item pledges 3 units of holding detail 700001 against receipt R0001; a Code of 0
            // means success.
            HoldResponse<HoldSupportModel> applied = HoldDetailHttpClient.PostApplyBatch(
                new HoldBatchSupportRequest(new[] { new SupportItemRequest { goodsCode = "700001", holdDetailNo = "700001", holdAmount = 3m } }, "R0001"));
            Assert.Equal(0, applied.Code);
            Assert.Equal(enable - 3m, EnableAmount());

            // The latest list row pledged for 3 gives the record number BEF_JM_NO, which the
            // revoke below needs; the function number is passed as it stands.
            DataRow pledge = Send(315198, "prod_code", "700001").Select("SUPPORT_AMT = 3").Last();
            Assert.Equal(("R0001", 0m), (pledge["RECEIPT_NO"], pledge["HANDLE_AMT"]));
            string no = pledge["BEF_JM_NO"].ToString();

            // The record numbers go in as JSON array text, together with the user and IP from
            // GlobalData.
            var revoke = new HoldMortgageRequest("[\"" + no + "\"]", GlobalData.UserId, GlobalData.IpAddress, "");
            Assert.Equal(0, HoldDetailHttpClient.PostRevoke(revoke).Code);
            Assert.Equal(enable, EnableAmount());
            Assert.DoesNotContain(Send(315198, "prod_code", "700001").Rows.Cast<DataRow>(), r => r["BEF_JM_NO"].ToString() == no);
            // Revoking the same number a second time gives Code -1 and the server's not-found
            // text.
            HoldResponse<HoldSupportModel> again = HoldDetailHttpClient.PostRevoke(revoke);
            Assert.Equal(-1, again.Code);
            Assert.Contains("不存在", again.Msg);
        }

        private static decimal EnableAmount()
        {
            // Unboxes enable_amount from the first row as a decimal; a missing row or a different
            // column type throws and fails the test.
            return (decimal)Send(T2FuncCons.QueryHold, "prod_code", "700001").Rows[0]["enable_amount"];
        }

        private static DataTable Send(int funcNo, string field, string value)
        {
            // Sends a single field as the only parameter. A failed answer fails the test with the
            // server's error text, so callers only ever get successful tables.
            IT2ESBMessage msg = ContinuousChannel.Send(funcNo, new Dictionary<string, object> { { field, value } }, out DataTable dt);
            Assert.True(msg.IsSuccess, msg.ErrorInfo);
            return dt;
        }
    }
}
