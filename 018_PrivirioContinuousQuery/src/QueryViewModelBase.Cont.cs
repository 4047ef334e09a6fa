using System;
using System.Collections.Generic;
using System.Linq;
using COM.T2;
using Privirio.Continuous.T2;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 查询基类的同步查询、刷新完成通知与左侧栏
    /// </summary>
    public partial class QueryViewModelBase
    {
        /// <summary>
        /// 一次查询刷新完成
        /// </summary>
        public event EventHandler RefreshFinished;

        /// <summary>
        /// 分页查询的页号
        /// </summary>
        protected int pageNo;

        public string LeftContainerTitle { get; set; }

        public bool LeftContainerOpen { get; set; }

        /// <summary>
        /// 左侧栏的内容
        /// </summary>
        public object LeftContainer { get; set; }

        /// <summary>
        /// 同步查询: 功能号 pid, 条件为请求字段, 账号为连续交易账号; 应答 (或错误) 在消息上
        /// </summary>
        protected T2ESBMessage Query(int pid, Dictionary<string, string> condition)
        {
            IT2ESBMessage msg = UcfContext.T2.GetT2Esbmsg(pid, -1, -1, -1, -1);
            List<string> keys = new List<string> { "fund_account" };
            List<object> values = new List<object> { T2Service.Account };
            foreach (var kv in condition.Where(c => c.Key != "fund_account"))
            {
                keys.Add(kv.Key);
                values.Add(kv.Value);
            }
            try
            {
                UcfContext.T2.SyncGetDataTable(msg, keys, values);
            }
            catch (T2Exception ex)
            {
                UcfContext.LogError("查询[" + pid + "]: " + ex.ErrorInfo);
            }
            return (T2ESBMessage)msg;
        }

        protected void OnRefreshFinished()
        {
            EventHandler handler = RefreshFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 按显示设置转换查询行 (本程序无转换设置: 行原样显示)
        /// </summary>
        protected void convertConfig<T>(ref T model)
        {
        }

        protected void NotifyOfPropertyChange(string propertyName)
        {
            Notify(propertyName);
        }
    }
}
