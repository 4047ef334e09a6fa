/*
 * Base view model for date-ranged query pages. It holds a start and end date, a loading-indicator
 * visibility, and a refresh command that can run only while StartDate is not later than EndDate.
 * Setting either date raises a property change and makes the command re-check that condition.
 * Refresh checks the range again and then calls the overridable Query. Derived classes override
 * RefreshCurrent, Query, the page load and unload hooks and the export hooks, whose defaults do
 * nothing or report success.
 */
using System;
using System.Windows;

using TORREBEX.WPF.Core;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using COM.T2;
using TORREBEX.WPF.Controls;
using TORREBEX.Communication;

namespace Privirio.Continuous.Query
{
    public partial class QueryViewModelBase : ViewModelBase,ITradeFunc,IExport2File
    {
        #region Fields

        /// <summary>
        /// Both dates take DateTime.Now.Date when the instance is created, so a long-lived instance
        /// keeps its creation day until a setter runs.
        /// </summary>
        private DateTime startDate = DateTime.Now.Date;
        private DateTime endDate = DateTime.Now.Date;
        /// <summary>
        /// Starts collapsed, so no loading indicator shows until something assigns Visloading.
        /// </summary>
        private Visibility visloading = Visibility.Collapsed;
        #endregion
        public QueryViewModelBase()
        {
            // The predicate is checked again only when a date setter calls RaiseCanExecuteChanged;
            // a start on the 5th and an end on the 4th disables the button.
            RefreshCommand = new RelayCommand(o => RefreshCurrent(), o => StartDate <= EndDate);
        }
        #region Properties
        /// <summary>
        /// 查询按钮的命令: 起始日期不晚于截止日期时执行 RefreshCurrent
        /// </summary>
        public RelayCommand RefreshCommand { get; }
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
                Notify("StartDate");
                // Without this call the button keeps the enabled state worked out for the previous
                // date.
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                Notify("EndDate");
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion
        #region Functions
        /// <summary>
        /// Refresh calls this with null; the base version does nothing.
        /// </summary>
        protected virtual void Query(object obj)
        {
        }
        public void Refresh()
        {
            // Refresh repeats the command's check because it can be called directly, not only
            // through RefreshCommand.
            if (StartDate > EndDate)
            {
                HsMessageBox.Show("查询日期不合法");
                return;
            }
            Query(null);
        }
        /// <summary>
        /// 新版本的查询方法，绑定到RefreshCommand按钮上
        /// </summary>
        public virtual void RefreshCurrent()
        {
        }
        /// <summary>
        /// 页面加载
        /// </summary>
        public virtual void LoadPage()
        {
        }
        /// <summary>
        /// 页面卸载
        /// </summary>
        public virtual void UnLoadPage()
        {
        }
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual Boolean Export2Excel(String file, out String result)
        {
            // The default export writes no file and reports success with an empty message.
            result = string.Empty;
            return true;
        }
        /// <summary>
        /// 是否允许导出
        /// </summary>
        /// <returns></returns>
        public virtual Boolean CanExport()
        {
            return true;
        }
        #endregion
        #region IExport2File 成员
        public Visibility Visloading
        {
            get { return visloading; }
            set 
            { 
                visloading = value;
                Notify("Visloading");
            }
        }
        #endregion
    }
}
