/*
 * Wraps a browser control inside a WPF ContentControl and picks the concrete control by
 * BrowserType once the template is applied. OnApplyTemplate creates the inner control a single
 * time through WebBrowserDictionary and makes it the Content. It then copies the host's
 * input-method setting onto it, pushes StartUrl and raises AfterBrowserCreated.
 * ReSetBrowserControl disposes the current control and repeats the creation for a new URL.
 * StartUrl is stored locally and forwarded whenever an inner browser exists, so it may be set
 * before or after creation.
 */
using System;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 浏览器控件
    /// </summary>
    public partial class HsWebBrowser : System.Windows.Controls.ContentControl, IDisposable
    {
        /// <summary>
        /// Null until OnApplyTemplate or ReSetBrowserControl creates the inner control, and it
        /// stays null for BrowserType.IE.
        /// </summary>
        private IWpfWebBrowser browser;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BrowserType _browserType;

        /// <summary>
        /// Empty by default, which OnApplyTemplate treats as having no start URL.
        /// </summary>
        private string _startUrl = string.Empty;

        /// <summary>
        /// 浏览器类型
        /// </summary>
        public BrowserType BrowserType
        {
            get { return _browserType; }
            set { _browserType = value; }
        }

        /// <summary>
        /// 初始Url
        /// </summary>
        public string StartUrl
        {
            get
            {
                return _startUrl;
            }
            set
            {
                _startUrl = value;
                // Before the template is applied there is no inner browser, so the value is only
                // kept here and pushed later by OnApplyTemplate.
                if (browser != null)
                {
                    browser.StartUrl = value;
                }
            }
        }

        public IWpfWebBrowser Browser
        {
            get
            {
                return browser;
            }
        }

        /// <summary>
        /// 浏览器构建后事件（可为此事件设置初始URL）
        /// </summary>
        public event EventHandler AfterBrowserCreated;

        /// <summary>
        /// Uses Chromium as the default type.
        /// </summary>
        public HsWebBrowser() : this(BrowserType.Chromium)
        {

        }

        public HsWebBrowser(BrowserType browserType)
        {
            this.BrowserType = browserType;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Templates can be applied more than once, and this guard keeps the existing inner
            // browser instead of building a second one.
            if (browser != null) return;
            System.Windows.Controls.ContentControl rControl;
            switch (this.BrowserType)
            {
                case BrowserType.Chromium:
                case BrowserType.NativeChromium:
                    // A null result from the dictionary casts to null, so the IME and URL steps
                    // below are skipped.
                    rControl = (System.Windows.Controls.ContentControl)WebBrowserDictionary.GetBrowserControl(this.BrowserType);
                    this.Content = rControl;
                    browser = (IWpfWebBrowser)rControl;
                    //坑：InputMethod.SetIsInputMethodEnabled
                    if (browser != null)
                    {
                        // Copies the host's IME on/off setting onto the inner control so that text
                        // input there follows the host's setting.
                        var imeenabled = System.Windows.Input.InputMethod.GetIsInputMethodEnabled(this);
                        System.Windows.Input.InputMethod.SetIsInputMethodEnabled((System.Windows.DependencyObject)browser, imeenabled);
                    }
                    break;
                // IE leaves browser null, so no URL is set, but AfterBrowserCreated is still
                // raised.
                case BrowserType.IE:
                    break;
                default:
                    throw new InvalidOperationException("Unsupport Browser Type : " + this.BrowserType.ToString());
            }
            if (browser != null && !string.IsNullOrEmpty(this.StartUrl))
            {
                browser.StartUrl = this.StartUrl;
            }
            // Handlers run after StartUrl has been pushed, so a URL they set through StartUrl
            // replaces it.
            if (AfterBrowserCreated != null)
            {
                AfterBrowserCreated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 重设该控件以用于访问新的地址（注意：老的资源会被回收）
        /// </summary>
        /// <param name="url"></param>
        public void ReSetBrowserControl(string url)
        {
            // Disposes the current inner browser before building a new one. Unlike
            // OnApplyTemplate, a type without a case falls through without an exception.
            if (browser != null)
            {
                browser.Dispose();
            }
            BrowserType bType = this.BrowserType;
            switch (bType)
            {
                case BrowserType.Chromium:
                case BrowserType.NativeChromium:
                    System.Windows.Controls.ContentControl rControl = (System.Windows.Controls.ContentControl)WebBrowserDictionary.GetBrowserControl(bType);
                    this.Content = rControl;
                    browser = (IWpfWebBrowser)rControl;
                    break;
            }
            // An empty url leaves the new control without a start address. The StartUrl property
            // itself is not updated here.
            if (browser != null && !string.IsNullOrEmpty(url))
            {
                browser.StartUrl = url;
            }
            if (AfterBrowserCreated != null)
            {
                AfterBrowserCreated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Does nothing when no inner browser has been created.
            if (this.Browser == null) return;
            this.Browser.Dispose();
        }
    }
}
