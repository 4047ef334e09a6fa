/*
 * Declares the browser and runtime choices, the minimal engine interface, trace logging, and the
 * factory that creates engine controls. GetBrowserControl picks the plugin path for NativeChromium
 * and the reflection path for every other type. It caches the Cef manager in a static field, so
 * initialisation runs once per process after the first success. Every failure, whether a missing
 * library or an exception, ends as null, never as a thrown error.
 */
using System;
using System.Diagnostics;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 浏览器类型
    /// </summary>
    public enum BrowserType
    {
        Chromium,
        NativeChromium,
        IE,
    }

    /// <summary>
    /// 运行时库版本
    /// </summary>
    public enum RuntimeType
    {
        VC2010,
        VC2012,
        VC2013,
        VC2015,
        VC2019,
    }

    /// <summary>
    /// 浏览器引擎接口（由引擎库实现）
    /// </summary>
    public interface IWpfWebBrowser : IDisposable
    {
        /// <summary>
        /// The only member the control uses; page URLs and javascript URLs are both written here.
        /// </summary>
        string StartUrl { get; set; }
    }

    /// <summary>
    /// 浏览器日志
    /// </summary>
    public static class BrowserLog
    {
        public static void Error(string msg)
        {
            // Goes to whatever Trace listeners are configured, under the "WebBrowser" category.
            Trace.WriteLine(msg, "WebBrowser");
        }

        public static void Exception(Exception ex)
        {
            Trace.WriteLine(ex.ToString(), "WebBrowser");
        }
    }

    /// <summary>
    /// 浏览器引擎的获取：Chromium 由 CefLibDir 下的引擎库创建，NativeChromium 由插件目录加载；
    /// 引擎库不在时返回 null（控件不显示页面）
    /// </summary>
    public static class WebBrowserDictionary
    {
        /// <summary>
        /// Stays null while CefManagerInit returns null, so every later call tries initialisation
        /// again.
        /// </summary>
        private static object cefManager;

        public static object GetBrowserControl(BrowserType browserType)
        {
            try
            {
                if (browserType == BrowserType.NativeChromium)
                {
                    // The plugin assembly is requested on every call; a null result ends with a
                    // null control.
                    if (PluginHost.PluginLoader.LoadPluginAssembly() == null) return null;
                    return PluginHost.PluginLoader.CreateBrowserInstance(browserType);
                }
                // Any type other than NativeChromium takes this path; the manager is created once,
                // and a new browser is created on each call.
                if (cefManager == null) cefManager = ReflectionBrowser.CefManagerInit();
                return cefManager == null ? null : ReflectionBrowser.CefBrowserInit();
            }
            catch (Exception ex)
            {
                // The exception is only logged, so callers must handle a null control rather than
                // catch anything.
                BrowserLog.Exception(ex);
                return null;
            }
        }
    }
}
