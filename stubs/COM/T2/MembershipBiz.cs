// Stand-in for the framework's sign-in service (COM.T2.MembershipBiz): the login captcha comes
// from the trading server (314322); the sign-in check itself is a plain stand-in that accepts any
// non-empty account and password (the sign-in service is not rebuilt).
using System.Collections.Generic;
using TORREBEX.Communication;

namespace COM.T2
{
    public static partial class MembershipBiz
    {
        public static bool GetLoginCheckCode(string token, OnReceivedDataTableDelegate callback)
        {
            T2Exception ex = null;
            return T2Operate.AsyncSendT2(314322, "获取登录验证码", new List<string> { "token" }, new List<object> { token }, callback, ref ex);
        }

        public static bool CheckLogin(string account, string pwd, string checkCode, string token, out string msg)
        {
            msg = string.IsNullOrEmpty(account) || string.IsNullOrEmpty(pwd) ? "账号和密码不能为空" : string.Empty;
            return msg.Length == 0;
        }

        public static bool AssetLogin(string account, string pwd, string checkCode, string token, out string msg)
        {
            return CheckLogin(account, pwd, checkCode, token, out msg);
        }
    }
}
