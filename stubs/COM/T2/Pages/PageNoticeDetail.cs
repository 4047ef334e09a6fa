// Stand-ins for the framework's notice pages (COM.T2.Pages): the page that shows one notice and
// the holder of the page the terminal's notice area shows.
using System;
using System.Windows.Controls;
using COM.Model;

namespace COM.T2.Pages
{
    /// <summary>Shows a notice: its title over its content (HTML).</summary>
    public partial class PageNoticeDetail : Page
    {
        public PageNoticeDetail(NewsInfo info)
        {
            Info = info;
            Title = info.Title;
            var browser = new WebBrowser();
            var panel = new DockPanel();
            var title = new TextBlock { Text = info.Title, FontSize = 14, Margin = new System.Windows.Thickness(4) };
            DockPanel.SetDock(title, Dock.Top);
            panel.Children.Add(title);
            panel.Children.Add(browser);
            Content = panel;
            if (!string.IsNullOrEmpty(info.Content))
                browser.NavigateToString(info.Content);
        }

        public NewsInfo Info { get; }
    }

    /// <summary>Holds the page the terminal shows in one of its areas; the area follows ContentChanged.</summary>
    public partial class LatestPageHolder
    {
        public static LatestPageHolder LatestNoticePageHolder { get; } = new LatestPageHolder();

        public object Content { get; private set; }

        public event EventHandler ContentChanged;

        public void SetContent(object content)
        {
            Content = content;
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
