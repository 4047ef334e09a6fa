/*
 * Shows the operator's statement for a date range in two tabs, day rows and month rows, and
 * exports the active tab as comma-separated text. Query dispatches on CurrentTab: the day tab runs
 * RefreshStatement, QueryStatement, Callback and DealDt, and the month tab runs the monthly
 * counterparts. Both paths send the same messenger type with code "61" and differ only in
 * REQ_TYPE, 3 or 4, and in the date column read back, DT or YM. Each callback sets TotalRecord and
 * replaces its tab's list, while LoadingVisible is set on send and cleared in the callback.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using COM;
using COM.Model;
using COM.TradeCore;
using COM.ServiceFactory;
using COM.Converter;
using COM.Interface;
using Privirio.SpotSale.Pickup.Printer;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using TORREBEX.Communication.API;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Core.MVVM;
using TORREBEX.WPF.Controls.Control.Message;
using TORREBEX.WPF.Controls.Control.Grid;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    class StatementViewModel : DatagridWithDateViewModel, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// Selects the day or month path for Query, Export2Excel and DgDoubleClick; any value other
        /// than Statement takes the monthly path.
        /// </summary>
        public StatementTabID CurrentTab { get; set; }

        protected override void Query(object obj)
        {
            if (this.CurrentTab == StatementTabID.Statement)
            {
                this.RefreshStatement();
            }
            else
            {
                this.RefreshMonthlyStatement();
            }
        }

        /// <summary>
        /// Query ignores its argument, so null is enough to reload the active tab.
        /// </summary>
        public override void RefreshCurrent()
        {
            this.Query(null);
        }

        /// <summary>
        /// Both dates are sent as eight-digit yyyyMMdd text, year then month then day, the same
        /// format the monthly path uses.
        /// </summary>
        public void RefreshStatement()
        {
            string gstart = this.StartDate.ToString("yyyyMMdd");
            string gend = this.EndDate.ToString("yyyyMMdd");

            this.QueryStatement(gstart, gend);
        }

        public void RefreshMonthlyStatement()
        {
            string gstart = this.StartDate.ToString("yyyyMMdd");
            string gend = this.EndDate.ToString("yyyyMMdd");

            this.QueryMonthlyStatement(gstart, gend);
        }

        /// <summary>
        /// The active tab decides which list is written. Each branch refuses an empty list with a
        /// message. It then passes DoProc a lambda whose text starts with a localized title line,
        /// followed by the English key line the builder began with and one line per row. A non-null
        /// return from DoProc is the error message.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            if (this.CurrentTab == StatementTabID.Statement)
            {
                if (this.ListStatement == null || this.ListStatement.Count < 1)
                {
                    result = "当前查询数据为空。";
                    return false;
                }
                string err = ExcelUtil.DoProc((@params) =>
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("date,clsacct,interest,interestmargin");
                    var list = this.ListStatement;
                    foreach (StateInfo stat in list)
                    {
                        // The date is wrapped in single quotes; the three amounts follow as they
                        // are.
                        sb.AppendLine(string.Format("'{0}',{1},{2},{3}", stat.Date, stat.Clsacct, stat.Interest, stat.Interestmargin));
                    }
                    return string.Format("日期,金条数量,利息,利息差额\n{0}", sb.ToString());
                }, file);
                if (err != null)
                {
                    result = err;
                    return false;
                }
                result = "导出成功！";
                return true;
            }
            else
            {
                if (this.ListMonthlyStatement == null || this.ListMonthlyStatement.Count < 1)
                {
                    result = "当前月结数据为空。";
                    return false;
                }
                string err = ExcelUtil.DoProc((@params) =>
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("date,clsacct,interest,interestmargin");
                    var list = this.ListMonthlyStatement;
                    foreach (StateInfo stat in list)
                    {
                        sb.AppendLine(string.Format("'{0}',{1},{2},{3}", stat.Date, stat.Clsacct, stat.Interest, stat.Interestmargin));
                    }
                    return string.Format("月份,金条数量,利息,利息差额\n{0}", sb.ToString());
                }, file);
                if (err != null)
                {
                    result = err;
                    return false;
                }
                result = "导出成功！";
                return true;
            }
        }

        /// <summary>
        /// Export is offered on both tabs whatever the lists hold; empty lists are refused later in
        /// Export2Excel.
        /// </summary>
        public override bool CanExport()
        {
            return true;
        }

        /// <summary>
        /// The busy flag is set before sending and cleared in Callback. REQ_TYPE 3, sent as an int,
        /// asks for day rows. CUR_PAGE and DATA_ROW carry the page number and page size from
        /// CurPage and Rows.
        /// </summary>
        private void QueryStatement(string start, string end)
        {
            this.LoadingVisible = true;

            //构造发送的查询报文
            T2ESBMessage esbSend = MessengerBuilder.GetMessenger(MessengerType.EsbForContractList, "61");

            //构造查询检索请求
            Hashtable request = new Hashtable();
            request[Pb4Sale.OPER_NO] = UserInfo.CurLoginUser.Operno;
            request[MessageModel.USE_FOR] = this.GetUseFor();
            request[Pb4Sale.REQ_TYPE] = 3;
            request[Pb4Sale.SDATE] = start;
            request[Pb4Sale.EDATE] = end;
            request[Pb4Sale.CUR_PAGE] = this.CurPage.GetRequest();
            request[Pb4Sale.DATA_ROW] = this.Rows.GetRequest();
            T2ESBMessage esbMsg = MessengerBuilder.DoSendAndReceiveMessenger(esbSend, request) as T2ESBMessage;
            Callback(esbMsg, esbSend.GetDataTable(0));
        }

        /// <summary>
        /// A null reply clears the busy flag and leaves ListStatement unchanged. Otherwise
        /// TotalRecord comes from TOTAL in response part 0, and the rows of table 0, mapped by
        /// DealDt, replace the day list as a whole, so the grid holds only the returned page.
        /// </summary>
        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2ESBMessage esbMsg = esbmsg as T2ESBMessage;
            Hashtable result;
            if (esbMsg == null)
            {
                this.LoadingVisible = false;
                return;
            }
            result = esbMsg.BusinessHashtable;
            DataTable dt = esbMsg.GetDataTable(0);

            Hashtable requestPart0_status = esbMsg.GetResponsePart(0).PartHashTag;
            int total = requestPart0_status["TOTAL"].ToString().ToInt();

            this.TotalRecord = total;
            ObservableCollection<StateInfo> ocall = DealDt(dt);

            // Copying into a new collection gives the setter a new reference, so its reference
            // check does not skip the change notice.
            ObservableCollection<StateInfo> page = new ObservableCollection<StateInfo>(ocall);
            this.ListStatement = page;
            this.GetValidScrollViewer();
            this.LoadingVisible = false;
        }

        /// <summary>
        /// Makes one StateInfo per row, in table order. DT fills Date, and AMT, INT and CARRY_INT
        /// fill the three amounts.
        /// </summary>
        private ObservableCollection<StateInfo> DealDt(DataTable dt)
        {
            ObservableCollection<StateInfo> ocall = new ObservableCollection<StateInfo>();

            foreach (DataRow dr in dt.Rows)
            {
                StateInfo stat = new StateInfo();
                stat.Date = ComFunc.nvl(dr["DT"]);
                stat.Clsacct = ComFunc.nvl(dr["AMT"]);
                stat.Interest = ComFunc.nvl(dr["INT"]);
                stat.Interestmargin = ComFunc.nvl(dr["CARRY_INT"]);
                ocall.Add(stat);
            }
            return ocall;
        }

        /// <summary>
        /// Same request as QueryStatement except REQ_TYPE 4, which asks for month rows; the date
        /// range and paging are sent the same way.
        /// </summary>
        private void QueryMonthlyStatement(string start, string end)
        {
            this.LoadingVisible = true;

            //构造发送的查询报文
            T2ESBMessage esbSend = MessengerBuilder.GetMessenger(MessengerType.EsbForContractList, "61");

            //构造查询检索请求
            Hashtable request = new Hashtable();
            request[Pb4Sale.OPER_NO] = UserInfo.CurLoginUser.Operno;
            request[MessageModel.USE_FOR] = this.GetUseFor();
            request[Pb4Sale.REQ_TYPE] = 4;
            request[Pb4Sale.SDATE] = start;
            request[Pb4Sale.EDATE] = end;
            request[Pb4Sale.CUR_PAGE] = this.CurPage.GetRequest();
            request[Pb4Sale.DATA_ROW] = this.Rows.GetRequest();
            T2ESBMessage esbMsg = MessengerBuilder.DoSendAndReceiveMessenger(esbSend, request) as T2ESBMessage;
            CallbackMonthly(esbMsg, esbSend.GetDataTable(0));
        }

        /// <summary>
        /// Mirrors Callback for the month list; on a null reply only the busy flag is cleared.
        /// </summary>
        private void CallbackMonthly(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2ESBMessage esbMsg = esbmsg as T2ESBMessage;
            Hashtable result;
            if (esbMsg == null)
            {
                this.LoadingVisible = false;
                return;
            }
            result = esbMsg.BusinessHashtable;
            DataTable dt = esbMsg.GetDataTable(0);

            Hashtable requestPart0_status = esbMsg.GetResponsePart(0).PartHashTag;
            int total = requestPart0_status["TOTAL"].ToString().ToInt();

            this.TotalRecord = total;
            ObservableCollection<StateInfo> ocall = DealMonthlyDt(dt);

            this.ListMonthlyStatement = new ObservableCollection<StateInfo>(ocall);
            this.GetValidScrollViewer();
            this.LoadingVisible = false;
        }

        /// <summary>
        /// Same mapping as DealDt except that Date comes from the YM column, so the first export
        /// column of the month tab holds the month.
        /// </summary>
        private ObservableCollection<StateInfo> DealMonthlyDt(DataTable dt)
        {
            ObservableCollection<StateInfo> ocall = new ObservableCollection<StateInfo>();

            foreach (DataRow dr in dt.Rows)
            {
                StateInfo stat = new StateInfo();
                stat.Date = ComFunc.nvl(dr["YM"]);
                stat.Clsacct = ComFunc.nvl(dr["AMT"]);
                stat.Interest = ComFunc.nvl(dr["INT"]);
                stat.Interestmargin = ComFunc.nvl(dr["CARRY_INT"]);
                ocall.Add(stat);
            }
            return ocall;
        }

        /// <summary>
        /// The clicked row is cast to StateInfo; a row of another type reaches the navigation
        /// method chosen by CurrentTab as null.
        /// </summary>
        public void DgDoubleClick(object obj)
        {
            if (this.CurrentTab == StatementTabID.Statement)
            {
                this.NavigatorToContractFromStatement(obj as StateInfo);
            }
            else
            {
                this.NavigatorToContractFromMonthlyStatement(obj as StateInfo);
            }
        }

        /// <summary>
        /// Reads the USE_FOR query value from the base class; both statement requests send it under
        /// MessageModel.USE_FOR.
        /// </summary>
        public string GetUseFor()
        {
            return this.GetQueryData("USE_FOR");
        }

        /// <summary>
        /// Holds the rows behind ListStatement, the day list; the month list is held in
        /// listAllMonthlyStatement.
        /// </summary>
        private ObservableCollection<StateInfo> listMonthlyStatement;
        public ObservableCollection<StateInfo> ListStatement
        {
            set
            {
                // Compares references against the getter, which creates an empty list when the
                // field is null. Setting null therefore stores null and raises the notice, and the
                // next read creates a fresh empty list.
                if (value == this.ListStatement)
                {
                    return;
                }
                this.listMonthlyStatement = value;
                this.RaisePropertyChanged();
            }
            get
            {
                if (this.listMonthlyStatement == null)
                {
                    this.listMonthlyStatement = new ObservableCollection<StateInfo>();
                }
                return this.listMonthlyStatement;
            }
        }

        private ObservableCollection<StateInfo> listAllMonthlyStatement;
        public ObservableCollection<StateInfo> ListMonthlyStatement
        {
            set
            {
                // Same reference check and lazy creation as ListStatement, applied to the month
                // list.
                if (value == this.ListMonthlyStatement) 
                {
                    return;
                }
                this.listAllMonthlyStatement = value;
                this.RaisePropertyChanged();
            }
            get
            {
                if (this.listAllMonthlyStatement == null)
                {
                    this.listAllMonthlyStatement = new ObservableCollection<StateInfo>();
                }
                return this.listAllMonthlyStatement;
            }
        }
    }
}
