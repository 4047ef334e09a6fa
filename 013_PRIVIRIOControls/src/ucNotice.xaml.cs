/*
 * A notice list control that creates its NoticeViewModel on load, binds it as data context and
 * asks it to fetch the notice list. Selecting a notice, or double-clicking one, places a
 * PageNoticeDetail for that notice in the shared latest-notice page holder.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;
using PRIVIRIO.Controls;
using COM.T2.Pages;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// ucNotice.xaml 的交互逻辑
    /// </summary>
    public partial class ucNotice : UserControl
    {
        public NoticeViewModel vm;
        public ucNotice()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.vm = new NoticeViewModel();
            this.DataContext = vm;
            vm.RefreshNoticeList();
        }

        public void RefreshNoticInfo()
        {
            // Unlike the Loaded handler, this replaces and rebinds the view model without calling
            // RefreshNoticeList on the new one.
            this.vm = new NoticeViewModel();
            this.DataContext = vm;
        }

        private void lstNotice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NewsInfo info = (sender as ListView).SelectedItem as NewsInfo;
            if (info == null)
            {
                info = (sender as ListView).SelectedValue as NewsInfo;   // Tab切换后SelectedItem属性为空，不符预期
            }
            if (info != null)
            {
                PageNoticeDetail page = new PageNoticeDetail(info);
                LatestPageHolder.LatestNoticePageHolder.SetContent(page);
            }
        }

        /// <summary>
        /// Double-click repeats the selection handler's work so that a notice which is already
        /// selected can be reopened, which SelectionChanged alone would not raise.
        /// </summary>
        private void lstNotice_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            NewsInfo info = (sender as ListView).SelectedItem as NewsInfo;
            if (info == null)
            {
                info = (sender as ListView).SelectedValue as NewsInfo;   // Tab切换后SelectedItem属性为空，不符预期
            }
            if (info != null)
            {
                PageNoticeDetail page = new PageNoticeDetail(info);
                LatestPageHolder.LatestNoticePageHolder.SetContent(page);
            }
        }
    }
}
