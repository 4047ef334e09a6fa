// Stand-in for the platform's pager (TORREBEX.WPF.Controls.HsPagination): previous/next buttons
// and "page/pages"; CurrentPageIndex counts from 1 and PageIndexChanged tells of a new page; the
// total count and a page change as 013's dialogs set them, and the page under the name PageIndex
// with a refresh button (016's today's-deal page).
using System;
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public class PageIndexChangedEventArgs : EventArgs
    {
        public PageIndexChangedEventArgs(int oldIndex, int newIndex)
        {
            OldPageIndex = oldIndex;
            NewPageIndex = newIndex;
        }

        public int OldPageIndex { get; }
        public int NewPageIndex { get; }
    }

    public delegate void PageIndexChangedEventHandler(DependencyObject sender, PageIndexChangedEventArgs e);

    public partial class HsPagination : ContentControl
    {
        private readonly TextBlock text = new TextBlock { Margin = new Thickness(6, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };
        private int pageSize = 10, recordCount, currentPageIndex = 1;

        public event PageIndexChangedEventHandler PageIndexChanged;

        public HsPagination()
        {
            var prev = new Button { Content = "上一页" };
            var next = new Button { Content = "下一页" };
            prev.Click += (s, e) => GoTo(currentPageIndex - 1);
            next.Click += (s, e) => GoTo(currentPageIndex + 1);
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(prev);
            panel.Children.Add(text);
            panel.Children.Add(next);
            Content = panel;
            ShowPage();
        }

        public int PageSize { get { return pageSize; } set { pageSize = Math.Max(1, value); ShowPage(); } }
        public int RecordCount { get { return recordCount; } set { recordCount = Math.Max(0, value); ShowPage(); } }
        public int CurrentPageIndex { get { return currentPageIndex; } set { currentPageIndex = value; ShowPage(); } }
        public int PageCount { get { return Math.Max(1, (recordCount + pageSize - 1) / pageSize); } }

        private void GoTo(int index)
        {
            if (index < 1 || index > PageCount || index == currentPageIndex)
                return;
            int old = currentPageIndex;
            CurrentPageIndex = index;
            PageIndexChanged?.Invoke(this, new PageIndexChangedEventArgs(old, index));
        }

        private void ShowPage()
        {
            text.Text = currentPageIndex + "/" + PageCount;
        }

        /// <summary>记录总数</summary>
        public int TotalCount { get { return RecordCount; } set { RecordCount = value; } }

        /// <summary>换页</summary>
        public event PageIndexChangedEventHandler SetCurChanged
        {
            add { PageIndexChanged += value; }
            remove { PageIndexChanged -= value; }
        }

        public event RoutedEventHandler RefreshButtonClick;

        public int PageIndex
        {
            get { return CurrentPageIndex; }
            set { CurrentPageIndex = value; }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            var panel = newContent as Panel;
            if (panel == null)
                return;
            var refresh = new Button { Content = "刷新" };
            refresh.Click += (s, e) => RefreshButtonClick?.Invoke(this, e);
            panel.Children.Add(refresh);
        }
    }
}
