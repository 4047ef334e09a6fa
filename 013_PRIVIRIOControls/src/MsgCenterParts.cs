/*
 * Bridges page scripts, announcements and message updates to the host. A script object wraps the
 * text it receives in WvmanArgs and passes it to whatever handler the owner assigned. A window
 * shows a URL in an embedded browser. A single shared notifier relays message-update delays to its
 * subscribers.
 */
using System;
using System.Windows;
using TORREBEX.WPF.WebBrowser;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 页面脚本调用的对象: 页面要在新窗口打开的内容交给 OpenUrlInNewWindowAction
    /// </summary>
    public class WvmanOperations
    {
        public Action<WvmanArgs> OpenUrlInNewWindowAction { get; set; }

        public void OpenUrlInNewWindow(string data)
        {
            // Does nothing when no handler is assigned; the handler runs synchronously on the
            // caller's thread.
            OpenUrlInNewWindowAction?.Invoke(new WvmanArgs { Data = data });
        }
    }

    public class WvmanArgs
    {
        public string Data { get; set; }
    }

    /// <summary>
    /// 公告中的跳转链接: 在新窗口打开
    /// </summary>
    public class WebJump : Window
    {
        public WebJump(string url)
        {
            Title = url;
            Width = 900;
            Height = 640;
            var browser = new HsWebBrowser();
            browser.NavURL = url;
            Content = browser;
        }
    }

    /// <summary>
    /// 消息提示: 消息内容更新后通知 (延时毫秒)
    /// </summary>
    public class PRIVIRIOMessage
    {
        public static PRIVIRIOMessage Instance { get; } = new PRIVIRIOMessage();

        /// <summary>消息内容已更新 (参数为延时)</summary>
        public event Action<int> UpdateMsgContent;

        public void OnUpdateMsgContent(int delay)
        {
            UpdateMsgContent?.Invoke(delay);
        }
    }
}
