/*
 * Shows warning or information message boxes with a single OK button, always dispatched to the
 * application's UI thread.
 */
using System;
using System.Windows;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 提示对话框 (在界面线程上显示; 无界面时不显示)
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// 错误/警告提示
        /// </summary>
        public static void ShowMessageDialog(string text)
        {
            Show(text, MessageBoxImage.Warning);
        }

        /// <summary>
        /// 信息提示
        /// </summary>
        public static void ShowInfoDialog(string text)
        {
            Show(text, MessageBoxImage.Information);
        }

        private static void Show(string text, MessageBoxImage image)
        {
            Application app = Application.Current;
            if (app != null)
            {
                // BeginInvoke queues the box and returns at once, so callers on any thread are not
                // blocked; without a running Application nothing is shown.
                app.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(text, "提示", MessageBoxButton.OK, image)));
            }
        }
    }
}
