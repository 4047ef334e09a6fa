/*
 * A window that shows one news item's content as HTML in the wbDetail browser. The caller sets
 * CurNews before the window loads. The Loaded handler then encodes the content so that every
 * character above 127 becomes a numeric entity, and navigates the browser to that string.
 */
using TORREBEX.WPF.Controls;
using System;
using System.Windows;
using COM.Model;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// NoticeDetail.xaml 的交互逻辑
    /// </summary>
    public partial class PgNoticeDetail : HsWindow
    {
        public NewsInfo CurNews;
        public RefreshNoticInfoDelegate RefreshNoticInfo;

        string strHtml;
        private bool isLoad = false;

        public PgNoticeDetail()
        {
            InitializeComponent();
        }
        #region Event
        private void WbDetail_AfterBrowserCreated(object sender, EventArgs e)
        {
        }
        private void wbDetail_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void refreshNoticeDetail(NewsInfo info)
        {
            if (info == null)
                return;
            // A null Content renders an empty page, while a null CurNews leaves the browser
            // untouched.
            strHtml = ConvertExtendedASCII(info.Content ?? string.Empty);
            wbDetail.NavigateToString(strHtml);
        }
        #endregion

        #region 方法
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.refreshNoticeDetail(CurNews);
        }

        /// <summary>
        /// Turns every char above 127 into a decimal entity, so the page needs no encoding.
        /// </summary>
        public string ConvertExtendedASCII(string HTML)
        {
            // Example: the input "é<b>" yields "&#233;<b>"; characters at or below 127, including
            // markup, are copied unchanged.
            System.Text.StringBuilder retVal = new System.Text.StringBuilder();
            foreach (char c in HTML)
            {
                // Every char above 127 becomes a decimal entity, as in AgreeDetail.
                if (c > 127)
                    retVal.Append("&#" + System.Convert.ToInt32(c) + ";");
                else
                    retVal.Append(c);
            }
            return retVal.ToString();
        }

        private void HsWindow_Closed(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
