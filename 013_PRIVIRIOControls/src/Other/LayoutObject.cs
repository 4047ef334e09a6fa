using System.IO;
using System.Text;
using System.Windows;
using TORREBEX.WPF.WebBrowser;

namespace PRIVIRIO.Controls.Other
{
    /// <summary>
    /// 版面的网页路径: 主页面与弹出页面的参数 (未设弹出页面参数时弹出窗口写本地页面)
    /// </summary>
    public static class LayoutObject
    {
        /// <summary>版面主页面地址</summary>
        public static string MainPagePath { get; set; } = string.Empty;

        /// <summary>弹出页面的参数 (主页面地址 ? 之后的部分)</summary>
        public static string PopupPagePath { get; set; } = string.Empty;
    }

    /// <summary>
    /// 理论盘面: 弹出网页的浏览器
    /// </summary>
    public static class SimulationObject
    {
        public static IWpfWebBrowser PopupWebBrowser { get; set; }
    }

    /// <summary>
    /// 理论盘面: 弹出的窗口
    /// </summary>
    public static class SimulationData
    {
        public static Window PopupTheoryWindow { get; set; }
    }

    /// <summary>
    /// 生成本地网页
    /// </summary>
    public static class HtmlCreateHelper
    {
        /// <summary>把 HTML 写入文件 (目录不在时建立)</summary>
        public static void CreateHtm(string html, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, html ?? string.Empty, Encoding.UTF8);
        }
    }
}
