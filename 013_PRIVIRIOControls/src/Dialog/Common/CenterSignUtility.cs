/*
 * Builds and sends the requests for querying and signing a user's pending agreements, and reads
 * their replies. A caller builds a message with one of the Get methods, passes it to SendMsg with
 * a callback, and tests the reply with CheckEsbMessage. FormatConvertHelp turns sign state codes
 * into display text. Every request carries GlobalData.UserId as it stands when the message is
 * built.
 */
using System.Collections.Generic;
using COM.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.Common
{
    /// <summary>
    /// 签约中心: 用户待签协议的查询与签订 (交易服务的协议书功能 305646 / 305625)
    /// </summary>
    public static class CenterSignUtility
    {
        /// <summary>查询待签订协议书</summary>
        public const int QueryAgreementFunc = 305646;
        /// <summary>签订协议书</summary>
        public const int SignAgreementFunc = 305625;

        /// <summary>当前用户待签协议的查询请求 (agent_flag 为代理标志)</summary>
        public static IT2ESBMessage GetAxgeementEsbMessageByAgent(object agent_flag)
        {
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(QueryAgreementFunc, -1, -1, -1, -1);
            msg.AddParamValue("user_id", GlobalData.UserId);
            // A null agent_flag is still sent, as an empty string.
            msg.AddParamValue("agent_flag", agent_flag == null ? "" : agent_flag.ToString());
            return msg;
        }

        /// <summary>签订所选协议的请求 (协议编号与签约中心编号以逗号相连)</summary>
        public static IT2ESBMessage GetAgreementConfirmByAgentEsbMessage(List<string> signIdList, List<string> signCenterIdList)
        {
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(SignAgreementFunc, -1, -1, -1, -1);
            msg.AddParamValue("user_id", GlobalData.UserId);
            // Both lists are joined with commas in their given order, so entry i of signIdList
            // pairs with entry i of signCenterIdList. For example, [a,b] and [x,y] become "a,b"
            // and "x,y", and an empty list becomes an empty string.
            msg.AddParamValue("sign_id", string.Join(",", signIdList));
            msg.AddParamValue("sign_center_id", string.Join(",", signCenterIdList));
            msg.AddParamValue("ip_address", GlobalData.IpAddress ?? "");
            msg.AddParamValue("mac_address", GlobalData.MacAddress ?? "");
            return msg;
        }

        /// <summary>异步发送, 应答交给回调</summary>
        public static void SendMsg(OnReceivedDataTableDelegate callback, IT2ESBMessage msg)
        {
            // Returns at once; the reply arrives later through callback.
            UcfContext.T2.AsyncGetDataTable(msg, callback, null, null);
        }

        /// <summary>应答是否成功; 失败时 error_msg 为错误信息</summary>
        public static bool CheckEsbMessage(IT2ESBMessage esbmsg, out string error_msg)
        {
            // A null reply gives the no-reply text and false. Otherwise error_msg is the reply's
            // ErrorInfo, or empty when that is null, and it is filled even on success.
            error_msg = esbmsg == null ? "无应答" : esbmsg.ErrorInfo ?? "";
            return esbmsg != null && esbmsg.IsSuccess;
        }
    }

    /// <summary>
    /// 签约中心的显示转换
    /// </summary>
    public static class FormatConvertHelp
    {
        /// <summary>签约状态名 (0 未签, 1 已签, 2 已解除)</summary>
        public static string SignStateStringBy(string sign_state)
        {
            switch (sign_state)
            {
                case "0": return "未签约";
                case "1": return "已签约";
                case "2": return "已解除";
                // Any other code, null included, is returned unchanged.
                default: return sign_state;
            }
        }
    }
}
