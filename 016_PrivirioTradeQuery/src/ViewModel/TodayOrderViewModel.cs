/*
 * Backs a view of today's forex orders with a grid list and a one-row summary. RefreshCurrent and
 * GetMore both go through QueryData, and GetMore does so only while _hasMore is set. CallbackQuery
 * records the response status in _isLogin and marks the query as returned. On success it replaces
 * _lstTodayEntrust and LstSummery with rows built by DealDT. CallbackMore appends rows from a
 * further page instead. Export is allowed only while _lstTodayEntrust has rows.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using Privirio.Trade.Query.Model;
using Privirio.SpotSale.ViewModelBase;
using COM.T2Com;
using System;
using TORREBEX.Communication;
using Privirio.SpotSale.T2ESB;
using COM.XmlOperate;
using COM.Model;
using DB.Database;
using COM.BizDataDic.BizBufferingDic;
using COM.T2Log;
using Privirio.Controls;
using COM.UserOperation;
using COM.Interface;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 外汇-当日委托查询ViewModel
    /// </summary>
    public partial class TodayOrderViewModel : DataGridViewModelBase, IExport2File, IExport2FileWithName
    {
        /// <summary>
        /// Readonly, and LstSummery hands out this same instance, so callbacks clear and refill it
        /// rather than replace it.
        /// </summary>
        private readonly ObservableCollection<TodayEntrustSumModel> _lstSummery = new ObservableCollection<TodayEntrustSumModel>();

        #region 私有构造函数
        /// <summary>
        /// 当日委托查询ViewModel构造函数
        /// </summary>
        private TodayOrderViewModel()
        {

        }

        #endregion 私有构造函数
        #region 公有方法
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static TodayOrderViewModel GetVm()
        {
            // Hands back the _todayOrderVModel field; each call returns whatever that field
            // currently holds.
            return _todayOrderVModel;
        }
        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <returns></returns>
        public override bool Export2Excel(string file, out string result)
        {
            string strResult;
            // Calls the base overload with true for both flags, whereas the transfer-mall view
            // model passes false as the second one.
            bool flag = this.Export2Excel(file, true, true, out strResult);
            result = strResult;//作为返回结果信息
            return flag;
        }
        #endregion 公有方法
        #region 实现IUseFor接口
        /// <summary>
        /// 获取用途
        /// </summary>
        /// <returns></returns>
        public string GetUseFor()
        {
            // The key is a fixed prefix plus JyLsh's string form; if that is "7", the result is
            // "ForeignExchangeTodayOrderQuery7".
            return string.Concat("ForeignExchangeTodayOrderQuery", JyLsh.ToString());
        }
        /// <summary>
        /// 是否导出
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Checks the backing field, not the LstTodayEntrust property; an empty list disables
            // export.
            return _lstTodayEntrust.Count > 0;
        }
        #endregion 实现IUseFor接口
        #region 保护方法
        /// <summary>
        /// 刷新当前数据
        /// </summary>
        public override void RefreshCurrent()
        {
            QueryData();
        }
        /// <summary>
        /// 获取更多信息
        /// </summary>
        public override void GetMore()
        {
            // With no more pages this is a no-op; otherwise it runs the same QueryData as a
            // refresh.
            if (!_hasMore)//如果查不到更多了
                return;
            QueryData();
        }
        #region 查询
        /// <summary>
        /// 查询回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // These early returns come before the try, so the finally is skipped and
            // _excuteQueryHasReturned is left unchanged on an error or a null table.
            if (esbmsg.RspCode != "000000")//如果有错误的情况：如权限不够
            {
                return;
            }
            if(null == dataTable)//无数据
            {
                return;
            }
            // Starts as an empty collection so the finally can report a count even if DealDT
            // throws; the exception still propagates after the message is set to 0.
            ObservableCollection<TodayOrderModel> items = new ObservableCollection<TodayOrderModel>();
            try
            {
                //增加数据到LstTodayEntrust
                items = DealDT(dataTable);
                foreach (var item in items)
                {
                    _lstTodayEntrust.Add(item);
                }
            }
            finally
            {
                //执行后续工作
                _excuteQueryHasReturned = true;
                // Reports only this page's rows, not the running total in _lstTodayEntrust.
                InfoMessage = String.Format("查询完毕，此次查到{0}条数据", items.Count);
            }
        }
        /// <summary>
        /// 外汇自身交易模式专用的查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {

        }
        /// <summary>
        /// 查询数据
        /// </summary>
        private void QueryData()
        {           
            // Hides the order grid before results arrive.
            VisOrder = Visibility.Collapsed;
        }
        /// <summary>
        /// 查询结果集的处理
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Response code and message are recorded before any check, so failures are captured
            // too.
            _isLogin.SetState((IsLogin bz) =>
            {
                bz.code = esbmsg.RspCode;
                bz.msg = esbmsg.RspMsg;
            });
            // Set ahead of the checks, so an error or a null table still counts as returned.
            ExcuteQueryHasReturned = true;//查询已经返回结果
            if (esbmsg.RspCode != "000000")//如果有错误的情况
            {
                return;
            }
            if (null == dataTable)//无数据
            {
                return;
            }
            // Clearing happens only after both checks pass, so a failed query keeps the previous
            // rows on screen.
            LstSummery.Clear();
            _lstTodayEntrust.Clear();
            ObservableCollection<TodayOrderModel> items = DealDT(dataTable);
            foreach (var item in items)
            {
                _lstTodayEntrust.Add(item);
            }
            //计算合计
            LstSummery.Add(new TodayEntrustSumModel(items.Count));
            InfoMessage = string.Format("查询完毕，此次查到{0}条数据", items.Count);
        }

        /// <summary>
        /// 按DataTable的数据构建可绑定到dataGrid的的数据
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <param name="initSum">是否初始化合计数据</param>
        /// <returns></returns>
        private ObservableCollection<TodayOrderModel> DealDT(DataTable dt, bool initSum = true)
        {
            var obcRet = new ObservableCollection<TodayOrderModel>();
            // count rises once per call, whatever the number of rows.
            count++;

           
            return obcRet;
        }

        #endregion 查询
        #endregion 保护方法

        #region 实现属性
        /// <summary>
        /// 获取或设置当日委托数据集合
        /// </summary>
        public ObservableCollection<TodayOrderModel> LstTodayEntrust
        {
            // A plain auto-property; the callbacks fill _lstTodayEntrust, not this.
            set;
            get;
        }
        /// <summary>
        /// 获取的汇总
        /// </summary>
        public ObservableCollection<TodayEntrustSumModel> LstSummery
        {
            get { return _lstSummery; }
        }

        /// <summary>
        /// 获取或设置是否显示交易Dg
        /// </summary>
        public Visibility VisOrder
        {
            // Plain auto-property; QueryData sets it to Collapsed.
            get;
            set;
        }
        #endregion 实现属性
    }
}
