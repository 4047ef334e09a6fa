/*
 * Shows a registration page in the embedded browser registerCef, starting from the URL passed to
 * the constructor. That URL is applied both when the browser is created and when the window loads.
 * Once the browser's address contains the H5 application name, the browser is collapsed and that
 * address is handed to a new RegisterProxy. On closing, the browser is disposed once and a full
 * garbage collection is forced.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using TORREBEX.Tools;
using TORREBEX.WPF.WebBrowser;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// RegisterWnd.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterWnd : TORREBEX.WPF.Controls.HsWindow
    {
        private bool isLoad = false;
        private string tar_uri = "";

        public RegisterWnd(string url)
        {
            InitializeComponent();
            tar_uri = url;
        }
        private void wbContent_AfterBrowserCreated(object sender, EventArgs e)
        {
            registerCef.NavURL = tar_uri;
        }
        private void wbContent_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            string curUrl = registerCef.NavURL;
            // An empty address is skipped, and the match is a plain substring test anywhere in the
            // URL.
            if (curUrl != "" && curUrl.Contains(Alnonex.Framework.H5Common.BusinessConstants.Value.H5APP_NAME))
            {
                //跳转本地页面
                registerCef.Visibility = System.Windows.Visibility.Collapsed;
                RegisterProxy registerProxy = new RegisterProxy();
                registerProxy.SetUrl(curUrl);
            }
         }
            
        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // isLoad is set only when LoadUrl reports success, so a failed load is tried again on
            // the next Loaded event, and a successful one is never repeated.
            if (!isLoad && registerCef.LoadUrl(tar_uri))
            {
                this.isLoad = true;
            }
        }

        /// <summary>
        /// 查询测试资金账号
        /// </summary>
        /// <returns></returns>
        public string Test()
        {
            return "11111";
        }
        public void CloseCurWindow()
        {
            // Dispatcher.Invoke lets callers on any thread hide the window. Hiding does not close
            // it, so the browser stays alive.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Hide();
            }));
        }
        protected override void OnClosed(EventArgs e)
        {
            if (this.registerCef != null)
            {
                this.registerCef.Dispose();
                // Clearing the field lets whichever of OnClosing or OnClosed runs second skip a
                // second Dispose.
                this.registerCef = null;
            }
            // Forces collection and waits for finalizers so the disposed browser's objects are
            // reclaimed before the window finishes closing.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            base.OnClosed(e);
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.registerCef != null)
            {
                this.registerCef.Dispose();
                this.registerCef = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
           
            base.OnClosing(e);
        }
    }
}
