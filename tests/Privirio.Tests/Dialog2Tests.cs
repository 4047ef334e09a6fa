using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Alnonex.Service.H5Sdk;
using COM.Model;
using PRIVIRIO.Controls.Dialog.Common;
using Privirio.SpotSale.Main;
using TORREBEX.Communication;
using Xunit;

namespace Privirio.Tests
{
    [Collection("session")]
    public class Dialog2SignTests
    {
        private static (IT2ESBMessage Msg, DataTable Table) Send(IT2ESBMessage msg)
        {
            var answers = new BlockingCollection<(IT2ESBMessage, DataTable)>();
            CenterSignUtility.SendMsg((m, t) => answers.Add((m, t)), msg);
            Assert.True(answers.TryTake(out var answer, 5000));
            return answer;
        }

        [Fact]
        public void SignCenterAgreementIsSignedAndLeavesTheListToSign()
        {
            GlobalData.UserId = "u001";
            var query = Send(CenterSignUtility.GetAxgeementEsbMessageByAgent("1"));
            Assert.True(CenterSignUtility.CheckEsbMessage(query.Msg, out _));
            DataRow row = query.Table.Rows.Cast<DataRow>().Single(r => r["sign_id"].ToString() == "2");
            Assert.Equal(("连续交易协议书", "0", "20240102"), (row["busin_name"].ToString(), row["sign_state"].ToString(), row["sign_date"].ToString()));

            var sign = Send(CenterSignUtility.GetAgreementConfirmByAgentEsbMessage(new List<string> { "2" }, new List<string> { "1" }));
            Assert.True(CenterSignUtility.CheckEsbMessage(sign.Msg, out _));
            Assert.Equal("A0002", Assert.Single(sign.Table.Rows.Cast<DataRow>())["agreement_no"]);

            query = Send(CenterSignUtility.GetAxgeementEsbMessageByAgent("1"));
            Assert.DoesNotContain(query.Table?.Rows.Cast<DataRow>() ?? Enumerable.Empty<DataRow>(), r => r["sign_id"].ToString() == "2");
            var again = Send(CenterSignUtility.GetAgreementConfirmByAgentEsbMessage(new List<string> { "2" }, new List<string> { "1" }));
            Assert.False(CenterSignUtility.CheckEsbMessage(again.Msg, out string error));
            Assert.Equal("没有待签订的协议书", error);
        }
    }

    [Collection("quote")]
    public class Dialog2ServerTests
    {
        [Fact]
        public void AddedServerJoinsTheListTheQuoteClientReadsOnce()
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, PrivirioConfig.H5ServerPath);
            string saved = File.ReadAllText(file);
            try
            {
                var server = new H5Endpoint { Name = "备用", Address = "localhost", Port = 9302 };
                HostServers.Add(server);
                HostServers.Add(server);

                H5Session session = H5SdkConfigManager.GetH5Server().Single();
                Assert.Single(session.Services, s => s.Name == "备用" && s.Ip == "localhost" && s.Port == 9302);
                Assert.Equal("主站", session.Services[0].Name);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}
