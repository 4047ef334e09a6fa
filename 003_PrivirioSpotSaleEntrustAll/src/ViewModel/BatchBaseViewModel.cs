#region << 文件说明 >>
/*
 * ========================================================================
 * 文 件 名：BatchBaseViewModel.cs
 * 文件标识：定义委托编码规则、字段、构造函数、属性和方法等.
 * ========================================================================
*/
#endregion

using System;
using System.Timers;
using System.Windows;

using TORREBEX.WPF.Core;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using Privirio.SpotSale.Pickup.ViewModel;
using COM.XmlOperate;
using PRIVIRIO.Controls;
using TORREBEX.Communication;

using System.Threading.Tasks;
using COM.Layout;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 描述:定义委托流程的模型视图基类
    /// </summary>
    class BatchBaseViewModel : SpotEntrustBase, ITradeFunc, IExport2File, ITradeViewModelSet,IStopSend, IUpdataWithAction,IUpdataUC
    {
        #region 成员
        protected object obj;
        protected int sendTotalAmount;	//委托总量
        protected int maxCount;//最大委托笔数
        protected object taskSend;	//委托线程
        protected int counter;//委托笔数计数器
        /// <summary>股东账户</summary>
        protected object tradeAccount;

        /// <summary>代码</summary>
        protected object tradeCode;

        /// <summary>委托数量</summary>
        protected int tradeAmount;

        /// <summary>委托价格</summary>
        protected decimal tradePrice;
        protected decimal tradePriceStep;//价差		
        private bool _islatest;//是否使用最新价委托
        private object timerEntrsut;//计时器
        protected bool isOk;//是否收到委托应答
        #endregion

        #region 公共属性
        private object entrustDg; //资产查询显示属性
        /// <summary>
        /// The getter returns null and the setter stores nothing, so a view bound to StrInfo reads
        /// no text and any text written to it is dropped.
        /// </summary>
        public string StrInfo
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// EntrustDg has no setter and its getter returns null, so callers and bindings always
        /// receive null rather than an AssetAndHoldViewModel.
        /// </summary>
        public AssetAndHoldViewModel EntrustDg
        {
            get { return null; }
        }
       
        private string bk;//板块
        private int splitAmount; //拆分量
        private int sendInterval;

        /// <summary>
        /// Declared as decimal, like tradePriceStep, so a price step such as 0.01 is held exactly
        /// in base ten and adding it ten times gives 0.10, which double does not guarantee.
        /// </summary>
        private decimal orderPriceStep;//挂单价差
        private bool enableBtn;//将委托按钮设为不可触发

        /// <summary>拆分数量</summary>
        public int SplitAmount
        {
            // Reads return 0 whatever was assigned, because the setter keeps nothing; a binding
            // that writes 500 and reads back gets 0.
            get { return 0; }
            set { }
        }
        /// <summary>发送间隔(单位毫秒)</summary>
        public int SendInterval
        {
            // The setter keeps nothing, so SendInterval reads as 0 milliseconds no matter what was
            // assigned.
            get { return 0; }
            set { }
        }
        /// <summary>挂单价差</summary>
        public decimal OrderPriceStep
        {
            // Reads give 0m and assignments are dropped, so the order price step seen through this
            // property stays zero.
            get { return 0m; }
            set { }
        }
        public bool EnableBtn
        {
            // EnableBtn always reads true, so a button bound to it stays enabled even after false
            // is assigned.
            get { return true; }
            set { }
        }
        #endregion

        #region 命令属性
        private object cmdStopEntrsut;
        private object cmdClearInput;
		 /// <summary>
        ///  停止委托命令
        /// </summary>
        public RelayCommand CmdStopEntrust
        {
            // Both command getters return null, so a button bound to CmdStopEntrust or
            // CmdClearInput gets no command to execute.
            get { return null; }
        }
        /// <summary>
        ///  清空输入命令
        /// </summary>
        public RelayCommand CmdClearInput
        {
            get { return null; }
        }
        #endregion

        #region 命令处理
		/// <summary>
        /// 停止委托
        /// </summary>
        private void StopEntrust()
        {

        }

        /// <summary>
        /// 清空输入
        /// </summary>
        private void ClearInput()
        {

        }

        #endregion

        #region 私有性方法

        /// <summary>
        /// 启用定时器
        /// </summary>
        protected void StartTimer()
        {
        }
        /// <summary>
        /// 停用定时器
        /// </summary>
        protected void StopTimer()
        {
            
        }

        /// <summary>
        /// The timer elapsed handler has an empty body, so an elapsed event changes no state here.
        /// </summary>
        void TimerEntrsut_Elapsed(object sender, ElapsedEventArgs e)
        {
        }
        #endregion

        #region 公共接口
        /// <summary>
        /// 设置是否使用最新价委托
        /// </summary>
        /// <param name="isnew"></param>
        public void SetIsLatest(bool isnew) 
        {
        }
        /// <summary>
        /// 双击数据时填仓
        /// </summary>
        /// <param name="obj"></param>
        public void DgDoubleClick(object obj)
        {
        }
        #region ITradeFunc接口(这四个接口是必须实现的方法和属性，如果不需要，则方法体留空)
        /// <summary>
        /// 刷新数据
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// GetAction returns null, so a caller gets no delegate to run and must check for null
        /// before invoking the result.
        /// </summary>
        public Action GetAction()
        {
            return null;
        }
        /// <summary>
        /// 强行终止,停止委托
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// 设置数据加载状态,主要是为了让界面显示为繁忙状态而不能操作
        /// </summary>
        /// <param name="isBusy"></param>
        public override void SetBusy(bool isBusy)
        {
        }
        #endregion
        /// <summary>
        /// This override of the base submit hook has an empty body, so a submit routed through this
        /// class sends no order and ignores obj.
        /// </summary>
        protected override void SubmitTrade(object obj)
        {
        }
        #endregion

        #region IExport2File接口
        /// <summary>
        /// CanExport reports true in every case, so export is never blocked by this check.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }
        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns>true: 导出成功  false: 导出失败</returns>
        public bool Export2Excel(string file, out string result)
        {
            // result is set to an empty string before returning true, so every call reports a
            // successful export with no message and writes no file.
            result = "";
            return true;
        }
        #endregion

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// LoadPage and UnLoadPage have empty bodies, so showing or hiding the page sets up and
        /// releases no state.
        /// </summary>
        public void LoadPage()
        {

        }

        public void UnLoadPage()
        {

        }

        /// <summary>
        /// Receives the array of send tasks and takes no action on them, so the completion of a
        /// batch triggers nothing here.
        /// </summary>
        void OnSendTasksCompleted(Task[] tasks)
        {
        }

        void OnSendFinished()
        {
        }
    }
}
