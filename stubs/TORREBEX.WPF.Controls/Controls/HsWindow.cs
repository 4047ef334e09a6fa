// Stand-in for the platform's window (TORREBEX.WPF.Controls.HsWindow): a busy lock and the
// background/UI-thread helpers that 013's dialogs call, and where the window opens (WindowLocation,
// the listing window 004 WinHangTrade).
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using TORREBEX.WPF.Core;

namespace TORREBEX.WPF.Controls
{
    public partial class HsWindow : Window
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

        public WindowLocation WindowLocation
        {
            get { return WindowStartupLocation == WindowStartupLocation.CenterScreen ? WindowLocation.ScreenCenter : WindowStartupLocation == WindowStartupLocation.CenterOwner ? WindowLocation.OwnerCenter : WindowLocation.Default; }
            set { WindowStartupLocation = value == WindowLocation.ScreenCenter ? WindowStartupLocation.CenterScreen : value == WindowLocation.OwnerCenter ? WindowStartupLocation.CenterOwner : WindowStartupLocation.Manual; }
        }
    }
}
