/*
 * Holds the data for the order-confirmation dialog: the list of orders to confirm, and a
 * visibility value for the cancel control. GetEntrustConfirmVm returns the instance held in a
 * static field.
 */
using System.Collections.ObjectModel;
using TORREBEX.WPF.Core;
using System.Windows;
namespace PRIVIRIO.Controls.Dialog
{
    public class EntrustConfirmViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so one value is shared by every caller of GetEntrustConfirmVm.
        /// </summary>
        private static EntrustConfirmViewModel entrustConfirm;
        /// <summary>
        /// 委托确认数据
        /// </summary>
        /// <returns></returns>
        public static EntrustConfirmViewModel GetEntrustConfirmVm()
        {
            return entrustConfirm;
        }

        /// <summary>
        /// 委托确认列表
        /// </summary>
        public ObservableCollection<EntrustConfirmModel> EntrustConfirmList { get; set; }
        /// <summary>
        /// 显示撤单
        /// </summary>
        public Visibility isShowCancel { get; set; }
    }
}
