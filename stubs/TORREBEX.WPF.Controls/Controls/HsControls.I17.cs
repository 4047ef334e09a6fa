// Stand-ins (stream I17) for members of the platform controls that 013's dialogs call:
// HsDataGrid.RefreshDataSource (the rows shown again in the comparer's order) and HsDatePicker.HsText
// (the picked date as yyyy-MM-dd text), HsButton.SelIndex (two-state button), HsWindow's busy lock and
// thread helpers (InitLockGridDialogAsy/CloseLockGridDialog, InBackgroundThread, InvokeOnFrontground),
// HsPagination's TotalCount and SetCurChanged (its page change), DateTimeFormat3.
using System;
using System.Collections;
using System.Windows.Data;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDataGrid
    {
        public void RefreshDataSource(IComparer comparer)
        {
            var view = CollectionViewSource.GetDefaultView(ItemsSource) as ListCollectionView;
            if (view != null)
                view.CustomSort = comparer;
            Items.Refresh();
        }
    }

    public partial class HsDatePicker
    {
        public string HsText
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd") : Text; }
            set
            {
                DateTime d;
                if (DateTime.TryParse(value, out d))
                    SelectedDate = d;
                else
                    Text = value;
            }
        }
    }
}

namespace TORREBEX.WPF.Controls
{
    using System.Threading.Tasks;
    using System.Windows.Input;
    using System.Windows.Threading;

    public partial class HsButton
    {
        /// <summary>两态按钮的状态: 每次点击在 0 与 1 之间切换 (在 Click 之前)</summary>
        public int SelIndex { get; set; }

        protected override void OnClick()
        {
            SelIndex = 1 - SelIndex;
            base.OnClick();
        }
    }

    public partial class HsWindow
    {
        /// <summary>锁住窗口 (忙, 不可操作)</summary>
        public void InitLockGridDialogAsy(object owner, string msg)
        {
            IsEnabled = false;
            Cursor = Cursors.Wait;
        }

        public void CloseLockGridDialog()
        {
            IsEnabled = true;
            Cursor = null;
        }

        /// <summary>后台线程做 work, 完成后在界面线程做 done</summary>
        public void InBackgroundThread(bool showBusy, Action work, Action done)
        {
            Task.Run(work).ContinueWith(t => Dispatcher.BeginInvoke(done));
        }

        public void InvokeOnFrontground(Action action)
        {
            Dispatcher.Invoke(action);
        }

        public void InvokeOnFrontground(Action action, DispatcherPriority priority, object arg)
        {
            Dispatcher.Invoke(action, priority);
        }
    }
}

namespace TORREBEX.WPF.Controls
{
    public partial class HsPagination
    {
        /// <summary>记录总数</summary>
        public int TotalCount { get { return RecordCount; } set { RecordCount = value; } }

        /// <summary>换页</summary>
        public event PageIndexChangedEventHandler SetCurChanged
        {
            add { PageIndexChanged += value; }
            remove { PageIndexChanged -= value; }
        }
    }

    /// <summary>日期时间的显示格式</summary>
    public enum DateTimeFormat3
    {
        YYYYMMDD,
        YYYYMMDDHHMMSS,
        HHMMSS
    }
}
