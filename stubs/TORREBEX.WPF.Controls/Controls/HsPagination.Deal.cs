// HsPagination members 016's today's-deal page calls: the page shown under the name PageIndex, and
// a refresh button with its event.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsPagination
    {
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
