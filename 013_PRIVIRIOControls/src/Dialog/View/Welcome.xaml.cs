/*
 * Shows a welcome window that pages through a list of notice titles and shows each notice's body
 * as HTML in a browser control. The first notice's detail is passed to the constructor. Later ones
 * are requested by NoticeNo through NotificationInfo, and the reply reaches
 * GetNoticeDetailCallback and then SetNewsInfo. _curIndex is the shared position in _titleList;
 * the previous and next handlers move it and set each button's enabled state from it. On closing,
 * the never-show checkbox is saved back into the notice settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Navigation;

using TORREBEX.WPF.Controls;

using COM.Model;
using COM.Interface;
using COM.QuotationDataBase;
using COM.TradeCore;

using System.Data;

using COM.T2;
using TORREBEX.Communication;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Welcome.xaml 的交互逻辑
    /// </summary>
    public partial class Welcome : HsWindow
    {
        private List<NewsList> _titleList;
        private NewsInfo _firstInfo;

        /// <summary>
        /// Index into _titleList of the notice on show. It starts at 0, so firstInfo is shown under
        /// the first title.
        /// </summary>
        private int _curIndex;
        private StringBuilder strHtml = null;
        /// <summary>
        /// Set on the first address change only, so the button setup in wbDetail_AddressChanged
        /// runs once.
        /// </summary>
        private bool isLoad = false;
        public Welcome(List<NewsList> newsList, NewsInfo firstInfo)
        {
            InitializeComponent();
            // The bottom bar is one seventy-fifth of the screen height.
            bottomBar.Height = WWUtil.ScreenHeight / 75;

            _titleList = newsList;
            _firstInfo = firstInfo;
            // The notice details it asks for come back to its callback.
            NotificationInfo.NoticeDetailCallback = GetNoticeDetailCallback;
            this.Closing+=new System.ComponentModel.CancelEventHandler(WelcomeInfo_Closing);
            this.Loaded += new RoutedEventHandler(WelcomeInfo_Loaded);
        }

 
        void WbDetail_AfterBrowserCreated(object sender, EventArgs e)
        {
           
        }

        private void wbDetail_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!this.isLoad)
            {
                this.isLoad = true;
                // On the last title both buttons are disabled here, which is already the case at
                // start when there is only one title.
                if (_curIndex == _titleList.Count - 1)
                {
                    //最后一条公告内容
                    btnNextPage.IsEnabled = false;
                    btnPrePage.IsEnabled = false;
                }
                if (_curIndex == 0)
                {
                    //第一条公告内容
                    btnPrePage.IsEnabled = false;
                }
            }
        }

        private void btnPrePage_Click(object sender, RoutedEventArgs e)
        {
            // Stays in range only because this button is disabled at index 0.
            _curIndex--;
            // The page body changes only when NotificationInfo's reply reaches
            // GetNoticeDetailCallback.
            GetNoticeDetail(_titleList[_curIndex].NoticeNo);

            // Both buttons are recomputed from the new index. For example, with 3 titles, moving
            // from 2 to 1 enables both next and previous.
            if (_curIndex == _titleList.Count - 1)
            {
                //最后一条公告内容
                btnNextPage.IsEnabled = false;
            }
            else
            {
                btnNextPage.IsEnabled = true;
            }
            if (_curIndex == 0)
            {
                //第一条公告内容
                btnPrePage.IsEnabled = false;
            }
            else
            {
                btnPrePage.IsEnabled = true;
            }
        }

        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            // Stays in range only because the next button is disabled at the last index.
            _curIndex++;
            GetNoticeDetail(_titleList[_curIndex].NoticeNo);

            if (_curIndex == _titleList.Count - 1)
            {
                //最后一条公告内容
                btnNextPage.IsEnabled = false;
            }
            else
            {
                btnNextPage.IsEnabled = true;
            }
            if (_curIndex == 0)
            {
                //第一条公告内容
                btnPrePage.IsEnabled = false;
            }
            else
            {
                btnPrePage.IsEnabled = true;
            }
        }

        void WelcomeInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //公告是否一直显示
            NoticeSet obj = T1Business.GetNoticeSet();
            obj.IsShowCur = true;
            // Stores the inverse of the checkbox, so an unchecked or indeterminate (null) box
            // keeps the welcome window showing.
            obj.IsShowWel = !(this.chkIsNeverShow.IsChecked == true);

            T1Business.SetNoticeSet(obj);
        }
        void WelcomeInfo_Loaded(object sender, RoutedEventArgs e)
        {
            txtDetailTitle.Text = _titleList[_curIndex].NoticeTitle;

            if (_curIndex == 0)
            {
                //第一条公告内容
                btnPrePage.IsEnabled = false;
            }

            // The checkbox starts as the inverse of the local config's IsShowWel.
            this.chkIsNeverShow.IsChecked = !T1BusinessSimple.moduleConfigLocal.IsShowWel;

            SetNewsInfo(_firstInfo);
        }

        private void GetNoticeDetail(string code)
        {
            NotificationInfo.GetNoticeDetail(code);
        }

        private void GetNoticeDetailCallback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // On an error reply nothing is redrawn.
            if (esbmsg.ErrorOccured)
            {
                return;
            }
            // Only the first returned row is shown; a null or empty result leaves the page
            // unchanged.
            List<NewsInfo> plateStand = esbmsg.GetJArray<NewsInfo>(dataTable);
            if (plateStand != null && plateStand.Count > 0)
            {
                SetNewsInfo(plateStand[0]);
            }
        }

        private void SetNewsInfo(NewsInfo obj)
        {
            // Runs through the Dispatcher so it can be called both from Loaded and from the reply
            // callback; Invoke waits until the page is set.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The title comes from _titleList at _curIndex, not from obj.
                string newsTitle = _titleList[_curIndex].NoticeTitle;
                txtDetailTitle.Text = newsTitle;

                strHtml = new StringBuilder();
                strHtml.Append("<html>");
                strHtml.Append("<Head>");
                strHtml.Append("<title>" + newsTitle + "</title>");
                strHtml.Append("</Head>");
                strHtml.Append("<body>");
                strHtml.Append("<div id=\"divcontent\">");

                // A null notice or empty NoticeText still builds the page, with an empty content
                // div.
                if (obj != null && obj.NoticeText != null && obj.NoticeText.Length > 0)
                {
                    strHtml.Append(obj.NoticeText);
                }
                strHtml.Append("</div>");
                strHtml.Append("<div id=\"divbottom\">");
                strHtml.Append("</div></body></html>");

                wbDetail.DocumentCompleted += new EventHandler<NavigationEventArgs>(WbDetail_AfterBrowserCreated);
                // Loads the built HTML string directly instead of a URL.
                wbDetail.NavigateToString(strHtml.ToString());
            }));
        }
    }
}
