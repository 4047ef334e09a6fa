// Stand-ins for the trading-client framework's team-work trade channel that the pledge withdraw
// page (018 SupportApply) uses: a package of named structs (TORREBEX.Communication.SendPackage)
// sent to a service for a trade type (TeamWorkAPI.PerformeTradeEx), routed to the trading
// server for the continuous account:
//   core service, DealCuzstoCnclaim  revokes each pledge of the INRPINFO rows (315197, by accno,
//        the pledge's serial number); the first refusal ends it with the server's error;
//   inner service                   checks that none of those pledges is still open (the pledge
//        list, 315198); one still open is an error.
// The answer package carries the error number and text; 0 is success.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM.Model;

namespace TORREBEX.Communication
{
    public class SendPackage
    {
        private readonly Dictionary<string, object> structs = new Dictionary<string, object>();

        public long Type { get; set; }

        public int MessageSubType { get; set; }

        public int ErrorNo { get; set; }

        public string ErrorInfo { get; set; }

        public void AddStruct(string name, int index, object data)
        {
            structs[name + "#" + index] = data;
        }

        public object GetStruct(string name, int index)
        {
            object data;
            return structs.TryGetValue(name + "#" + index, out data) ? data : null;
        }
    }
}

namespace COM
{
    public enum MessageType
    {
        TMMessageTypeTradeInnerB = 1,
    }

    public enum TradeType
    {
        DealCuzstoCnclaim = 1,
    }

    public static class Func
    {
        public enum PackageType
        {
            Message = 1,
        }

        public enum ServiceName
        {
            Topublicservice = 1,
            Innerservice = 2,
        }
    }
}

namespace COM.Model
{
    public class TeamWorkAPI
    {
        private static readonly TeamWorkAPI instance = new TeamWorkAPI();

        public static TeamWorkAPI getInstance()
        {
            return instance;
        }

        /// <summary>Runs the trade; returns the answer's error number (0 success).</summary>
        public int PerformeTradeEx(int messageType, int service, int tradeType, ref TORREBEX.Communication.SendPackage send, ref TORREBEX.Communication.SendPackage receive)
        {
            var rows = (send.GetStruct("INRPINFO", 0) as IEnumerable<HoldDetailModel>) ?? new HoldDetailModel[0];
            foreach (HoldDetailModel r in rows)
            {
                DataTable dt;
                TORREBEX.Communication.IT2ESBMessage msg;
                if (service == (int)COM.Func.ServiceName.Topublicservice && tradeType == (int)COM.TradeType.DealCuzstoCnclaim)
                {
                    msg = TORREBEX.Communication.ContinuousChannel.Send(315197, new Dictionary<string, object> { { "serial_no", r.accno } }, out dt);
                }
                else
                {
                    msg = TORREBEX.Communication.ContinuousChannel.Send(315198, new Dictionary<string, object> { { "serial_no", r.accno } }, out dt);
                    if (msg.IsSuccess && dt != null && dt.Rows.Count > 0)
                    {
                        receive.ErrorNo = -1;
                        receive.ErrorInfo = "冻结记录[" + r.accno + "]未支取";
                        return receive.ErrorNo;
                    }
                }
                if (!msg.IsSuccess)
                {
                    receive.ErrorNo = msg.ErrorNo;
                    receive.ErrorInfo = msg.ErrorInfo;
                    return receive.ErrorNo;
                }
            }
            receive.ErrorNo = 0;
            receive.ErrorInfo = string.Empty;
            return 0;
        }
    }
}
