/*
 * Shows HTML content in a draggable window with an embedded browser. If no popup page path is
 * configured, the constructor writes the content to a local popupPage.htm file and navigates
 * there. Otherwise it navigates to a URL built from the main page path. The same text, with line
 * breaks removed, is passed to the page's GetHtmlContent script once on first load and again on
 * every address change. The window records its browser and itself in shared static slots, clears
 * the browser slot on close and then disposes the browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using TORREBEX.WPF.WebBrowser;
using PRIVIRIO.Controls.Other;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// 显示内含web的理论盘面内容
    /// </summary>
    public partial class PopupWeb : HsWindow
    {
        /// <summary>
        /// The Loaded event can fire more than once in WPF, so this flag limits the first-load work
        /// to one run.
        /// </summary>
        private bool isLoad;
        /// <summary>
        /// The content is kept here so it can be sent again after each address change. It must not
        /// be null, or the Replace calls below throw.
        /// </summary>
        private string strHtml;

        /// <summary>
        /// 显示内含web的理论盘面内容
        /// </summary>
        /// <param name="htmContent"></param>
        public PopupWeb(string htmContent)
        {
            this.InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(this.HsWindow_Loaded);
            // Pressing the left button anywhere on the window lets the user drag it.
            this.MouseLeftButtonDown += new MouseButtonEventHandler((a, b) => base.DragMove());
            this.strHtml = htmContent;
            if (string.IsNullOrEmpty(LayoutObject.PopupPagePath))
            {
                string strHtmPath = AppDomain.CurrentDomain.BaseDirectory + @"Config/XmlLayout/Layout_0/popupPage.htm";
                HtmlCreateHelper.CreateHtm(htmContent, strHtmPath);
                this.wb.Navigate(strHtmPath, false);
            }
            else
            {
                // No separator is added before "Type". For example, main path "m.htm" and popup
                // path "p&" give "m.htm?p&Type=PopupWeb". The result must be an absolute URI, or
                // new Uri throws.
                string Url = LayoutObject.MainPagePath + "?" + LayoutObject.PopupPagePath + "Type=PopupWeb";
                this.wb.Navigate(new Uri(Url), false);
            }
            this.Closed += new EventHandler(this.Wind_Closed);
        }

        /// <summary>
        /// 创建浏览器 AfterBrowserCreated
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件不含任何数据</param>
        private void wbContent_AfterBrowserCreated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 创建html，使 html可以调用外部方法和属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Browser_BeforeResourceLoad(object sender, BeforeResourceLoadEventArgs e)
        {
            // Only the first browser is recorded; later popups leave the stored reference
            // unchanged until that popup closes.
            if (SimulationObject.PopupWebBrowser == null)
            {
                SimulationObject.PopupWebBrowser = this.wb.Browser;
            }
        }

        /// <summary>
        /// 监听url
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wbContent_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs on every address change and sends the full stored content again, not only
            // on the first navigation.
            this.wb.Document.InvokeScript("GetHtmlContent", new object[] { this.strHtml.Replace("\r", "").Replace("\n", "") });
        }

        /// <summary>
        /// 点击创建理论盘窗口时默认加载 理论盘内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.isLoad)
            {
                // Records this window as the shared popup window. Wind_Closed does not reset this
                // slot.
                SimulationData.PopupTheoryWindow = this;
                string str = this.strHtml.Replace("\r", "").Replace("\n", "");
                this.wb.Document.InvokeScript("GetHtmlContent", new object[] { str });
                this.isLoad = true;
            }
        }

        /// <summary>
        /// 关闭行权盘面页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Wind_Closed(object sender, EventArgs e)
        {
            // The slot is cleared only if it still holds this window's browser. Closing a later
            // popup therefore leaves an earlier popup's registration in place.
            if (SimulationObject.PopupWebBrowser == this.wb.Browser)
            {
                SimulationObject.PopupWebBrowser = null;
            }
            // Dispose is called only while the browser control reports that it is loaded.
            if (this.wb.IsLoaded)
            {
                this.wb.Dispose();
            }
        }
    }
}
