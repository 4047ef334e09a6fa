/*
 * Wraps the login service calls: fetching a captcha code, asking whether an account needs a
 * captcha, and checking credentials. One shared instance, handed out by GetLoginBiz, holds the
 * captcha control, an error callback and the last request token. GetCheckCode stores that token
 * and sends an asynchronous request. The reply reaches the control only when the token it echoes
 * matches, so replies for earlier accounts are ignored. AssetLogin reuses the stored token, so
 * GetCheckCode must run first; the static helpers call T2Operate directly.
 */
using COM.T2;
using EControl.Util;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;

namespace PRIVIRIO.Controls.BizHelper
{
    public class LoginBiz
    {
        /// <summary>
        /// Set by GetCheckCode to the account plus the "pcClient" suffix; stays null until then,
        /// and is both the reply filter and AssetLogin's token.
        /// </summary>
        string lastToken;
        HsCaptcha m_captcha;

        System.Action<string> _actShowError;

        /// <summary>
        /// Both constructors are private, so GetLoginBiz is the only way to obtain an instance.
        /// </summary>
        LoginBiz() { }

        LoginBiz(HsCaptcha captcha, System.Action<string> errShower)
        {
            this.m_captcha = captcha;
            _actShowError = errShower;
        }
        private static LoginBiz cur;
        public static LoginBiz GetLoginBiz(HsCaptcha captcha, System.Action<string> errShower)
        {
            // The first call creates the instance. Later calls replace the captcha control and
            // error callback on that same instance, so lastToken carries over between callers.
            if (cur == null)
                cur = new LoginBiz(captcha, errShower);
            else
            {
                cur.m_captcha = captcha;
                cur._actShowError = errShower;
            }
            return cur;
        }
        /// <summary>
        /// 请求验证码图片
        /// </summary>
        /// <param name="account"></param>
        public void GetCheckCode(string account)
        {
            // For example, account "abc" gives token "abcpcClient", which the reply must echo back
            // before the code is shown.
            this.lastToken = account + "pcClient";
            MembershipBiz.GetLoginCheckCode(lastToken, CallbackCheckCode);
        }
        private void CallbackCheckCode(IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
            // A null or empty reply reports the failure through the error callback, if one was
            // given, and leaves the captcha unchanged.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                if (this._actShowError != null)
                    this._actShowError("验证码获取失败，请稍后重试");
                return;
            }
            var dr = dataTable.Rows[0];
            string code;
            // A missing column yields an empty string. An empty token can never equal a lastToken
            // built by GetCheckCode, because that token always ends in the suffix.
            if (dataTable.Columns.Contains("check_code"))
            {
                code = dr["check_code"].ToString();
            }
            else
            {
                code = string.Empty;
            }

            string token;
            if (dataTable.Columns.Contains("token"))
            {
                token = dr["token"].ToString();
            }
            else
            {
                token = string.Empty;
            }
            // Drops replies that belong to an earlier request.
            if (token == this.lastToken)
            {
                RefreshCaptcha(code);
            }
        }

        private void RefreshCaptcha(string checkCode)
        {
            if (checkCode == null)
                return;
            // When called off the control's thread, the method re-posts itself through the
            // control's Dispatcher and sets the value on the next pass.
            var tr = UIElementHelper.IsThreadRight(m_captcha);
            if (tr) { m_captcha.SetValue(checkCode); }
            else
            {
                m_captcha.Dispatcher.BeginInvoke(new System.Action(() => this.RefreshCaptcha(checkCode)));
            }
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="account"></param>
        /// <param name="pwd"></param>
        /// <param name="checkCode"></param>
        /// <param name="token"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool CheckLogin(string account, string pwd, string checkCode, string token, out string msg)
        {
            return MembershipBiz.CheckLogin(account, pwd, checkCode, token, out msg);
        }

        public bool AssetLogin(string account, string pwd, string checkCode, out string msg)
        {
            // Unlike CheckLogin, this method takes no token argument and sends lastToken, which is
            // null if GetCheckCode was never called.
            return MembershipBiz.AssetLogin(account, pwd, checkCode, this.lastToken, out msg);
        }

        /// <summary>
        /// Sends the token exactly as given, without the suffix. The result only tells whether an
        /// exception was reported while sending; the data arrives later through callback.
        /// </summary>
        public static bool GetLoginCheckCode(string token, OnReceivedDataTableDelegate callback)
        {
            List<string> key = new List<string>(new string[] { "token" });
            List<object> obj = new List<object>(new object[] { token });

            T2Exception ex = null;
            T2Operate.AsyncSendT2(314322, "获取登录验证码", key, obj, callback, ref ex);
            if (ex == null) //异步发送不走此处
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public static bool IsShowCheckCode(string account)
        {
            bool result = false;
            List<string> key = new List<string>(new string[] { "account" });
            List<object> obj = new List<object>(new object[] { account });
            T2Exception ex = null;

            string mssage = string.Empty;
            System.Data.DataTable dt;
            dt = T2Operate.SyncSendT2(314521, "根据用户名查询登录是否需要输入验证码接口", key, obj, ref ex, ref mssage);
            // Returns true only when the first row's "result" text is exactly "true", compared
            // case-sensitively. A null or empty table, a missing column or any other value gives
            // false.
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Columns.Contains("result"))
                {
                    if (dt.Rows[0]["result"].ToString() == "true")
                        result = true;
                }
            }
            return result;
        }

        public static string SynGetLoginCheckCode(string token)
        {
            // Appends the suffix itself, unlike the static GetLoginCheckCode.
            token = token + "pcClient";
            List<string> key = new List<string>(new string[] { "token" });
            List<object> obj = new List<object>(new object[] { token });

            T2Exception ex = null;
            System.Data.DataTable dt = null;
            string message = "";
            dt = T2Operate.SyncSendT2(314322, "获取登录验证码", key, obj, ref ex, ref message);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    if (dt.Columns.Contains("check_code"))
                    {
                        message = dt.Rows[0]["check_code"].ToString();
                    }
                }
            }
            // Returns the check code when the reply has one; otherwise it returns whatever text
            // SyncSendT2 left in message, which starts out empty.
            return message;
        }


    }
}
