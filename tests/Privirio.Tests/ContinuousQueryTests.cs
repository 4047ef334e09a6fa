using System.Data;
using COM.Model;
using COM.TQ;
using Privirio.Continuous.Query.ContinuousContract.HoldDetail;
using Privirio.Continuous.T2.Com.ComBusmanage;
using Privirio.Continuous.T2;
using TORREBEX.Communication;
using TORREBEX.Pub.DataAccess;
using TORREBEX.WPF.Library;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>Continuous trading queries (018): their request channels against the trading stand-in.</summary>
    [Collection("session")]
    public class ContinuousQueryTests
    {
        public ContinuousQueryTests()
        {
            GlobalData.Account = "100001";
            GlobalData.UserId = "u001";
            GlobalData.TradeAccountList.Clear();
            GlobalData.TradeAccountList.Add(new TradeAccountModel { MarketID = "2", TradeAccount = "200001" });
        }

        [Fact]
        public void DeliveryApplyShowsInTheDeliveryDetailQuery()
        {
            Assert.True(T2Service.SubmitDeliveryApply("200001", "700001", "R0001", "1", 3000m, 7m, "2", "0", "62220001", out string result), result);

            var param = new Param { QueryNameCode = "Query_DeliveryDetail_Privirio.Continuous.Query" };
            param.AddParam("700001");
            IT2ESBMessage msg = null;
            DataTable dt = null;
            DataAccess.GetInstance().Query(param, (m, t) => { msg = m; dt = t; });

            Assert.True(msg.IsSuccess);
            DataRow row = dt.Select("REGS_CTRT_QNTY = 7").Single();
            Assert.Equal("700001", row["CTRT_NO"]);
            Assert.Equal("白银现货", row["REGS_SPEC"]);
            // every column the delivery view model reads is in the answer
            Assert.All(typeof(Privirio.Continuous.Query.DeliveryModel).GetProperties().Where(p => p.DeclaringType == typeof(Privirio.Continuous.Query.DeliveryModel)),
                p => Assert.True(dt.Columns.Contains(p.Name), p.Name));
        }

        [Fact]
        public void UnknownNamedQueryIsAnErrorAnswer()
        {
            IT2ESBMessage msg = null;
            DataAccess.GetInstance().Query(new Param { QueryNameCode = "Query_None" }, (m, t) => msg = m);
            Assert.False(msg.IsSuccess);
        }

        [Fact]
        public void SummaryOfTodaysDealsComesTypedThroughTheEsbAgent()
        {
            // fills against the resting sell of 200002 at 3000
            Assert.True(T2Service.SubmitEntrust("200001", "700001", "0", "1", 3100m, 3m, null, "", out string result), result);

            DataRow row = EsbAnswer(TQuery.QUERY_ORDER).Select("GOODS_CODE = '700001'").Single();
            Assert.Equal("200001", row["TRADE_ACCOUNT"]);
            Assert.True(row.Field<int?>("BUSINESS_AMOUNT") >= 3);
            Assert.Equal(3000m, row.Field<decimal>("NEW_PRICE"));
            Assert.Equal(0m, Convert.ToDecimal(EsbAnswer(TQuery.QUERY_HOLDDETAIL).Select("GOODS_CODE = '700001'").Single()["DIRECTION"]));
            Assert.Equal(3000m, row.Field<decimal?>("ASK_PRICE"));
            Assert.Equal(3300m, row.Field<decimal?>("LIMIT_UP"));
        }

        private static DataTable EsbAnswer(TQuery query)
        {
            var msg = new ESBMessage(MessageType.Request, (int)TService.TService_Query, (int)query, (int)EPlatform.EP_EMS);
            var st = new ServerTime();
            st.MAP.Add("tradeAccount", TraderInfoModel.TradeAccount);
            msg.servertimes.Add(st);
            var answer = new TaskCompletionSource<DataTable>();
            EClient.ESBAgent.AsyncCall((int)TService.TService_Query, "3001", msg, (m, t) => answer.TrySetResult(t));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }

        [Fact]
        public void AmendCancelsTheOrderAndPlacesTheNewOne()
        {
            Assert.True(T2Service.SubmitEntrust("200001", "700001", "0", "1", 2800m, 4m, null, "", out string result), result);
            string old = result.Substring(result.IndexOf('：') + 1);

            var amend = new EntrustInfoModel { CancelNo = old, ProductA_CODE = "700001", TradeDirection = "0", EntrustPrice = "2810", EntrustAmount = "6" };
            Assert.True(EntrustUfxManage.ConinuousEntrust(amend, 8), amend.ReportResult);
            string now = amend.ReportResult.Substring(amend.ReportResult.IndexOf('：') + 1);

            DataTable orders = TodayOrders();
            Assert.Equal("6", orders.Select("bf1 = '" + old + "'").Single()["States"]);
            DataRow placed = orders.Select("bf1 = '" + now + "'").Single();
            Assert.Equal(2810m, placed["Entst_Prc"]);
            Assert.Equal(6m, placed["Entst_Amt"]);
        }

        [Fact]
        public void LockAndPartUnlockChangeTheHoldingAndShowInTheRecords()
        {
            decimal enable = EnableAmount();
            Assert.True(T2Service.LockPosition("200001", "700001", 10m, null, null, out string result), result);
            Assert.Equal(enable - 10m, EnableAmount());

            DataRow locked = Send(T2FuncCons.QueryLock, "fund_account", "200001").Select("nnot_release_namount = 10 AND slstate = '0'").Last();
            string no = locked["smanager_code"].ToString();
            Assert.Equal("700001", locked["scode"]);
            Assert.Equal("1", locked["sside"]);

            Assert.True(T2Service.UnLockPosition("200001", 4m, no, null, null, out result), result);
            Assert.False(T2Service.UnLockPosition("200001", 7m, no, null, null, out result));
            Assert.Contains("超过", result);
            Assert.Equal(enable - 6m, EnableAmount());

            locked = Send(T2FuncCons.QueryLock, "serial_no", no).Rows[0];
            Assert.Equal("2", locked["slstate"]);
            Assert.Equal(4m, locked["known_release_namount"]);
            Assert.Equal(6m, locked["nnot_release_namount"]);
            DataRow unlocked = Send(T2FuncCons.QueryUnLock, "lock_no", no).Rows.Cast<DataRow>().Single();
            Assert.Equal(4m, unlocked["srequest_namount"]);
            Assert.Equal("1", unlocked["srelease_state"]);

            Assert.True(T2Service.UnLockPosition("200001", 0m, no, null, null, out result), result);
            Assert.Equal("1", Send(T2FuncCons.QueryLock, "serial_no", no).Rows[0]["slstate"]);
            Assert.Equal(enable, EnableAmount());
        }

        [Fact]
        public void HoldLockThroughTheLockUrlShowsInTheWorkersRows()
        {
            decimal before = Convert.ToDecimal(HoldWorkerRow()["H_NUM"]);
            var input = new LockHoldInputModel { TradeAccount = "200001", GoodsCode = "700001", LockAmount = "5" };
            TradeCommonProcessor.SendNoCallBack(new SingleMessage(T2Message.LockedHoldUrl, input), out string error);
            Assert.Equal("", error);

            DataRow hold = HoldWorkerRow();
            Assert.Equal(before - 5m, Convert.ToDecimal(hold["H_NUM"]));
            Assert.Equal("1", hold["H_COUNT"]);
            DataTable locks = Worker("Privirio.Continuous.Query.LockPositionQueryWorker.dll", "200001", "", "", "");
            Assert.Contains(locks.Rows.Cast<DataRow>(), r => (decimal)r["amount"] == 5m && r["status"].ToString() == "0");

            input.LockAmount = (before + 1m).ToString();
            TradeCommonProcessor.SendNoCallBack(new SingleMessage(T2Message.LockedHoldUrl, input), out error);
            Assert.Contains("可用持仓不足", error);
        }

        [Fact]
        public void PledgeApplyAndRevokeChangeTheHoldingAndThePledgeList()
        {
            decimal enable = EnableAmount();
            HoldResponse<HoldSupportModel> applied = HoldDetailHttpClient.PostApplyBatch(
                new HoldBatchSupportRequest(new[] { new SupportItemRequest { goodsCode = "700001", holdDetailNo = "700001", holdAmount = 3m } }, "R0001"));
            Assert.Equal(0, applied.Code);
            Assert.Equal("700001 3", HoldSupportModel.BuildSuccessSummary(applied.Data));
            Assert.Equal(enable - 3m, EnableAmount());

            DataRow pledge = Send(315198, "prod_code", "700001").Select("SUPPORT_AMT = 3").Last();
            Assert.Equal("R0001", pledge["RECEIPT_NO"]);
            Assert.Equal(0m, pledge["HANDLE_AMT"]);
            string no = pledge["BEF_JM_NO"].ToString();

            Assert.Equal(0, HoldDetailHttpClient.PostRevoke(new HoldMortgageRequest("[\"" + no + "\"]", "u001", "127.0.0.1", "")).Code);
            Assert.Equal(enable, EnableAmount());
            Assert.DoesNotContain(Send(315198, "prod_code", "700001").Rows.Cast<DataRow>(), r => r["BEF_JM_NO"].ToString() == no);
            HoldResponse<HoldSupportModel> again = HoldDetailHttpClient.PostRevoke(new HoldMortgageRequest("[\"" + no + "\"]", "u001", "127.0.0.1", ""));
            Assert.Equal(-1, again.Code);
            Assert.Contains("不存在", again.Msg);
        }

        [Fact]
        public void PledgeWithdrawThroughTheTeamWorkChannelRevokesTheSelectedPledges()
        {
            Assert.True(T2Service.SupportApply("700001", "700001", 2m, "R0001", out string result), result);
            HoldDetailModel pledge = ComFunc.GetSupportApplyInfo("700001").Last();
            Assert.Equal(2m, pledge.holdamount);
            var selected = new List<HoldDetailModel> { pledge };

            Assert.Equal(-1, Perform(COM.Func.ServiceName.Innerservice, selected, out TORREBEX.Communication.SendPackage receive));
            Assert.Contains(pledge.accno, receive.ErrorInfo);
            Assert.Equal(0, Perform(COM.Func.ServiceName.Topublicservice, selected, out receive));
            Assert.Equal(0, Perform(COM.Func.ServiceName.Innerservice, selected, out receive));
            Assert.DoesNotContain(ComFunc.GetSupportApplyInfo("700001"), p => p.accno == pledge.accno);
            Assert.NotEqual(0, Perform(COM.Func.ServiceName.Topublicservice, selected, out receive));
        }

        private static int Perform(COM.Func.ServiceName service, List<HoldDetailModel> rows, out TORREBEX.Communication.SendPackage receive)
        {
            var send = new TORREBEX.Communication.SendPackage();
            send.AddStruct("INRPINFO", 0, ComFunc.SetBusiSubIndexStruct(rows));
            receive = new TORREBEX.Communication.SendPackage();
            return TeamWorkAPI.getInstance().PerformeTradeEx((int)COM.MessageType.TMMessageTypeTradeInnerB, (int)service, (int)COM.TradeType.DealCuzstoCnclaim, ref send, ref receive);
        }

        [Fact]
        public void HoldDetailRowsCarryTheColumnsTheHoldDetailPageReads()
        {
            DataTable dt = Send(305636, "prod_code", "700001");
            foreach (string c in "HOLD_DETAIL_NO B_DATE RECEIPT_NO BEF_JM_NO TRANS_REASON_TYPE BIZ_DATE TRANS_AMT CLIENT_CODE CLIENT_NAME PROD_CODE PROD_NAME SUB_PROD_CODE BASIS_QTY UNIT_CODE BEF_JM_DAY IS_FUND_OCCUPATION HANDLE_AMT VARIETY_CODE VARIETY_NAME".Split(' '))
                Assert.True(dt.Columns.Contains(c), c);
            DataRow row = dt.Rows[0];
            Assert.Equal("张三", row["CLIENT_NAME"]);
            Assert.Equal("AG", row["VARIETY_CODE"]);
            Assert.Equal(row["enable_amount"], row["TRANS_AMT"]);
        }

        private static DataRow HoldWorkerRow()
        {
            return Worker("Privirio.Continuous.Query.LockHoldQueryWorker.dll", "200001", "", "全部", "700001").Rows[0];
        }

        private static DataTable Worker(string worker, params object[] args)
        {
            var answer = new TaskCompletionSource<DataTable>();
            BackgroundDispatcher.GetInstance().Push("", worker, args, (m, t) => answer.TrySetResult(t));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }

        [Fact]
        public void LockDetailRowsAndUnlockGoThroughTheVtLayer()
        {
            Assert.True(T2Service.LockPosition("200001", "700001", 8m, null, null, out string result), result);
            string no = Send(T2FuncCons.QueryLock, "fund_account", "200001").Select("nnot_release_namount = 8").Last()["serial_no"].ToString();

            DataRow detail = VtDetail(no);
            Assert.Equal(8m, detail["VT478"]);
            Assert.Equal("B", detail["VT477"]);
            Assert.Equal(new DateTime(2099, 12, 31), detail["VT472"]);

            var request = new Dictionary<string, string> { { "AccountType", "200001" }, { "LockedNo", no }, { "UnLockedAmount", "3" } };
            Assert.True(new COM.T2Com.TradeManagerInMemory().SendUnlockquest("301551", request, null, null, out string msg), msg);
            Assert.Equal(5m, VtDetail(no)["VT478"]);
            request["UnLockedAmount"] = "6";
            Assert.False(new COM.T2Com.TradeManagerInMemory().SendUnlockquest("301551", request, null, null, out msg));
            Assert.Contains("超过", msg);
        }

        private static DataRow VtDetail(string lockedNo)
        {
            var message = new Dictionary<string, Dictionary<string, string>> { { "VT470", new Dictionary<string, string> { { "LockedNo", lockedNo } } } };
            Assert.True(COM.T2Com.T2ESBCommunication.CreateInstance().Query("VT470", message, out DataTable dt).IsSuccess);
            return dt.Rows.Cast<DataRow>().Single();
        }

        private static decimal EnableAmount()
        {
            return (decimal)Send(T2FuncCons.QueryHold, "prod_code", "700001").Rows[0]["enable_amount"];
        }

        private static DataTable Send(int funcNo, string field, string value)
        {
            IT2ESBMessage msg = ContinuousChannel.Send(funcNo, new Dictionary<string, object> { { field, value } }, out DataTable dt);
            Assert.True(msg.IsSuccess, msg.ErrorInfo);
            return dt;
        }

        private static DataTable TodayOrders()
        {
            var answer = new TaskCompletionSource<DataTable>();
            Assert.True(T2Service.QueryTodayOrder((m, t) => answer.TrySetResult(t), 0));
            Assert.True(answer.Task.Wait(5000));
            return answer.Task.Result;
        }
    }
}
