/*
 * Loads the current operator's hold rows from the messaging service into a bindable list, pages
 * more rows onto it on request, and writes the list out as comma-separated text. A query or
 * refresh goes through QueryHold to AsyncQueryHold, which sends request type "26" and hands the
 * reply to CallbackHold. GetMore goes through GetMoreHold and CallbackMoreHold. Both paths turn
 * reply table 0 into models with DealholdDt and share LoadingVisible as a busy flag that blocks a
 * second request until the callback clears it, and the TotalRecord set by the first reply is what
 * stops further paging.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using AutoUpdate;
using COM;
using COM.Model;
using COM.Model.Enum;
using COM.TradeCore;
using COM.ServiceFactory;
using COM.Converter;
using COM.Interface;
using COM.XmlOperate;
using Privirio.SpotSale.ViewModelBase;
using Privirio.SpotSale.Pickup.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Core.MVVM;
using TORREBEX.WPF.Controls.Control.Message;
using TORREBEX.Communication.API;
namespace Privirio.SpotSale.Pickup.ViewModel
{
    public partial class SellerHoldViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// Private, so code outside the class reaches the instance through GetVm, which hands the
        /// work to VmGetor.
        /// </summary>
        private SellerHoldViewModel()
        {

        }
        public static SellerHoldViewModel GetVm()
        {
            return VmGetor<SellerHoldViewModel>.Get();
        }

        /// <summary>
        /// Created on first read, so bindings and the Count checks in GetMoreHold and Export2Excel
        /// see an empty collection rather than null before any query has run.
        /// </summary>
        private ObservableCollection<SellerHoldModel> _lstSellerHold;
        public ObservableCollection<SellerHoldModel> LstSellerHold
        {
            get
            {
                if (_lstSellerHold == null)
                {
                    _lstSellerHold = new ObservableCollection<SellerHoldModel>();
                }
                return _lstSellerHold;
            }
            set
            {
                SetValue(ref _lstSellerHold, value, "LstSellerHold");
            }
        }

        /// <summary>
        /// Rebuilt by DealSummery from LstSellerHold on every read; nothing is cached here.
        /// </summary>
        public ObservableCollection<HoldSumModel> LstSummery
        {
            get { return DealSummery(this.LstSellerHold); }
        }

        /// <summary>
        /// Starts visible; CanExport allows export only while this stays Visible.
        /// </summary>
        private Visibility _visSellerHold = Visibility.Visible;
        public Visibility VisSellerHold
        {
            get
            {
                return _visSellerHold;
            }
            set
            {
                SetValue(ref _visSellerHold, value, "VisSellerHold");
            }
        }

        public override void RefreshCurrent()
        {
            this.QueryHold();
        }

        /// <summary>
        /// Whatever obj holds, the reload goes through QueryHold, which sends request type "26".
        /// </summary>
        protected override void Query(object obj)
        {
            string mode = obj as string;
            if (mode == null)
            {
                mode = "9|23";
            }
            this.QueryHold();
        }

        public void QueryHold()
        {
            string mode = "26";
            this.AsyncQueryHold(mode);
        }

        /// <summary>
        /// Returns at once while LoadingVisible is true, so a second query cannot start before the
        /// callback resets the flag. The request carries the operator number, USE_FOR from
        /// GetUseFor and the mode, but no page number, unlike GetMoreHold.
        /// </summary>
        private void AsyncQueryHold(string mode = "26")
        {
            if (this.LoadingVisible == true)
            {
                return;
            }

            //构造发送的查询报文
            T2ESBMessage esbSend = MessengerBuilder.GetMessenger(MessengerType.EsbForHold, mode);

            //构造查询检索请求
            this.LoadingVisible = true;

            Hashtable request = new Hashtable();
            request[Pb4Sale.OPER_NO] = UserInfo.CurLoginUser.Operno;
            request[MessageModel.USE_FOR] = this.GetUseFor();
            request[Pb4Sale.REQ_TYPE] = mode;
            TORREBEX.Communication.IT2ESBMessage esbmessage = MessengerBuilder.InitMessenger(esbSend, request);
            TORREBEX.Communication.IT2ESBMessage esbMsg = MessengerBuilder.DoSendAndReceiveMessenger(esbmessage);
            // The rows and the TOTAL count are both taken from the reply.
            CallbackHold(esbMsg as T2ESBMessage, esbSend.GetDataTable(0));
        }

        /// <summary>
        /// A null reply, or one that is not a T2ESBMessage, only clears the busy flag and leaves
        /// the list as it was. Otherwise the rows of table 0 replace LstSellerHold, TotalRecord
        /// takes TOTAL from response part 0, and CurPage is reset from Rows through UiHelper, so a
        /// later GetMore starts from that page.
        /// </summary>
        private void CallbackHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2ESBMessage esbMsg = esbmsg as T2ESBMessage;
            Hashtable result;
            if (esbMsg == null)
            {
                this.LoadingVisible = false;
                result = new Hashtable(0);
                return;
            }
            result = esbMsg.BusinessHashtable;
            DataTable dt = esbMsg.GetDataTable(0);

            Hashtable requestPart0_status = esbMsg.GetResponsePart(0).PartHashTag;
            int total = requestPart0_status["TOTAL"].ToString().ToInt();

            this.LstSellerHold = this.DealholdDt(dt, true);
            this.TotalRecord = total;
            this.CurPage = UiHelper.GetCurPageByRows(this.Rows);

            this.GetValidScrollViewer();
            this.LoadingVisible = false;
        }

        public override void GetMore()
        {
            this.GetMoreHold();
        }

        /// <summary>
        /// Stops with a short tip once the loaded count reaches TotalRecord. For example, with 20
        /// rows loaded and TOTAL 20, no request is sent.
        /// </summary>
        private void GetMoreHold()
        {
            if (this.LoadingVisible == true)
            {
                return;
            }
            if (this.LstSellerHold.Count >= this.TotalRecord)
            {
                TipMessage.Show("已经到底了!", 500);
                return;
            }

            //构造发送的查询报文
            string mode = "26";
            T2ESBMessage esbSend = MessengerBuilder.GetMessenger(MessengerType.EsbForHold, mode);

            //构造查询检索请求
            this.LoadingVisible = true;

            Hashtable request = new Hashtable();
            request[Pb4Sale.OPER_NO] = UserInfo.CurLoginUser.Operno;
            request[MessageModel.USE_FOR] = this.GetUseFor();
            request[Pb4Sale.REQ_TYPE] = mode;
            // Only this path sends CUR_PAGE, taken from CurPage, so the reply holds the page that
            // CurPage names.
            request[Pb4Sale.CUR_PAGE] = this.CurPage.GetRequest();
            TORREBEX.Communication.IT2ESBMessage esbmessage = MessengerBuilder.InitMessenger(esbSend, request);
            TORREBEX.Communication.IT2ESBMessage esbMsg = MessengerBuilder.DoSendAndReceiveMessenger(esbmessage);
            CallbackMoreHold(esbMsg as T2ESBMessage, esbSend.GetDataTable(0));
        }

        private void CallbackMoreHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2ESBMessage esbMsg = esbmsg as T2ESBMessage;
            Hashtable result;
            if (esbMsg == null)
            {
                this.LoadingVisible = false;
                result = new Hashtable(0);
                return;
            }
            result = esbMsg.BusinessHashtable;
            DataTable dt = esbMsg.GetDataTable(0);

            ObservableCollection<SellerHoldModel> oc = this.DealholdDt(dt, false);
            // A new collection is built rather than adding to the old one, so the setter sees a
            // new reference and raises its change. With CurPage 2, 20 loaded rows and 20 returned
            // rows, the list becomes those 40 rows, old ones first. At CurPage 1 or below, the
            // returned rows replace the list.
            this.LstSellerHold = this.CurPage > 1 ? new ObservableCollection<SellerHoldModel>(this.LstSellerHold.Concat(oc)) : oc;
            this.GetValidScrollViewer();
            this.LoadingVisible = false;
        }

        /// <summary>
        /// Builds one model per row of dt, in table order, reading six named columns through
        /// ComFunc.nvl; an empty table yields an empty collection.
        /// </summary>
        private ObservableCollection<SellerHoldModel> DealholdDt(DataTable dt, bool initSum = true)
        {
            ObservableCollection<SellerHoldModel> lstSellerHold = new ObservableCollection<SellerHoldModel>();

            foreach (DataRow dr in dt.Rows)
            {
                SellerHoldModel model = new SellerHoldModel();
                model.Orderno = ComFunc.nvl(dr["SALE_OD"]);
                model.Heavback = ComFunc.nvl(dr["BACK_WG"]);
                model.Applyback = ComFunc.nvl(dr["BACK_AMT"]);
                model.Heavother = ComFunc.nvl(dr["OTHER_WG"]);
                model.Heavdeal = ComFunc.nvl(dr["DEAL_LOSS_WG"]);
                model.Heavtotake = ComFunc.nvl(dr["DRAW_WG"]);

                lstSellerHold.Add(model);
            }
            return lstSellerHold;
        }

        /// <summary>
        /// Refuses with a message when there are no rows. ExcelUtil.DoProc gets a lambda that
        /// builds the text, plus the target file. A non-null return is taken as the error message,
        /// and null as success.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            if (this.LstSellerHold == null || this.LstSellerHold.Count < 1)
            {
                result = "当前查询数据为空。";
                return false;
            }

            string err = ExcelUtil.DoProc((@params) =>
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("orderno,heavback,applyback,heavother,heavdeal,heavtotake");
                var list = this.LstSellerHold;
                foreach (SellerHoldModel model in list)
                {
                    // The order number is wrapped in single quotes; the five other fields follow
                    // as they are, comma-separated.
                    sb.AppendLine(string.Format("'{0}',{1},{2},{3},{4},{5}", model.Orderno, model.Heavback, model.Applyback, model.Heavother, model.Heavdeal, model.Heavtotake));
                }
                // The title line is placed in front of the one that the StringBuilder already
                // holds, comma-separated like it.
                return string.Format("orderno,heavback,applyback,heavother,heavdeal,heavtotake\n{0}", sb.ToString());
            }, file);
            if (err != null)
            {
                result = err;
                return false;
            }
            result = "导出成功！";
            return true;
        }

        /// <summary>
        /// Reads the USE_FOR query value from the base class; it is sent with each hold request
        /// under MessageModel.USE_FOR.
        /// </summary>
        public string GetUseFor()
        {
            return this.GetQueryData("USE_FOR");
        }

        public override bool CanExport()
        {
            return this.VisSellerHold == Visibility.Visible;
        }
    }
}
