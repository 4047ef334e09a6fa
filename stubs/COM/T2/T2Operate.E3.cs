using System.Collections.Generic;
using COM.Model;
using TORREBEX.Communication;

namespace COM.T2
{
    public static partial class T2Operate
    {
        /// <summary>修改密码功能号 (交易服务器替身 T2ServerData.xml 的 ChangePayPwd)</summary>
        public const int ChangePayPwdFunc = 331161;

        /// <summary>
        /// 修改当前账号 (GlobalData.Account) 的密码; kind 为密码类别 (如 "交易密码"); 失败时 err 带回错误信息
        /// </summary>
        public static bool ChangePayPwd(string oldPwd, string newPwd, string kind, ref string err)
        {
            T2Exception ex = null;
            string message = string.Empty;
            var dt = SyncSendT2(ChangePayPwdFunc, "修改密码",
                new List<string> { "fund_account", "password_type", "old_password", "new_password" },
                new List<object> { GlobalData.Account, kind, oldPwd, newPwd }, ref ex, ref message);
            if (dt == null)
                err = message;
            return dt != null;
        }
    }
}
