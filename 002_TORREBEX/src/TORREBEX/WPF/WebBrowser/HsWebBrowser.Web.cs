/*
 * Gives the web browser control its loading, navigation, script and printing calls, all routed
 * through one assignment. Every load goes through NavURL, which writes both StartUrl and the
 * Address dependency property. HTML becomes a data URL, and script text becomes a javascript URL
 * written straight to the browser field's StartUrl. DocumentCompleted is raised by these methods
 * themselves, synchronously, right after the address is set, and never by a page load.
 * HsWebDocument and CefWebBrowser are thin wrappers that forward script calls and object
 * registration, and they do nothing when there is no engine.
 */
using System;
using System.Linq;
using System.Windows.Navigation;
using System.Windows;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 浏览器控件：网页对话框使用的加载、导航、脚本与文档完成事件，对话框使用的地址、HTML 内容与打印（引擎只有 StartUrl：页面与脚本经它交给引擎）
    /// </summary>
    public partial class HsWebBrowser
    {
        /// <summary>
        /// 文档加载完成事件（地址交给引擎后）
        /// </summary>
        public event EventHandler<NavigationEventArgs> DocumentCompleted;

        /// <summary>
        /// 加载地址；有引擎时为 true
        /// </summary>
        public bool LoadUrl(string url)
        {
            // Setting NavURL also sets Address, which raises AddressChanged whenever the value
            // differs from the current one.
            NavURL = url;
            // Raised at once with null event args, before any page has loaded, so handlers must
            // not read e.
            DocumentCompleted?.Invoke(this, null);
            // The URL is stored even without an engine; the return only tells whether the browser
            // field is non-null.
            return browser != null;
        }

        /// <summary>
        /// 导航到本地文件或地址
        /// </summary>
        public void Navigate(string url, bool newWindow)
        {
            LoadUrl(url);
        }

        public void Navigate(Uri url, bool newWindow)
        {
            // AbsoluteUri throws for a relative Uri, and a null url throws before LoadUrl is
            // reached.
            LoadUrl(url.AbsoluteUri);
        }

        /// <summary>
        /// 显示HTML文本
        /// </summary>
        public void NavigateToString(string html)
        {
            // The event fires here as well, because HsLoadHtml goes through NavURL and not through
            // LoadUrl.
            HsLoadHtml(html);
            DocumentCompleted?.Invoke(this, null);
        }

        /// <summary>
        /// 显示HTML文本（baseUrl 为页面的基地址，数据地址无基地址）
        /// </summary>
        public void LoadString(string html, string baseUrl)
        {
            NavigateToString(html);
        }

        /// <summary>
        /// 在当前页面执行脚本（不改变地址）；无引擎时不执行
        /// </summary>
        public void EvaluateScript(string script, bool wait)
        {
            if (browser != null)
            {
                // The javascript URL bypasses NavURL, so Address keeps the page's address and
                // AddressChanged is not raised. The script text is inserted without any escaping.
                browser.StartUrl = "javascript:" + script;
            }
        }

        /// <summary>
        /// 引擎浏览器 (供页面脚本调用的对象)
        /// </summary>
        public CefWebBrowser GetCefWebBrowser()
        {
            // Returns a new wrapper on each call; with a null browser field the wrapper silently
            // ignores registrations.
            return new CefWebBrowser(browser);
        }

        /// <summary>
        /// 当前页面文档
        /// </summary>
        public HsWebDocument Document
        {
            // Builds a new HsWebDocument on every read, holding only a reference back to this
            // control.
            get { return new HsWebDocument(this); }
        }

        /// <summary>
        /// The change callback forwards WPF's own change args to AddressChanged. WPF calls it only
        /// when the new value differs, so setting the same URL twice raises nothing. The default
        /// value is null.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", typeof(string), typeof(HsWebBrowser),
            new PropertyMetadata(null, (d, e) => ((HsWebBrowser)d).AddressChanged?.Invoke(d, e)));

        /// <summary>
        /// 当前地址
        /// </summary>
        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// 地址改变事件
        /// </summary>
        public event DependencyPropertyChangedEventHandler AddressChanged;

        /// <summary>
        /// 导航地址
        /// </summary>
        public string NavURL
        {
            // Reads back Address, so NavURL reports the last URL assigned even when no engine is
            // present.
            get { return Address; }
            set
            {
                StartUrl = value;
                Address = value;
            }
        }

        /// <summary>
        /// 加载HTML内容
        /// </summary>
        public void HsLoadHtml(string html)
        {
            // Example: "<b>x</b>" becomes "data:text/html;charset=utf-8,%3Cb%3Ex%3C%2Fb%3E". A
            // null html gives a data URL with an empty body.
            NavURL = "data:text/html;charset=utf-8," + Uri.EscapeDataString(html ?? string.Empty);
        }

        /// <summary>
        /// 设置页面内容
        /// </summary>
        public void SetDocContent(string html)
        {
            HsLoadHtml(html);
        }

        /// <summary>
        /// 打印为PDF（由引擎完成；无引擎时不打印）
        /// </summary>
        public void PrintToPDF(string fileName)
        {
            if (browser != null)
            {
                ((dynamic)browser).PrintToPDF(fileName);
            }
        }
    }

    /// <summary>
    /// 页面文档：调用页面中的脚本函数
    /// </summary>
    public class HsWebDocument
    {
        private readonly HsWebBrowser owner;

        internal HsWebDocument(HsWebBrowser owner)
        {
            this.owner = owner;
        }

        public object InvokeScript(string function, object[] args)
        {
            // Backslashes are doubled before quotes are escaped; reversing the order would double
            // the backslash added for each quote. Example: args {"a\"b", 5} gives f("a\"b","5");.
            // A null element becomes "", and a null args array throws.
            string quotedArgs = string.Join(",", args.Select(a => "\"" + Convert.ToString(a).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
            owner.EvaluateScript(function + "(" + quotedArgs + ");", false);
            // The script's result is never read back, so this always returns null.
            return null;
        }
    }

    /// <summary>
    /// 资源加载前事件参数
    /// </summary>
    public class BeforeResourceLoadEventArgs : EventArgs
    {
        public string Url { get; set; }
    }
}

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 引擎浏览器：登记供页面脚本调用的对象（交给引擎；无引擎时不登记）
    /// </summary>
    public class CefWebBrowser
    {
        private readonly IWpfWebBrowser engine;

        internal CefWebBrowser(IWpfWebBrowser engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// Dispatched through dynamic, so the engine must expose a RegisterAsyncJsObject method at
        /// run time; with a null engine nothing is registered.
        /// </summary>
        public void RegisterAsyncJsObject(string name, object obj)
        {
            if (engine != null)
            {
                ((dynamic)engine).RegisterAsyncJsObject(name, obj);
            }
        }
    }
}
