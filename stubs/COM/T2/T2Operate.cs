// Stand-in for the trading-client framework's T2 helpers (COM.T2.T2Operate): send a function
// number with named fields through UcfContext.T2 (the fields split from a name, value, … list),
// unpack packed answer tables, and change the account's password (003 ResetLoginPassword).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using COM.Model;

namespace COM.T2
{
    public static partial class T2Operate
    {
        /// <summary>
        /// 异步发送; 应答交给回调. 发送时出错 ex 带回错误, 返回 false
        /// </summary>
        public static bool AsyncSendT2(int funcNo, string funcName, List<string> keys, List<object> values, OnReceivedDataTableDelegate callback, ref T2Exception ex)
        {
            IT2ESBMessage request = null;
            try
            {
                request = UcfContext.T2.GetT2Esbmsg(funcNo, -1, -1, -1, -1);
                UcfContext.T2.AsyncGetDataTable(request, callback, keys, values);
                return true;
            }
            catch (T2Exception e)
            {
                ex = e;
                UcfContext.LogError(funcName + "[" + funcNo + "]: " + e.ErrorInfo);
                return false;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(request);
            }
        }

        /// <summary>
        /// 同步发送; 出错时 ex 和 message 带回错误, 返回 null
        /// </summary>
        public static DataTable SyncSendT2(int funcNo, string funcName, List<string> keys, List<object> values, ref T2Exception ex, ref string message)
        {
            IT2ESBMessage request = null;
            try
            {
                request = UcfContext.T2.GetT2Esbmsg(funcNo, -1, -1, -1, -1);
                return UcfContext.T2.SyncGetDataTable(request, keys, values);
            }
            catch (T2Exception e)
            {
                ex = e;
                message = e.ErrorInfo;
                UcfContext.LogError(funcName + "[" + funcNo + "]: " + e.ErrorInfo);
                return null;
            }
            finally
            {
                UcfContext.T2.ReleaseT2Esbmsg(request);
            }
        }

        /// <summary>字段名, 值, 字段名, 值 ... 中的字段名</summary>
        public static List<string> Keys(object[] fields)
        {
            List<string> keys = new List<string>();
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                keys.Add((string)fields[i]);
            }
            return keys;
        }

        /// <summary>字段名, 值, 字段名, 值 ... 中的值</summary>
        public static List<object> Values(object[] fields)
        {
            List<object> values = new List<object>();
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                values.Add(fields[i + 1]);
            }
            return values;
        }

        /// <summary>应答的错误信息</summary>
        public static string GetErrorInfo(IT2ESBMessage esbmsg)
        {
            return esbmsg == null ? string.Empty : esbmsg.ErrorInfo;
        }

        /// <summary>解开打包在一个字段里的结果集</summary>
        public static DataTable GetDtFromByteArray(byte[] data)
        {
            var dt = new DataTable();
            using (var ms = new MemoryStream(data))
                dt.ReadXml(ms);
            return dt;
        }

        /// <summary>日期转为 yyyyMMdd 整数</summary>
        public static int DateTime2Int(DateTime date)
        {
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }

        /// <summary>Unpacks a packed answer field (a byte array); null for anything else (the shared controls, 013).</summary>
        public static DataTable GetDtFromByteArray(object data)
        {
            var bytes = data as byte[];
            return bytes == null ? null : GetDtFromByteArray(bytes);
        }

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
