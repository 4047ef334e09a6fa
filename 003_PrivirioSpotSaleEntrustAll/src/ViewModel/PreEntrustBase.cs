/*
 * Base view model for pre-order screens: it holds the pending rows (listAll) and the current list
 * (LstPreBuy), and exposes commands for selection, cancelling, adding an entry and submitting.
 * Each command object is created on its first read and cached. The selection commands choose their
 * action by the text of the command parameter and keep selectCounter in step with listAll.
 * SubmitLocal builds a HangPreBuyModel from the entry fields and Set.CodeBuyData and passes it to
 * Add2LstInternal, which hands the values to UpdateList. SubmitPre chooses between the virtual
 * SubmitSelectPre and SubmitAll, which are no-ops here and are overridden by subclasses. Export
 * runs through binder.DoUiAction, with CanExport as the guard.
 */
using System;
using System.Collections.Generic;
using COM.ModelBase;
using COM.Resource;
using TORREBEX.WPF.Core;
using System.Collections.ObjectModel;
using COM.TradeCore;
using COM.Model.TradeModel;
using System.Windows;
using COM.Interface;
using COM.Model;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 预委托基类
    /// </summary>
    class PreEntrustBase : SpotEntrustBase, IExport2File, ITradeViewModelSet, IUpdataUC
    {
        #region 成员属性
        /// <summary>
        /// 当前选中项的数目
        /// </summary>
        protected int selectCounter;

        /// <summary>
        /// 是否在批量里选中
        /// </summary>
        protected bool isSubmitAll;

        /// <summary>
        /// 批量预下单是否全部成功
        /// </summary>
        protected bool isAllSuccess;

        /// <summary>
        /// 记录批量预买入处理结果字符串
        /// </summary>
        protected object jqNoInfo;

        /// <summary>
        /// 记录批量预卖出处理结果字符串
        /// </summary>
        protected object jqNumInfo;

        /// <summary>
        /// 是否最新界面
        /// </summary>
        bool isLatest = true;
        #endregion

        #region 属性
        /// <summary>
        /// 是否最新界面
        /// </summary>
        protected bool IsLatest { get { return isLatest; } set { isLatest = value; } }

        #region 提交股票
        /// <summary>
        /// 提交股票
        /// </summary>
        RelayCommand submitLocalCmd;
        /// <summary>
        /// 提交股票
        /// </summary>
        public RelayCommand SubmitLocalCmd
        {
            get
            {
                // Creates the command on the first read and returns the same instance afterwards,
                // so every binding shares one command object.
                return submitLocalCmd == null ? submitLocalCmd = new RelayCommand(SubmitLocal) : submitLocalCmd;
            }
        }
        #endregion

        #region 选中按钮命令
        /// <summary>
        /// 选中按钮命令
        /// </summary>
        UserCommand selectCmd;
        /// <summary>
        /// 选中按钮命令
        /// </summary>
        public UserCommand SelectCmd
        {
            get
            {
                // Built lazily like SubmitLocalCmd; the parameter text chooses select all, invert
                // or clear.
                return selectCmd == null ? selectCmd = new UserCommand(SelectCancel) : selectCmd;
            }
        }
        #endregion

        #region 撤单按钮命令
        /// <summary>
        /// 撤单按钮命令
        /// </summary>
        UserCommand cancelCmd;
        /// <summary>
        /// 撤单按钮命令
        /// </summary>
        public UserCommand CancelCmd
        {
            get
            {
                // Built lazily; cancelling removes the selected rows from listAll and resets the
                // counter.
                return cancelCmd == null ? cancelCmd = new UserCommand(CancelOrder) : cancelCmd;
            }
        }
        #endregion

        #region 预买入预卖出
        /// <summary>
        /// 预买入预卖出
        /// </summary>
        RelayCommand<object> submitPreCmd;
        /// <summary>
        /// 预买入预卖出
        /// </summary>
        public RelayCommand<object> SubmitPreCmd
        {
            get
            {
                // Built lazily; the parameter text chooses between the selected-rows path and the
                // all-rows path.
                return submitPreCmd == null ? submitPreCmd = new RelayCommand<object>(SubmitPre) : submitPreCmd;
            }
        }
        #endregion

        #region 成员属性
        /// <summary>
        /// 预委托列表
        /// </summary>
        ObservableCollection<HangPreBuyModel> lstPreBuy = new ObservableCollection<HangPreBuyModel>();

        /// <summary>
        /// 忙碌可视
        /// </summary>
        Visibility visBusy = Visibility.Collapsed;
        #endregion

        /// <summary>
        /// 预买卖列表
        /// </summary>
        public ObservableCollection<HangPreBuyModel> LstPreBuy
        {
            get { return lstPreBuy; }
            // The setter only replaces the field; nothing else is done here when the collection
            // changes.
            set { lstPreBuy = value; }
        }

        /// <summary>
        /// 繁忙可见
        /// </summary>
        public Visibility VisBusy
        {
            get { return visBusy; }
            set { visBusy = value; }
        }

        /// <summary>
        /// 本地股票操作
        /// </summary>
        bool enableLocal;
        /// <summary>
        /// 本地股票操作
        /// </summary>
        public bool EnableLocal
        {
            get { return enableLocal; }
            set { enableLocal = value; }
        }
        #endregion

        #region 选中撤销
        /// <summary>
        /// 选中撤销
        /// </summary>
        void SelectCancel(object obj)
        {
            // Compares the parameter's exact text. Any other text does nothing, and a null
            // parameter throws NullReferenceException from ToString.
            if (obj.ToString() == "全选")
            {
                SelectAll();
            }
            else if (obj.ToString() == "反选")
            {
                ReverseAll();
            }
            else if (obj.ToString() == "全不选")
            {
                UnSelectAll();
            }
        }
        #endregion

        #region 反选
        /// <summary>
        /// 反选
        /// </summary>
        void ReverseAll()
        {
            if (listAll == null || listAll.Count == 0) return;

            for (int i = 0; i < this.listAll.Count; i++)
            {
                this.listAll[i].IsSelected = !this.listAll[i].IsSelected;
            }

            // Inverting turns the selected count into its complement. Example: with 5 rows and 2
            // selected, 3 are selected afterwards. This holds only if selectCounter was accurate
            // before the call.
            this.selectCounter = this.listAll.Count - this.selectCounter;
        }
        #endregion

        #region 全不选
        /// <summary>
        /// 全不选
        /// </summary>
        void UnSelectAll()
        {
            if (listAll == null || listAll.Count == 0) return;
            for (int i = 0; i < this.listAll.Count; i++)
            {
                this.listAll[i].IsSelected = false;
            }
            // Every row is now unselected, so the counter is set directly rather than counted
            // again.
            selectCounter = 0;
        }
        #endregion

        #region 全选
        /// <summary>
        /// 全选
        /// </summary>
        void SelectAll()
        {
            if (listAll == null || listAll.Count == 0) return;
            for (int i = 0; i < this.listAll.Count; i++)
            {
                this.listAll[i].IsSelected = true;
            }
            // Every row is selected, so the counter equals the row count.
            selectCounter = listAll.Count;
        }
        #endregion

        #region 撤单
        /// <summary>
        /// 撤单
        /// </summary>
        void CancelOrder(object obj)
        {
            // RemoveSelect removes every selected row, so no selection remains and the counter can
            // be reset to zero.
            RemoveSelect();

            this.selectCounter = 0;
        }
        #endregion

        #region 移除已选
        /// <summary>
        /// 移除已选
        /// </summary>
        protected void RemoveSelect()
        {
            if (listAll == null || listAll.Count == 0) return;

            // Collects the rows first and removes them afterwards, because removing by index
            // inside the scan would skip the row that shifts into the removed slot.
            List<HangPreBuyModel> removeLst = new List<HangPreBuyModel>();

            for (int i = 0; i < listAll.Count; i++)
            {
                if (listAll[i].IsSelected)
                {
                    removeLst.Add(listAll[i]);
                }
            }

            for (int i = 0; i < removeLst.Count; i++)
            {
                listAll.Remove(removeLst[i]);
            }

            // When the last row is removed, RemoveAll clears the list anyway.
            if (listAll.Count == 0)
            {
                RemoveAll();
            }
        }
        #endregion

        #region 清除全部
        /// <summary>
        /// 清除全部
        /// </summary>
        protected void RemoveAll()
        {
            listAll.Clear();
        }
        #endregion

        #region 股票
        /// <summary>
        /// 股票
        /// </summary>
        void SubmitLocal()
        {
            Add2Lst();
        }
        #endregion

        #region 加入的当前列表
        /// <summary>
        /// 加入的当前列表
        /// </summary>
        void Add2Lst()
        {
            HangPreBuyModel item = new HangPreBuyModel();
            // The code is read before Set.ClearCodeBuyData runs; the reverse order would leave the
            // row without its code.
            item.CodeValue = Set.CodeBuyData;
            Set.ClearCodeBuyData();

            // Numbers are stored as text and parsed back in Add2LstInternal, so these strings must
            // stay parsable as decimal and int.
            item.CountValue = CountData.ToString();
            item.MoneyValue = MoneyData.ToString();
            item.NameValue = NameData;
            item.PriceValue = PriceData.ToString();

            Add2LstInternal(item);
        }
        #endregion

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        protected void Add2LstInternal(HangPreBuyModel model)
        {
            // Parses price and count from the row's text, which throws FormatException if either
            // is not numeric. It passes null as the first and last arguments of Datas and sends
            // the result to UpdateList.
            UpdateList(new Optn().Datas(null, model.CodeValue, model.NameValue,
                Convert.ToDecimal(model.PriceValue), Convert.ToInt32(model.CountValue), null));
        }
        #endregion

        #region 选中预买入预卖出
        /// <summary>
        /// 选中预买入预卖出
        /// </summary>
        void SubmitPre(object obj)
        {
            // Only this exact text runs the selected-rows path; every other parameter runs
            // SubmitAll, and a null parameter throws NullReferenceException.
            if (obj.ToString() == "按选中预买入")
            {
                SubmitSelectPre();
            }
            else
            {
                SubmitAll();
            }
        }
        #endregion

        #region 选中预买入
        /// <summary>
        /// 选中预买入
        /// </summary>
        protected virtual void SubmitSelectPre()
        { }
        #endregion

        #region 一键预买入
        /// <summary>
        /// 一键预买入
        /// </summary>
        protected virtual void SubmitAll()
        {
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        public void Update()
        {

        }
        #endregion

        #region 能否导出(IExport2File)
        /// <summary>
        /// 能否导出
        /// </summary>
        /// <returns>返回值表示成功与否</returns>
        public bool CanExport()
        {
            // Export is refused when listAll is null or empty, when the binder disallows it, or
            // while the binder is busy.
            if (listAll == null || listAll.Count == 0) return false;

            return (!binder.CanExport() || binder.IsBusy()) ? false : true;
        }
        #endregion

        #region 导出成Excel(IExport2File)
        /// <summary>
        /// 导出成Excel
        /// </summary>
        /// <param name="file">成功文件</param>
        /// <param name="result">导出结果</param>
        /// <returns>返回值表示成功与否</returns>
        public bool Export2Excel(string file, out string result)
        {
            result = null;
            string exportResult = null;

            // Result starts false and exportResult starts null, so if the callbacks have not set
            // them by the time DoUiAction returns, the method returns false with a null message.
            bool Result = false;
            binder.DoUiAction(() =>
            {
                // Runs as the action passed to DoUiAction; CanExport is passed as the second
                // delegate, and the third is called with the outcome.
                Result = binder.Export2Excel(file);
            }, () =>
            {
                return CanExport();
            }, (isSuccess, exception) =>
            {
                // On failure or an exception the message stays null; otherwise the text reports
                // whether the file was written.
                if (!isSuccess || exception != null) return;

                exportResult = Result ? "导出成功" : "导出失败或取消";
            });

            result = exportResult;
            return Result;
        }
        #endregion

        #region 设置最新界面状态(实现ITradeViewModelSet )
        /// <summary>
        /// 设置最新界面状态
        /// </summary>
        /// <param name="set">设置值</param>
        public void SetIsLatest(bool set)
        {
            // Writes the same field that the IsLatest property reads and writes.
            isLatest = set;
        }
        #endregion

        #region 获取日志信息请求(实现ITradeViewModelSet)
        /// <summary>
        /// 获取日志信息请求
        /// </summary>
        /// <returns>返回值表示成功与否</returns>
        public override string GetMsg()
        {
            // Always returns null.
            return null;
        }
        #endregion

        #region 获取预加载请求
        /// <summary>
        /// 获取预加载请求
        /// </summary>
        /// <returns>返回值表示成功与否</returns>
        public override string GetResultStr()
        {
            // Always returns null.
            return null;
        }
        #endregion
    }
}
