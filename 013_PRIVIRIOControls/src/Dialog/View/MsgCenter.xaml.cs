/*
 * Shows a message-center window that lists notices, messages, news and general items in tabbed
 * grids, and renders the selected item's HTML body in an embedded Chromium browser. The
 * constructor records the requested tab key and item id. On load, the window attaches to the main
 * window and selects the tab. Tab switches either reselect cached rows or call QueryNotice,
 * QueryMsg or QueryNews. Notice data comes from the shared NoticeConsts.OnlyNotice list, which
 * GetNoticeCallback splits by type into bound collections on the UI thread. Every row selection
 * ends in SetNewsInfo, which fills the header fields and loads the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Xml.Linq;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using COM.Consts;
using COM.Model;
using COM.T2;
using COM.Tools;


namespace PRIVIRIO.Controls.Dialog.View
{
    public partial class MsgCenter : HsWindow
    {
        /// <summary>
        /// Title collections that the grids bind to. Each one pairs with a plain list below that
        /// holds NewsList rows for the same items in the same order.
        /// </summary>
        private ObservableCollection<NewsList> _announceTitleList = new ObservableCollection<NewsList>();
        private ObservableCollection<NewsList> _notifyTitleList = new ObservableCollection<NewsList>();
        private ObservableCollection<NewsList> _newsTitleList = new ObservableCollection<NewsList>();
        private ObservableCollection<NewsList> _genTitleList = new ObservableCollection<NewsList>();

        /// <summary>
        /// GetNoticeCallback appends to a title list and its backing list together, so index i
        /// matches in both; the Set*SelectedIndex methods use a backing-list position as the grid
        /// index.
        /// </summary>
        private List<NewsList> _announceList = new List<NewsList>();
        private List<NewsList> _notifyList = new List<NewsList>();
        private List<NewsList> _newsList = new List<NewsList>();
        private List<NewsList> _genList = new List<NewsList>();
        /// <summary>
        /// OnDgGEN_SelectionChanged reads this by dgGEN's SelectedIndex, so it needs an entry at
        /// every index the grid can select.
        /// </summary>
        private ObservableCollection<NewsInfo> _genInfoList = new ObservableCollection<NewsInfo>();
        /// <summary>
        /// Tab key as a string: "0" or "1" for notices, "2" for messages, "3" for news, and
        /// anything else for the general tab. On load it is also parsed as the tab index.
        /// </summary>
        private string _noticeType;
        private List<MsgInfo> msgNoticeList = new List<MsgInfo>();
        /// <summary>
        /// Id of the item to preselect; empty means row 0. The notice and news callbacks clear it
        /// after binding, so later refreshes fall back to the first row.
        /// </summary>
        private string _noticeCode;
        private bool _isMqFirstPopup = false;
        /// <summary>
        /// Last HTML page composed by the script bridge callback in WbDetail_AfterBrowserCreated.
        /// </summary>
        String strHtml;
        bool isLoad = false;

        /// <summary>
        /// Both arguments default to empty, which means no tab override and no preselected id. The
        /// startup location set here is replaced once the Loaded handler runs.
        /// </summary>
        public MsgCenter(String noticeType = "",String noticeCode="")
        {
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            _noticeType = noticeType;
            _noticeCode =noticeCode;
            InitializeComponent();
        }

        /// <summary>
        /// 父窗口已经载入方法中设置位置不然会失效
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// Runs once the Chromium control exists. In H5 format it does nothing. Otherwise it
        /// exposes a WvmanOperations object to page scripts as csharpOperations and wires
        /// OpenUrlInNewWindowAction, so HTML handed back from script replaces the current page.
        /// Exceptions here and inside the callback are swallowed, so a failed registration leaves
        /// the browser showing whatever SetNewsInfo loads.
        /// </summary>
        private void WbDetail_AfterBrowserCreated(object sender, EventArgs e)
        {
            try
            {
                if (NoticeConsts.FormateType == ConstDefine.H5)
                {
                }
                else
                {
                    var wvman = new WvmanOperations();
                    wbDetail.GetCefWebBrowser().RegisterAsyncJsObject("csharpOperations", wvman);
                    // Seeds strHtml with the shared template before any script callback arrives.
                    strHtml = NoticeDefine.Html;

                    wvman.OpenUrlInNewWindowAction = args =>
                    {
                        try
                        {
                            // args.Data carries raw HTML from the page script. Null or empty data
                            // is replaced by a fixed placeholder div.
                            strHtml = args.Data;
                            if (string.IsNullOrEmpty(strHtml)){
                                strHtml = "<div style='text-align:center;margin-top:20px;'>公告内容已下线.</div>";
                            }
                            else{
                                // The unrolled, URL-upgraded body is wrapped in the head, styles,
                                // bottom and script fragments in that order. SetNewsInfo instead
                                // substitutes the body into the @html marker.
                                strHtml = StringHelper.RawHtmlUroll(strHtml);
                                strHtml = StringHelper.UpgradeUrl(strHtml);
                                strHtml = NoticeDefine.Head + strHtml + NoticeDefine.Styles + NoticeDefine.Bottom + NoticeDefine.JS;
                            }

                            // LoadString needs a base address for relative links; the same fixed
                            // address is used for every page this class loads.
                            wbDetail.LoadString(strHtml, "http://www.baidu.com");
                        }
                        catch (Exception err)
                        {
                        }
                    };
                }
            }
			catch (Exception err)
			{
			}
		}

        private void wbDetail_AddressChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            string url = wbDetail.Address;
            if (url.Contains("jump"))
            {
                url = url.Remove(0, 4).Replace("com", "cn");
                WebJump web = new WebJump(url);
                web.ShowDialog();
            }
        }

        /// <summary>
        /// Sets _isLoaded first so OnTabMain_SelectionChanged stops ignoring events, then ties the
        /// window to the application's main window. If assigning Owner throws, the window centres
        /// on screen instead.
        /// </summary>
        private void OnMsgBoxCenter_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _isLoaded = true;

            try
            {
                msgBoxCenter.Owner = Application.Current.MainWindow;
                msgBoxCenter.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            }catch(Exception err)
            {
                msgBoxCenter.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            int tabIndex;
            // A numeric _noticeType doubles as the tab index, so "2" selects the third tab. A
            // non-numeric value keeps the default tab.
            if (int.TryParse(_noticeType, out tabIndex))
            {
                tabMain.SelectedIndex = tabIndex;
            }
            // Only the notice and message tabs get an explicit first render here; their handlers
            // return quietly while no row is selected.
            if (_noticeType == "1" || _noticeType == "0")
            {
                OnDgNOTICE_SelectionChanged(sender, null);
            }
            else if (_noticeType == "2")
            {
                OnDgMESSAGE_SelectionChanged(sender, null);
            }
        }

        /// <summary>
        /// Serves both the grid's event and direct calls with null arguments. It ignores both
        /// arguments, reads the selected row and returns when nothing is selected. The row is
        /// expected to be a NewsList whose MsgInfo holds the full item.
        /// </summary>
        private void OnDgNOTICE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgNOTICE == null || dgNOTICE.SelectedItem == null) return;
            NewsInfo info = (dgNOTICE.SelectedItem as NewsList).MsgInfo;
            SetNewsInfo(info);
        }

        /// <summary>
        /// Builds a NewsInfo from the first row of a detail reply, ignoring any further rows, and
        /// does nothing on a null or empty table. After rendering, it asks the server to mark the
        /// item read.
        /// </summary>
        private void CallbackDetail(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable == null || dataTable.Rows.Count <= 0) return;
            NewsInfo info = new NewsInfo
            {
                id = Convert.ToInt64(dataTable.Rows[0]["id"]),
                title = dataTable.Rows[0]["title"].ToString(),
                urL = dataTable.Rows[0]["urL"].ToString(),
                synopsis = dataTable.Rows[0]["synopsis"].ToString(),
                content = dataTable.Rows[0]["content"].ToString(),
                createUser = dataTable.Rows[0]["createUser"].ToString(),
                createTime = Convert.ToDateTime(dataTable.Rows[0]["createTime"]),
                readStatus = dataTable.Rows[0]["readStatus"].ToString(),
                releaseTime = dataTable.Rows[0]["releaseTime"].ToString(),
                popupStatus = dataTable.Rows[0]["popupStatus"].ToString(),
                topLevel = dataTable.Rows[0]["topLevel"].ToString()
            };
            SetNewsInfo(info);

            // Invoke runs ModifyNoticeStatus synchronously on the UI thread, so the read-status
            // request is sent before this callback returns.
            this.Dispatcher.Invoke(new Action(()=> { ModifyNoticeStatus(info.id.ToString()); }));
        }

        /// <summary>
        /// Same pattern as the notice grid, applied to dgMESSAGE rows.
        /// </summary>
        private void OnDgMESSAGE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgMESSAGE == null || dgMESSAGE.SelectedItem == null) return;
            NewsInfo info = (dgMESSAGE.SelectedItem as NewsList).MsgInfo;
            SetNewsInfo(info);
        }

        /// <summary>
        /// Same pattern as the notice grid, applied to dgNEWS rows.
        /// </summary>
        private void OnDgNEWS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgNEWS == null || dgNEWS.SelectedItem == null) return;
            NewsInfo info = (dgNEWS.SelectedItem as NewsList).MsgInfo;
            SetNewsInfo(info);
        }

        /// <summary>
        /// Unlike the other grids, it does not use the row's MsgInfo. It looks up _genInfoList by
        /// the selected index instead.
        /// </summary>
        private void OnDgGEN_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgGEN == null || dgGEN.SelectedItem == null) return;
            int index = dgGEN.SelectedIndex;
            NewsInfo info = _genInfoList[index];
            SetNewsInfo(info);
        }

        /// <summary>
        /// Fills the title, creator and date fields, each with a matching tooltip, then loads the
        /// body. The creation time is printed as yyyy-MM-dd HH:mm:ss and reformatted by
        /// DateTimeHelper into the YYYYMMDD style. When CheckInlineNews is false, the body is
        /// unrolled, URL-upgraded and spliced into the NoticeDefine.Html template; empty content
        /// becomes a placeholder. When it is true, the raw content is loaded as is.
        /// </summary>
        private void SetNewsInfo(NewsInfo info)
        {
            txtTitle.Text = info.title;
            txtTitle.ToolTip = info.title;
            txtCreator.Text = info.createUser;
            txtCreator.ToolTip = info.createUser;
            txtTime.Text = DateTimeHelper.FormatDateTime(info.createTime.ToString("yyyy-MM-dd HH:mm:ss"), TORREBEX.WPF.Controls.DateTimeFormat3.YYYYMMDD);
            txtTime.ToolTip = DateTimeHelper.FormatDateTime(info.createTime.ToString("yyyy-MM-dd HH:mm:ss"), TORREBEX.WPF.Controls.DateTimeFormat3.YYYYMMDD);
            if (!NoticeConsts.CheckInlineNews) {
                var page = NoticeDefine.Html;
                var content = info.content;
                if (content != null && content.Length > 0)
                {
                    content = StringHelper.RawHtmlUroll(content);
                    content = StringHelper.UpgradeUrl(content);
                }
                else
                {
                    content = "<div style='text-align:center;margin-top:20px;'><span>公告内容已下线.</span></div>";
                }

                // Replace swaps every @html occurrence; a template without the marker loads
                // unchanged.
                page = page.Replace("@html", content);

                wbDetail.LoadString(page, "http://www.baidu.com");
            }
            else
            {
                // Clearing the shared template affects every later reader of NoticeDefine.Html,
                // including the browser-created handler.
                NoticeDefine.Html = "";
                wbDetail.LoadString(info.content, "http://www.baidu.com");
            }
        }

        /// <summary>
        /// 修改未读公告状态
        /// </summary>
        private void ModifyNoticeStatus(string id)
        {
            // The length of the reply array becomes NoticeConsts.NoticeNoReadCount, and a null or
            // empty array gives zero. The notice lists are then rebuilt from
            // NoticeConsts.OnlyNotice through GetNoticeCallback, which does not read its table
            // argument.
            CCTPMsgPushCallBack callback = (esbmsg, msgpush) =>
            {
                
                if (msgpush != null && msgpush.Length > 0)
                {
                    NoticeConsts.NoticeNoReadCount = msgpush.Length;
                }
                else
                {
                    NoticeConsts.NoticeNoReadCount = 0;
                }
                GetNoticeCallback(esbmsg,null);
            };
            // Sends only the item id; all follow-up work happens in the callback above.
            TORREBEX.Communication.BusinessHelper.SendCCTPMsgPushWithResult(id,callback);
        }

        /// <summary>
        /// Selects the row for _noticeCode in dgNOTICE, or row 0 when no code is set. It scans
        /// announcements first and then notifications, using the list position as the grid index. A
        /// code found in neither list leaves the selection unchanged.
        /// </summary>
        private void SetNoticeSelectedIndex()
        {
            if (string.IsNullOrEmpty(_noticeCode))
            {
                dgNOTICE.SelectedIndex = 0;
                return;
            }
            for (int i = 0; i < _announceList.Count; i++)
            {
                if (this._noticeCode == _announceList[i].MsgInfo.id.ToString())
                {
                    dgNOTICE.SelectedIndex = i;
                    return;
                }
            }
            for (int i = 0; i < _notifyList.Count; i++)
            {
                if (this._noticeCode == _notifyList[i].MsgInfo.id.ToString())
                {
                    dgNOTICE.SelectedIndex = i;
                    return;
                }
            }

        }

        /// <summary>
        /// Runs the same search as SetNoticeSelectedIndex over the announcement and notification
        /// lists, but applies the index to dgMESSAGE.
        /// </summary>
        private void SetMsgSelectedIndex()
        {
            if (string.IsNullOrEmpty(_noticeCode))
            {
                dgMESSAGE.SelectedIndex = 0;
                return;
            }
            for (int i = 0; i < _announceList.Count; i++)
            {
                if (this._noticeCode == _announceList[i].MsgInfo.id.ToString())
                {
                    dgMESSAGE.SelectedIndex = i;
                    return;
                }
            }
            for (int i = 0; i < _notifyList.Count; i++)
            {
                if (this._noticeCode == _notifyList[i].MsgInfo.id.ToString())
                {
                    dgMESSAGE.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Searches only _newsList; a code that does not match leaves dgNEWS as it is.
        /// </summary>
        private void SetNewsSelectedIndex()
        {
            if (string.IsNullOrEmpty(_noticeCode))
            {
                dgNEWS.SelectedIndex = 0;
                return;
            }
            for (int i = 0; i < _newsList.Count; i++)
            {
                if (this._noticeCode == _newsList[i].MsgInfo.id.ToString())
                {
                    dgNEWS.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Handles only the empty-code case; when a code is set, dgGEN's selection is not changed.
        /// </summary>
        private void SetGenSelectedIndex()
        {
            if (string.IsNullOrEmpty(_noticeCode))
            {
                dgGEN.SelectedIndex = 0;
                return;
            }
        }

        /// <summary>
        /// Handles every tab change but skips events raised before Loaded. With a sender, the new
        /// tab's Tag becomes _noticeType, and a tab without a Tag is ignored. Each branch reuses
        /// cached rows when present: it selects the preferred row if none is selected, or
        /// re-renders the current one. Otherwise it queries for data. The branch then focuses that
        /// tab's grid.
        /// </summary>
        private void OnTabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isLoaded) return;
            if (sender != null)
            {
                if (((sender as HsTabControl).SelectedItem as HsTabItem).Tag == null)
                {
                    return;
                }
                _noticeType = ((sender as HsTabControl).SelectedItem as HsTabItem).Tag.ToString();
            }

            if (_noticeType == "1" || _noticeType == "0")
            {
                if (_announceList.Count > 0 || _notifyList.Count > 0)
                {
                    if (dgNOTICE.SelectedIndex == -1)
                    {
                        SetNoticeSelectedIndex();
                    }
                    else
                    {
                        OnDgNOTICE_SelectionChanged(null, null);
                    }

                }
                else
                {
                    // Tab switches pass false here; pager page changes pass true.
                    QueryNotice(false);
                }
                dgNOTICE.Focus();
            }
            else if (_noticeType == "2")
            {
                if (_announceList.Count > 0 || _notifyList.Count > 0)
                {
                    if (dgMESSAGE.SelectedIndex == -1)
                    {
                        SetMsgSelectedIndex();
                    }
                    else
                    {
                        OnDgMESSAGE_SelectionChanged(null, null);
                    }
                }
                // QueryMsg runs on every visit to the message tab, whether or not cached rows were
                // just reused.
                QueryMsg(false);
                dgMESSAGE.Focus();
            }
            else if (_noticeType == "3")
            {
                if (_newsList.Count > 0)
                {
                    if (dgNEWS.SelectedIndex == -1)
                    {
                        SetNewsSelectedIndex();
                    }
                    else
                    {
                        OnDgNEWS_SelectionChanged(null, null);
                    }
                }
                else
                {
                    QueryNews(false);
                }

                dgNEWS.Focus();
            }
            else
            {
                // The general tab never queries here; with no rows, it only takes focus.
                if (_genList.Count > 0)
                {
                    if (dgGEN.SelectedIndex == -1)
                    {
                        SetGenSelectedIndex();
                    }
                    else
                    {
                        OnDgGEN_SelectionChanged(null, null);
                    }
                }
                dgGEN.Focus();
            }
        }

        /// <summary>
        /// Forces the message tab key before querying, so later tab logic treats the view as
        /// messages.
        /// </summary>
        private void MsgPagination_PageIndexChanged(DependencyObject o, PageIndexChangedEventArgs e)
        {
            _noticeType = "2";
            QueryMsg(true);
        }

        /// <summary>
        /// Converts one page of NoticeConsts.OnlyNotice into MsgInfo objects and reports
        /// NoticeConsts.OnlyNoticeCount through totalcount. The page starts at pagesize * curpage,
        /// so curpage counts from zero here. With pagesize 10 and curpage 1, it covers items 10 to
        /// 19, cut short at the list end. A start past the end returns an empty list.
        /// </summary>
        private List<MsgInfo> ConvertNotice(int pagecount, int pagesize, int curpage,ref int totalcount)
        {
            try
            {
                totalcount = Convert.ToInt32(NoticeConsts.OnlyNoticeCount);
                int size = NoticeConsts.OnlyNotice.Count;
                int start = pagesize * curpage;
                int end = start + pagesize;
                List<MsgInfo> q = new List<MsgInfo>();
                if (start > size)
                {
                    return q;
                }
                if (end > size)
                {
                    end = size;
                }
                for (int i = start; i < end; i++)
                {

                    var item = NoticeConsts.OnlyNotice[i];
                    // createUser and createTime are set first. If a later conversion throws, the
                    // item is still added with the fields filled before the failure.
                    MsgInfo info = new MsgInfo() { createUser = item.CreateUser, createTime = Convert.ToDateTime(item.CreateTime) };
                    try
                    {
                        info.content = item.Content == null ? "" : item.Content.ToString();
                        info.createUser = item.CreateUser == null ? "" : item.CreateUser.ToString();
                        info.id = Convert.ToInt64(item.Id);
                        info.openType = Convert.ToBoolean(item.OpenType);
                        info.popupStatus = Convert.ToBoolean(item.PopupStatus);
                        info.readStatus = Convert.ToBoolean(item.ReadStatus);
                        // A missing receiver or release time becomes the literal text "null",
                        // whereas the other text fields become empty.
                        info.receiveUser = item.ReceiveUser == null ? "null" : item.ReceiveUser.ToString();
                        info.releaseTime = item.ReleaseTime == null ? "null" : Convert.ToDateTime(item.ReleaseTime).ToString("yyyy-MM-dd HH:mm:ss");
                        info.remark = item.Remark == null ? "" : item.Remark.ToString();
                        info.synopsis = item.Synopsis == null ? "" : item.Synopsis.ToString();
                        info.title = item.Title == null ? "" : item.Title.ToString();
                        // Every converted item is tagged as type "2".
                        info.type ="2";
                        info.urL = item.Url == null ? "" : item.Url.ToString();
                    }
                    catch(Exception err)
                    {
                    }
                    q.Add(info);
                }
                return q;
            }
            catch (Exception ex)
            {                
                throw ex;
            }           
        }

        /// <summary>
        /// Forces the notice tab key before querying the requested page.
        /// </summary>
        private void NoticePagination_PageIndexChanged(DependencyObject o, PageIndexChangedEventArgs e)
        {
            _noticeType = "1";
            QueryNotice(true);
        }

        /// <summary>
        /// Rebuilds the notice tab from NoticeConsts.OnlyNotice; dataTable is not read. It clears
        /// the four notice collections, updates the pager total and takes the current page. Then,
        /// on the UI thread, it converts each item into a NewsInfo and files it under announcements
        /// or notifications by Type. Finally it binds the announcement titles to dgNOTICE, selects
        /// row 0, clears the preselect id and notifies PRIVIRIOMessage.
        /// </summary>
        private void GetNoticeCallback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (noticePagination == null) return;
            _announceList.Clear();
            _announceTitleList.Clear();
            _notifyList.Clear();
            _notifyTitleList.Clear();
            int totalamount = 0;
            // Supplies the pager's total count.
            ConvertNotice(noticePagination.PageCount, noticePagination.PageSize, noticePagination.PageIndex,ref totalamount);
            // Here PageIndex counts from one: page 2 with size 10 skips 10 items and takes the
            // next 10, or fewer at the end.
            var conn = NoticeConsts.OnlyNotice.Skip(noticePagination.PageSize * (noticePagination.PageIndex - 1)).Take(noticePagination.PageSize).ToList();
            noticePagination.TotalCount = totalamount;
            noticePagination.PageSize = noticePagination.PageSize;
            // Items are built and appended inside Dispatcher.Invoke, so the collections bound to
            // the grid change on the UI thread.
            this.Dispatcher.Invoke((Action)(() =>
            {
                conn.ForEach((item) =>
                {
                    int top;
                    bool popup, read;
                    // Flags are compared through their string form, so anything other than exactly
                    // "False" counts as set.
                    if (item.IsTop.ToString() == "False")
                    {
                        top = 0;
                    }
                    else
                    {
                        top = 1;
                    }
                    if (item.PopupStatus.ToString() == "False")
                    {
                        popup = false;
                    }
                    else
                    {
                        popup = true;
                    }
                    if (item.ReadStatus.ToString() == "False")
                    {
                        read = false;
                    }
                    else
                    {
                        read = true;
                    }
                  


                    NewsInfo info = new NewsInfo()
                    {
                        id = item.Id,
                        title = item.Title == null ? "" : item.Title.ToString(),
                        urL = item.Url == null ? "" : item.Url.ToString(),
                        synopsis = item.Synopsis == null ? "" : item.Synopsis.ToString(),
                        content = item.Content == null ? "" : item.Content.ToString(),
                        createUser = item.CreateUser == null ? "" : item.CreateUser.ToString(),
                        createTime = Convert.ToDateTime(item.CreateTime),
                        readStatus = read.ToString(),
                        releaseTime = item.ReleaseTime,
                        popupStatus = popup.ToString(),
                        topLevel = top.ToString()
                    };
                    // Items whose Type matches neither ANNOUNCE nor NOTIFY are dropped.
                    if (item.Type.ToString() == ConstDefine.ANNOUNCE)
                    {
                        // The title row and the backing row share the same NewsInfo and are
                        // appended together, keeping their indexes aligned.
                        _announceTitleList.Add(new NewsList()
                        {
                            IsReadImg =
                                (item.ReadStatus.ToString() == "False")
                                    ? "/Assets/Images/NoticeUnread.png"
                                    : "",
                            HotImg =
                                (top == 1)
                                    ? "/Assets/Images/NoticeHot.png"
                                    : "",
                            Summary = info.title,
                            Time = DateTimeHelper.FormatDateTime(item.ReleaseTime.ToString(), TORREBEX.WPF.Controls.DateTimeFormat3.YYYYMMDD),
                            MsgInfo = info
                        });
                        _announceList.Add(new NewsList() { MsgInfo = info, IsReadImg = ((item.ReadStatus.ToString() == "False") ? "/Assets/Images/NoticeUnread.png" : ""),
                                                                           HotImg = ((top == 1)? "/Assets/Images/NoticeHot.png" : ""),
                            Summary = info.title,
                            Time = DateTimeHelper.FormatDateTime(item.ReleaseTime.ToString(),
                                TORREBEX.WPF.Controls.DateTimeFormat3.YYYYMMDD),});
                    }
                    else if (item.Type.ToString() == ConstDefine.NOTIFY)
                    {
                        // Notification title rows carry the raw release-time text and no MsgInfo;
                        // only the matching _notifyList entry holds the item.
                        _notifyTitleList.Add(new NewsList()
                        {
                            IsReadImg =
                                (item.ReadStatus.ToString() == "False")
                                    ? "/Assets/Images/NoticeUnread.png"
                                    : "",
                            HotImg =
                                (top == 1)
                                    ? "/Assets/Images/NoticeHot.png"
                                    : "",
                            Summary = info.title,
                            Time = item.ReleaseTime.ToString()
                        });
                        _notifyList.Add(new NewsList() { MsgInfo = info, IsReadImg = ((item.ReadStatus.ToString() == "False") ? "/Assets/Images/NoticeUnread.png" : ""),
                                                                          HotImg = ((top == 1) ? "/Assets/Images/NoticeHot.png" : ""),
                                                                          Summary = info.title, Time = DateTimeHelper.FormatDateTime(info.releaseTime, TORREBEX.WPF.Controls.DateTimeFormat3.YYYYMMDD) });
                    }
                });
                _noticeType = "1";
                // Only announcement titles are bound to dgNOTICE; notifications stay in their own
                // lists.
                dgNOTICE.ItemsSource = _announceTitleList;
                dgNOTICE.SelectedIndex = 0;
                // With the code cleared, a later SetNoticeSelectedIndex picks row 0.
                _noticeCode = "";
                dgNOTICE.ItemsSource = _announceTitleList;
                PRIVIRIOMessage.Instance.OnUpdateMsgContent( 1000);

                // Reselects row 0 when the first tab is showing.
                if (tabMain.SelectedIndex == 0)
                {
                    dgNOTICE.SelectedIndex = 0;
                }
            }));
        }

        /// <summary>
        /// Removes and then re-adds the pager handler, so repeated callbacks never attach it twice.
        /// It clears the news lists and, on the UI thread, binds the cleared title list to dgNEWS,
        /// selects row 0 and clears the preselect id. dataTable is not read.
        /// </summary>
        private void GetNewsCallback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (newsPagination == null) return;
            newsPagination.SetCurChanged -= NewsPagination_PageIndexChanged;
            newsPagination.SetCurChanged += NewsPagination_PageIndexChanged;
            _newsList.Clear();
            _newsTitleList.Clear();
            this.Dispatcher.Invoke((Action)(() =>
            {
                _noticeType = "3";
                dgNEWS.ItemsSource = _newsTitleList;
                dgNEWS.SelectedIndex = 0;
                _noticeCode = "";
            }));
        }

        /// <summary>
        /// Forces the news tab key before querying the requested page.
        /// </summary>
        private void NewsPagination_PageIndexChanged(DependencyObject o, PageIndexChangedEventArgs e)
        {
            _noticeType = "3";
            QueryNews(true);
        }

        private void GenPagination_PageIndexChanged(DependencyObject o, PageIndexChangedEventArgs e)
        {
        }

        private void GetGenCallback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }
    }
}
