/*
 * Holds one shared view model for today's spot deals. Query asks for a password if one is
 * required, then runs QueryData. QueryData sends a single T2 request and takes the total count
 * from the first returned table. It builds the deal rows from the second table through DealDt,
 * which also writes the quantity and amount subtotals into LstSummery. Setting RecordCount resets
 * the page to 1 when the page size has changed and raises the page-index and record-count events.
 * ExportPDF prints a resource template found through a named grid in the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using TORREBEX.WPF.Core;

using System.Windows;
using System.Data;

using System.Windows.Controls;

using COM.XmlOperate;
using COM.Model;
using COM.TradeCore;
using Privirio.Trade.Query.Model;
using COM.T2;

using Privirio.SpotSale.ViewModelBase;
using COM.Interface;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 今日成交查询 视图模型
    /// </summary>
    public partial class TodayDealViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// The instance is created lazily and shared by every caller of GetVm; the private
        /// constructor leaves GetVm as the only way to obtain it.
        /// </summary>
        private static TodayDealViewModel instance = null;

        #region 事件

        /// <summary>
        /// 数据条数变化事件
        /// </summary>
        public event RecordCountChangeEvent recordCountChangeEvent;
        public delegate void RecordCountChangeEvent(TodayDealViewModel e);

        /// <summary>
        /// 页码变化事件
        /// </summary>
        public event PageIndexChangeEvent pageIndexChangeEvent;
        public delegate void PageIndexChangeEvent(TodayDealViewModel e);
        #endregion

        private TodayDealViewModel()
            : base()
        {
        }

        public static TodayDealViewModel GetVm()
        {
            // The first call creates the instance and later calls return that same object.
            if (instance == null)
            {

                instance = new TodayDealViewModel();
            }
            return instance;
        }

        public override bool Export2Excel(string file, out string result)
        {
            result = string.Empty;
            return true;
        }

        public string GetUseFor()
        {
            // The result is today's date as year-month-day, followed by a fixed suffix that names
            // the export.
            return DateTime.Now.ToString("yyyy-MM-dd") + "-现货今日成交";
        }
        public override bool CanExport()
        {
            return true;
        }


        private void ExportPDF(object obj)
        {
            Window win = null;
            Grid grd = null;
            int i = 0;

            var lst = new List<DataGrid>();
            // Fills lst with every DataGrid found under the main window, searching from the window
            // itself.
            VisualTreeHelperHelper.FindVisualChild<DataGrid>(Application.Current.MainWindow, null, ref lst);
            foreach (var item in lst)
            {
                // Only grids with this name count, and the loop stops at the first one whose
                // parent window holds a StandardPrint resource.
                if (item.Name == "GridMarketState")
                {
                    i++;
                    win = (Window)item.Parent;
                    if (win != null)
                    {
                        grd = (Grid)GetResource(win, "StandardPrint");
                        if (grd != null)
                        {
                            break;
                        }
                    }
                }
            }

            //查找打印模板，如果没找到，则返回
            if (win == null || grd == null)
            {
                // When no matching grid or template is found, nothing is printed and no message is
                // shown.
                return;
            }
            // The confirmation box appears only when PDFPrint reports success.
            if (ReportHelper.PDFPrint(grd))
                new MessageBoxWindow(MessageBoxType.Information, "打印任务已经发出！").ShowBox(Visibility.Visible);
        }

        /// <summary>
        /// 刷新当前数据
        /// </summary>
        public override void RefreshCurrent()
        {
            //重置查询条件
            this.PageIndex = 1;
            // The _lphCnt counter is cleared together with the page index, so the refresh starts
            // from a fresh first page.
            this._lphCnt = 0;

            QueryData();
        }

        public override void GetMore()
        {
        }

        private void CallbackMore(TORREBEX.Communication.IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        protected override void Query(object obj)
        {
            // When a password is needed, QueryData runs from the dialog's callback instead of
            // directly. IsScroll is set immediately in both branches, not after the data arrives.
            if (ReadWriteClientHelper.Singleton.NoNeedPassword())
                QueryData();
            else
                MsgBoxCorePage.GetInstance("请求密码", ReadWriteClientHelper.Singleton.GetPasswordStategy(), new WeakAction<TORREBEX.Communication.IT2ESBMessage>(esbmsg => QueryData())).ShowBox(Visibility.Hidden);

            this.IsScroll = true;
        }

        private void QueryData()
        {
            // These parameters go onto the shared client singleton, so they must be added before
            // SendT2Message for them to travel with this request.
            T2ESBClient.Singleton.AddT2MessageParam("TupleItemNo", "00000");
            T2ESBClient.Singleton.AddT2MessageParam("SelectPage", "1");
            T2ESBClient.Singleton.AddT2MessageParam("PDUCode", "0260");
            T2ESBClient.Singleton.AddT2MessageParam("ResultCode", "00000000");
            T2ESBClient.Singleton.AddT2MessageParam("ResultMessage", "与T2通讯成功");

            // PageSize is sent as the requested row count, and the logged-in user's code is passed
            // in two argument positions.
            DataSet ds = T2ESBClient.Singleton.SendT2Message("ODLRT", "NBRECORD", this.PageSize, "P_DEALDT", TraderCore.Singleton.GetUser().UserInfo.UserCode, TraderCore.Singleton.GetUser().UserInfo.UserCode, "前置0513", "P0513", 20, 0);

            // If the first table is missing or empty, RecordCount and LstTodayDeal keep their
            // previous values.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                //总数据条数
                this.RecordCount = int.Parse(ds.Tables[0].Rows[0]["RESULT"].ToString());
                //成交明细信息
                this.LstTodayDeal = DealDt(ds.Tables[1]);
            }
        }

        private void CallbackQuery(TORREBEX.Communication.IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        public ObservableCollection<TodayDealModel> DealDt(DataTable dt, bool initAmount = true)
        {
            var vol = new ObservableCollection<TodayDealModel>();
            // A null or empty table returns an empty collection and leaves the LstSummery
            // subtotals unchanged.
            if (dt == null) return vol;
            if (dt.Rows.Count <= 0) return vol;

            int i = 0;
            decimal xqsl = 0;
            decimal xqje = 0;
            //持仓实盘模式
            var p = TraderCore.Singleton.GetUser().UserInfo.Register.RegisterSet.Setting.Entries["UnitCode"].Value;


            foreach (DataRow r in dt.Rows)
            {
                var temp = new TodayDealModel();
                // Serial numbers start at 1 and follow row order.
                temp.SerialNumber = (++i).ToString();
                temp.Code = r["BREEDCODE"].ToString();
                // Under this unit-code setting, every row's code is replaced with a fixed code,
                // whatever BREEDCODE holds.
                if (p == "BCATH-CM")
                {
                    temp.Code = "BCATH";
                }

                if (p == "BK-CM" && temp.Code == "HSYXD_BK-CM")
                {
                    temp.Code = "BK-CM";
                }


                temp.Name = r["BREEDNAME"].ToString();
                temp.DealNature = r["BSNSMD"].ToString();

                // Price and amount must parse as decimals; any unparsable row throws and stops the
                // whole conversion.
                temp.Price = decimal.Parse(r["BNKPRC"].ToString());

                temp.Amount = decimal.Parse(r["DLQTY"].ToString());
                xqsl += temp.Amount;

                // The row value is price times amount. For example, a price of 12.5 and an amount
                // of 4 give 50, which is added to xqje.
                temp.Quanity = temp.Price * temp.Amount;
                xqje += temp.Quanity;
                temp.Counterparty = r["OFRNBR"].ToString();

                //开平方向
                temp.KP_FX = r["BHDRFG"].ToString();


                vol.Add(temp);

            }
            //汇总数据
            if (initAmount)
            {
                //交易数量小计
                LstSummery[0].value = xqsl;
                //交易金额小计
                LstSummery[1].value = xqje;
            }
            return vol;
        }

        /// <summary>
        /// 更新当前条数
        /// </summary>
        /// <param name="value"></param>
        public void OnRecordCountChange(int value)
        {
            // The event fires with the view model itself only when at least one handler is
            // subscribed.
            if (recordCountChangeEvent != null)
            {
                recordCountChangeEvent(this);
            }
        }

        /// <summary>
        /// 命令，导出PDF
        /// </summary>
        public RelayCommand<object> CmdExportPDF
        {
            // Each read of this property builds a new command that wraps ExportPDF.
            get { return new RelayCommand<object>(ExportPDF); }
        }

        public ObservableCollection<TodayDealSumModel> LstSummery
        {
            get { return _lstSummery; }
        }

        public ObservableCollection<TodayDealModel> LstTodayDeal
        {
            get { return _lstTodayDeal; }
            set
            {
                _lstTodayDeal = value;
                // Raising the notification lets bindings reload the grid after a whole new
                // collection is assigned.
                OnPropertyChanged("LstTodayDeal");
            }
        }


        /// <summary>
        /// 是否显示上下笔
        /// </summary>
        public Visibility VisDeal
        {
            get { return _visDeal; }
            set
            {
                _visDeal = value;
                OnPropertyChanged("VisDeal");
            }
        }
        public int RecordCount
        {
            get { return _itemsCnt; }
            set
            {
                // The count is stored and announced before the page checks run.
                _itemsCnt = value;
                OnPropertyChanged("RecordCount");

                //重置当前页码
                if (_prePageSize != PageSize)
                {
                    // For example, if the page size goes from 20 to 50, the next count update
                    // records 50, jumps back to page 1 and raises pageIndexChangeEvent. Later
                    // updates at 50 skip this block, and the record-count event fires on every
                    // set.
                    _prePageSize = PageSize;
                    PageIndex = 1;
                    if (pageIndexChangeEvent != null)
                    {
                        pageIndexChangeEvent(this);
                    }
                }

                //更新当前记录显示
                OnRecordCountChange(_itemsCnt);
            }
        }
    }
}
