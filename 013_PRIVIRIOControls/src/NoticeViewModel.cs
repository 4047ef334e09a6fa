/*
 * Builds the notice list shown to the user and holds the detail of one notice. GetNoticeList fills
 * a NoticeTable with six fixed notice texts and hands it to DealDt, which turns each row into a
 * NewsList and stores the result in LstNoticeInfo. The constructor runs this once without raising
 * a change notification. RefreshNoticeList repeats it and then notifies the view. Two reply
 * handlers take a DataTable: one rebuilds LstNoticeInfo the same way, the other copies the first
 * row into CurNews.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Model;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;
using TORREBEX.Communication;
using Alnonex.Framework.H5Service;
using System.Threading.Tasks;

namespace PRIVIRIO.Controls
{
    public class NoticeViewModel : ViewModelBase
    {
        public ObservableCollection<NewsList> LstNoticeInfo { get; set; }

        public NewsInfo CurNews;

        public int NoReadCount;

        public int NoticCount;

        public NoticeViewModel()
        {
            this.NoticCount = 0;
            GetNoticeList();
        }

        /// <summary>
        /// 获取公告列表
        /// </summary>
        public void GetNoticeList()
        {
            DataRow curretrow;
            string noti = "";
            string noti1 = "关于上线“网络投票”业务的公告【2017-02-10】";
            string noti2 = "关于快速换汇和快速合约等特殊报价竞价及<br/>续约业务暂停报价引导业务的公告【2017-01-09】";
            string noti3 = "关于适当提高上海期货交易所铅镍锌锡期货<br/>市价指令最大下单手数的通知【2016-12-26】";
            string noti4 = "关于优化补仓部分功能的公告【2016-12-16】";
            string noti5 = "关于可提现交易资金单笔最低限额的提示公告【2016-11-29】";
            string noti6 = "关于高频交易报告的公告【2016-11-19】";
            // count sets both the table size and the loop bound. The switch covers indexes 0 to 5
            // only, so a larger count would repeat the last text assigned to noti.
            int count = 6;
            NoticeTable table = new NoticeTable(count);
            for (int i = 0; i < count; i++)
            {
                curretrow = table.NewNoticeRow(i);
                switch (i)
                {

                    case 0: noti = noti1;
                        break;
                    case 1:noti = noti2;
                        break;
                    case 2: noti = noti3;
                        break;
                    case 3:noti = noti4;
                        break;
                    case 4:noti = noti5;
                        break;
                    case 5:noti = noti6;
                        break;
                }
                // Only the first two columns are written here, while DealDt reads cells by column
                // name.
                curretrow[0] = "通知";
                curretrow[1] = noti;
            }
            LstNoticeInfo = DealDt(table);



        }

        /// <summary>
        /// 处理表格数据
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private ObservableCollection<NewsList> DealDt(DataTable table)
        {
            // The conversion runs as a task, but reading Result blocks the caller until it
            // finishes. Any exception thrown inside arrives wrapped in an AggregateException.
            return Task<ObservableCollection<NewsList>>.Factory.StartNew(() =>
            {
                ObservableCollection<NewsList> collection = new ObservableCollection<NewsList>();
                foreach (DataRow dr in table.Rows)
                {

                    // Every item is created as unread.
                    bool isread = false;

                    string title = dr["Title"].ToString();
                    string date = dr["Updatetime"].ToString();
                    // Longer values are cut to their first ten characters, so "yyyy-MM-dd
                    // HH:mm:ss" becomes "yyyy-MM-dd". Values of ten characters or fewer are kept
                    // whole.
                    if (date.Length > 10)
                    {
                        date = date.Substring(0, 10);
                    }
                    string tperiod = dr["T-period"].ToString();
                    string business = dr["Business"].ToString();


                    collection.Add(new NewsList(isread, title, date, tperiod, business));
                }
                return collection;

            }).Result;

        }

        /// <summary>
        /// 获取公告请求回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void GetNoticeCallback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // This replaces the collection reference without raising a property change.
            LstNoticeInfo = DealDt(dataTable);
        }

        /// <summary>
        /// 获取公告详情
        /// </summary>
        /// <param name="noticeCode"></param>
        /// <summary>
        /// Reloads the notice list and tells the view.
        /// </summary>
        public void RefreshNoticeList()
        {
            GetNoticeList();
            // GetNoticeList assigns a new collection instead of updating the old one. This
            // notification is what makes bound views switch to the new instance.
            OnPropertyChanged("LstNoticeInfo");
        }

        public void GetNoticeDetail(string noticeCode)
        {
        }
        void OnNoticeListLoaded(Task<ObservableCollection<NewsList>> t)
        {

        }

        /// <summary>
        /// 获取公告详情
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackDetail(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // An empty reply returns early and leaves CurNews holding its previous value.
            if (dataTable.Rows.Count <= 0)
            {
                return;
            }
            // Only the first row is read, and any further rows are ignored.
            CurNews = new NewsInfo();
            CurNews.NoticeCode = dataTable.Rows[0]["Noticecode"].ToString();
            CurNews.Title = dataTable.Rows[0]["Title"].ToString();
            CurNews.Content = dataTable.Rows[0]["Content"].ToString();
            CurNews.PublishOrg = dataTable.Rows[0]["Publishorg"].ToString();
            CurNews.Updatetime = dataTable.Rows[0]["Updatetime"].ToString();
        }






    }
}
