/*
 * Backs an order-cancellation grid. The constructor loads a code-to-description table into dic.
 * QueryCanCancel sends an asynchronous query whose request names this class's Callback method.
 * Callback passes the returned DataTable through DealDt, which filters the rows, fills in missing
 * fields and maps them to KillOrderModel objects in LstApply. The commands toggle each row's
 * SELECT flag, start one background task per selected row to send a cancellation message, and then
 * query the list again. Export2Excel writes the export-marked properties of every row on a task
 * and waits up to ten seconds for it.
 */
using COM.Model;
using COM.T2;
using COM.TradeCore;
using COM.TradeCore.TradeInterface;
using COM.XmlOperate;
using Privirio.SpotSale.EntrustAll.Model;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DB.DataBaseAccess;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 撤单ViewModel
    /// </summary>
    class KillOrderViewModel : DataGridViewModelBase
    {
        /// <summary>
        /// Shared by every instance and created unsignaled by the static constructor.
        /// </summary>
        private static  AutoResetEvent areWork = null;
        private object strInfo;
        /// <summary>
        /// Set at the end of CancelApply(KillOrderModel) to the out text of its TradeMessage call.
        /// With several tasks running at once, the last one to finish leaves its text here.
        /// </summary>
        private object str;
        /// <summary>
        /// Volatile so that the waiting thread in CancelPropApply sees the write made by the db
        /// task. It becomes true once the loop has started a task for every selected row, not when
        /// those tasks finish.
        /// </summary>
        private volatile bool isAllSuccess;
        /// <summary>
        /// Maps SYS_PARA_CODE to STANHPR_DESC. The constructor fills it, and DealDt uses it to turn
        /// operation-type and category codes into descriptions.
        /// </summary>
        private Dictionary<string,string> dic;
         
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static KillOrderViewModel()
        {
            areWork = new AutoResetEvent(false);
        }

        /// <summary>
        /// Lazily creates the command on first read. The backing field is typed object, so each
        /// getter casts it back.
        /// </summary>
        public UserCommand CancelCmd
        {
            get
            {
                if (cancelCmd == null)
                {
                    cancelCmd = new UserCommand(CancelApply);
                }

                return (UserCommand)cancelCmd;
            }
        }
        private object cancelCmd;
        public UserCommand CancelPropCmd
        {
            get
            {
                if (cancelPropCmd == null)
                {
                    cancelPropCmd = new UserCommand(CancelPropApply);
                }
                return (UserCommand)cancelPropCmd;
            }
        }
        private object cancelPropCmd;
        public UserCommand CancelAllCmd
        {
            get
            {
                if (cancelAllCmd == null)
                {
                    cancelAllCmd = new UserCommand(CancelAll);
                }
                return (UserCommand)cancelAllCmd;
            }
        }
        private object cancelAllCmd;
        public UserCommand SelectCmd
        {
            get
            {
                if (selectCmd == null)
                {
                    selectCmd = new UserCommand(SelectCancel);
                }
                return (UserCommand)selectCmd;
            }
        }
        private object selectCmd;
    

        /// <summary>
        /// 实现撤单申请
        /// </summary>
        /// <param name="obj"></param>
        private void CancelApply(object obj)
        {
            // Does nothing unless at least one row is selected; a null or empty list counts as no
            // selection.
            if (LstApply == null || LstApply.Where(p => p.SELECT).ToList().Count == 0)
                return;

            if (MessageBox.Show("确定撤单？", "系统提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                return;

            // ToList takes a snapshot, so a later Callback that replaces LstApply does not disturb
            // this loop. Each lambda captures its own model and calls the KillOrderModel overload,
            // not this method.
            foreach (var model in LstApply.ToList().Where(p => p.SELECT))
            {
                Task.Factory.StartNew(() =>
                {
                    CancelApply(model);
                    
                });
            }

            // Runs as soon as the tasks are started, without waiting for them, so the refreshed
            // list can arrive before some cancellations are sent.
            QueryCanCancel();
        }

        /// <summary>
        /// 执行一个撤单申请
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool CancelOneOrder(KillOrderModel model)
        {
            // Returns true only when TradeMessage returns a non-null message; the out text is kept
            // in a local and then dropped.
            bool isSuccess = false;
            string str = string.Empty;

            XmlElem xmlMessage = new XmlElem();
           
            xmlMessage.SetItem("D42010", "N");
            xmlMessage.SetItem("A18001", 40441);
            xmlMessage.SetItem("A18303", model.CONTRACT_SERIAL_NO);
            xmlMessage.SetItem("A20750", model.CANCEL_NO);
            // The order type is trimmed before comparison, so " 证实中 " sends "01"; any other value,
            // including "证实已" from DealDt, sends "02".
            xmlMessage.SetItem("D04722", model.ORDER_TYPE.Trim() == "证实中" ? "01" : "02");
            
            var esbmsg = ESBConnection.TradeMessage(handlerXml, false, out str, xmlMessage.GetXmlString());

            if (esbmsg != null)
            {
                isSuccess = true;
                ABLogger.LoggerSpotSale.Info("撤单----申请流水号:" + model.APPLY_SERIAL_NO);
            }
            
            return isSuccess;

        }

        /// <summary>
        /// 实现撤单中属性申请
        /// </summary>
        /// <param name="obj"></param>
        private void CancelPropApply(object obj)
        {
            string way = "";
            if (LstApply == null || LstApply.Where(p => p.SELECT).ToList().Count == 0)
                return;

            if (MessageBox.Show("确定撤单？", "系统提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                return;
            // Reset before the work starts so that the wait loop below cannot see a true value
            // left over from an earlier run.
            isAllSuccess = false;
            Action db = () =>
            {
                foreach (var model in LstApply.ToList().Where(p => p.SELECT))
                {
                   Task.Factory.StartNew(() =>
                        {
                            CancelApply( model);
                           
                        });  
                }
                isAllSuccess = true;
            };

            Action dc = () => QueryCanCancel();

            // db runs first. Its continuation then starts a separate task that runs
            // QueryCanCancel, so the re-query is queued only after every per-row task has been
            // started.
            Task.Factory.StartNew(db).ContinueWith(_ => Task.Factory.StartNew(dc));
            try{
               // Keeps the calling thread looping until db sets isAllSuccess, so the messages
               // below appear only after every selected row has a task.
               while (true){
                    if (!isAllSuccess)
                        continue;
                    else
                           break;
               }}
            catch (Exception ex)
            {
                ABLogger.LoggerSpotSale.Info("撤单属性申请异常：" + ex.Message);
            }
            guzhangTableFa(way);
            MessageBox.Show("申请完毕，请等待确认...");
        }

         //单个属性撤单
        public void CancelApply(KillOrderModel model)
        {
            string str = string.Empty;

            // Builds the per-row cancellation message from the model's fields. ORDER_TYPE and
            // TRADE_TYPE hold the text values DealDt assigned, not the raw codes.
            var xmlMessage = new XmlElem();
            xmlMessage.SetItem("D42010", "N");
            xmlMessage.SetItem("A18001", 35251);
            xmlMessage.SetItem("A20223", "0");
            xmlMessage.SetItem("A20219", model.ORDER_NO);
            xmlMessage.SetItem("A20220", model.EXCHANGE_CODE);
            // ORDER_TYPE is only "证实中" or "证实已" after DealDt, so this picks "5.001" for the first
            // and "26.999" for the second.
            xmlMessage.SetItem("D62002", model.ORDER_TYPE.Trim() == "证实中" ? "5.001" : "26.999");
            xmlMessage.SetItem("D62001", model.TRADE_TYPE);
            xmlMessage.SetItem("A20149", "C");
            xmlMessage.SetItem("D03891", model.COMMODITY_CODE);
            xmlMessage.SetItem("D03431", model.CONTRACT_CODE);
            xmlMessage.SetItem("D52040", model.PRODUCT_CODE);
            xmlMessage.SetItem("A18357", model.USER_ID);
            // The target is the text of the enumBizOut.PropBizOut value, not the handlerXml that
            // CancelOneOrder uses.
            var esbmsg = ESBConnection.TradeMessage(enumBizOut.PropBizOut.ToString(), false, out str, xmlMessage.GetXmlString()); 

            if (esbmsg != null)
            {

                ABLogger.LoggerSpotSale.Info("撤单----申请流水号:" + model.APPLY_SERIAL_NO);
                
            }
            else
             MessageBox.Show("失败了");

            this.str = str;
        }

        //撤单所有
        private void CancelAll(object obj)
        {
            // Only an empty or null list is rejected here. Every row is then marked as selected,
            // and the confirmation and cancellation run through CancelApply(object) on a
            // background task.
            if (LstApply == null || LstApply.Count == 0)
                return;

            SelectAll();
            Task taskRevoke = Task.Factory.StartNew(() => CancelApply(obj));
        }

        /// <summary>
        /// 选中要撤单的条目
        /// </summary>
        /// <param name="obj"></param>
        private void SelectCancel(object obj)
        {
            if (LstApply == null || LstApply.Count == 0)
            {
                return;
            }

            // A parameter that is not a KillOrderModel is ignored. A matching row has its SELECT
            // flag flipped, so a second click clears it.
            var model = obj as KillOrderModel;
            if (model != null)
            {
                model.SELECT = !model.SELECT;
            }
        }

        /// <summary>
        /// 全不选
        /// </summary>
        private void UnSelectAll()
        {
            // ToList is used only to get ForEach; the models themselves are changed in place.
            if (LstApply != null)
                LstApply.ToList().ForEach(p => p.SELECT = false);
        }

        /// <summary>
        /// 反选择所有
        /// </summary>
        private void ReverseAll()
        {
            if (LstApply != null)
                LstApply.ToList().ForEach(p => p.SELECT = !p.SELECT);
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void SelectAll()
        {
            if (LstApply != null)
                LstApply.ToList().ForEach(p => p.SELECT = true);
        }

        /// <summary>
        /// 查询可以撤单的条目
        /// </summary>
        private void QueryCanCancel()
        {
            // Each dictionary from the T18090 query must hold FUNCNO, CLASSIFY and PRODUCT_CODE,
            // or the indexers below throw. Each dictionary becomes one "row" element of the
            // request.
            IT2Manager pubIT2Mrg = T2Manager.GetInstance();
            List<Dictionary<string, string>> ltDic = pubIT2Mrg.QueryByClassFuncNoProd(new List<string>() { "T18090" });
            //组装xml
            XmlElem xmlList = new XmlElem();
            foreach (var temp in ltDic)
            {
                XmlElem xml = new XmlElem();

                xml.SetItem("A18001", temp["FUNCNO"]);
                xml.SetItem("D01110", temp["CLASSIFY"]);
                xml.SetItem("A18303", temp["PRODUCT_CODE"]);
                xmlList.AddXmlElem("row", xml);
            }
            // The request carries the fully qualified name of this class's Callback method as
            // text.
            xmlList.SetItem("A18208", "Privirio.SpotSale.EntrustAll.ViewModel.KillOrderViewModel.Callback");
            // The report-ID indexer throws if KillOrder has no entry. The report name falls back
            // to ViewEntity.KillOrder itself when no name is registered.
            xmlList.SetItem("A18983", GlobalValue.Instance.dicHeadTitleOfReportIDList[ViewEntity.KillOrder]);
            xmlList.SetItem("A18993", GlobalValue.Instance.dicReportNameList.ContainsKey(ViewEntity.KillOrder) ? GlobalValue.Instance.dicReportNameList[ViewEntity.KillOrder] : ViewEntity.KillOrder);

            // Returns at once; results arrive later and are not returned here.
            ESBConnection.QueryMessageByXmlAsyn(0, xmlList.GetXmlString());
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Replaces the whole collection with new model objects, so earlier SELECT flags are
            // not carried over. The setter raises PropertyChanged so the grid rebinds.
            LstApply = DealDt(dataTable);
        }

        /// <summary>
        /// 处理返回值加入判断时间条件
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<KillOrderModel> DealDt(DataTable dt)
        {
            // Clone copies only the schema. Rows that pass the filters below are copied into it
            // with their ItemArray.
            var dtTemp = dt.Clone();
            foreach (DataRow dr in dt.Rows)
            {
                //1:买 2:卖
                //OrderNo  1撤单----D04926 ||2消余----A20600 || 7预交割申请撤单----F12296
                //ContractSerialNo  财汇的合同流水号

                if (dr["OrderNo"].ToString() == "")
                {
                    // A row with neither an order number nor a contract serial number is dropped.
                    if (dr["ContractSerialNo"].ToString() == "")
                        continue;

                    DataTable dtQury = new DataTable();
                    XmlElem xml = new XmlElem();
                    xml.SetItem("A18001", "18091");
                    xml.SetItem("A18303", dr["ContractSerialNo"].ToString());
                    // Looks up the contract serial number. The first returned row supplies the
                    // order number, operation type and category, and the row is kept even when the
                    // lookup returns nothing.
                    dtQury = TradePubFac.Instance.SubmitAndReturnDt(xml.GetXmlString());

                    if (dtQury != null && dtQury.Rows.Count > 0)
                    {
                        // These writes change dr in the source table before its values are copied
                        // into dtTemp.
                        dr["OrderNo"] = dtQury.Rows[0]["ORDER_NO"].ToString();  //指令流水号
                        dr["OperateType"] = dtQury.Rows[0]["OPERATION_TYPE"].ToString();   //操作方式
                        dr["ProductCategory"] = dtQury.Rows[0]["PRODUCT_CLASSIFY_CODE"].ToString();   //商品分类
                    }

                    dtTemp.Rows.Add(dr.ItemArray);
                }
                else
                {
                    //以上条件是为了屏蔽证实系数委托的问题，这里不想改，所以屏蔽证实申请撤单的指令id
                    if (dr["TradeType"].ToString().Trim() == "1" && dr["OrderNo"].ToString().Length != 36)
                    {
                        // Reads the operation type and category for this order number from
                        // TB_APPLY_ORDER. If no row comes back, the values already in dr are kept.
                        var dtOrder = QueryDatabase.Instance.GetTable(new List<string>() { "OPERATION_TYPE", "PRODUCT_CLASSIFY_CODE" }, new List<string>() { "TB_APPLY_ORDER" },
                                                                        new List<SQLWhere>() { new SQLWhere("ORDER_NO", dr["OrderNo"].ToString(), enumType.EQ) });
                        var dicRow = dtOrder != null && dtOrder.Rows.Count > 0 ? dtOrder.Rows[0] : null;

                        if (dicRow != null)
                        {
                            dr["OperateType"] = dicRow["OPERATION_TYPE"].ToString();  
                            dr["ProductCategory"] = dicRow["PRODUCT_CLASSIFY_CODE"].ToString();  
                        }

                        dtTemp.Rows.Add(dr.ItemArray);
                    }
                }
            }

            // Any OrderType other than "证实中" becomes "证实已", and TradeType "1" becomes "买入" while
            // anything else becomes "卖出". An empty OperateType or ProductCategory stays empty. A
            // non-empty code is looked up in dic, so a code missing from the table throws
            // KeyNotFoundException and the whole result is lost.
            ObservableCollection<KillOrderModel> lstApplyTemp = new ObservableCollection<KillOrderModel>(dtTemp.Rows.Cast<DataRow>().Select(
                p => new KillOrderModel()
                {
                    WORK_FLOW = p["WORK_FLOW"].ToString(),
                    APPLY_SERIAL_NO = p["SerialNo"].ToString(),//跟踪明报为SerialNo，从撤单查询中收到
                    APPLY_DATE = p["ApplyDate"].ToString(),
                    APPLY_TIME = p["ApplyTime"].ToString(),
                    APPROVAL_RESULT = p["Approved"].ToString(),
                    APPROVAL_RESULT_DESC = p["ApprovedNotes"].ToString(),
                    TRADE_DATE = p["BizDate"].ToString(),
                    TRADE_TIME = p["BizTime"].ToString(),
                    EXECUTION_RESULT = p["HandleResult"].ToString(),
                    EXECUTION_RESULT_DESC = p["Succeeded"].ToString(),
                    ORDER_TYPE = p["OrderType"].ToString() == "证实中" ? "证实中" : "证实已",
                    ORDER_KIND = p["OrderKind"].ToString(),
                    COMMODITY_CODE = p["CommodityCode"].ToString(),
                    EXCHANGE_CODE = p["EXCHANGE_CODE"].ToString(),
                    TRADE_TYPE = p["TradeType"].ToString() == "1" ? "买入" : "卖出",
                    CANCEL_NO = p["OrderNo"].ToString(),
                    BATCH_NO = p["BatchNo"].ToString(),
                    ROW_ID = p["RowId"].ToString(),
                    V_VERSION_CODE = p["VVersionCode"].ToString(),
                    V_REVIEWER = p["VReviewer"].ToString(),
                    CONTRACT_CODE = p["ContractCode"].ToString(),
                    PRODUCT_CODE = p["ProductCode"].ToString(),
                    USER_ID = p["AccountCode"].ToString(),
                    PERSON_CHARGE = p["AccountName"].ToString(),
                    CONTRACT_SERIAL_NO = p["ContractSerialNo"].ToString(),
                    OPERATION_TYPE = p["OperateType"].ToString() == "" ? "" : dic[p["OperateType"].ToString()],
                    PRODUCT_CLASSIFY = p["ProductCategory"].ToString() == ""? "": dic[p["ProductCategory"].ToString()],
                    MD_OPERATE = p["MdOperate"].ToString()
                }));
            return lstApplyTemp;
        }

        /// <summary>
        /// 实现导出文件的方法
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // Checks only the type of the first row. Export is allowed when that type has at least
            // one property marked with ExportFieldAttribute.
            if (LstApply == null || LstApply.Count == 0)
                return false;

            var obj = LstApply.First();

            // Counts the marked properties, whatever their IsColumn value; zero disables export.
            if (obj.GetType().GetProperties().Count(p => Attribute.GetCustomAttribute(p, typeof(ExportFieldAttribute)) != null) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
            // A DateTime argument skips the query. Any other argument, including null, sends the
            // standard request.
            if (obj is DateTime)
            {
                return;
            }

            QueryCanCancel();
        }
        /// <summary>
        /// 定时刷新
        /// </summary>
        public override void RefreshCurrent()
        {
            // Sends the same request as Query, so every refresh rebuilds LstApply through
            // Callback.
            QueryCanCancel();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public KillOrderViewModel()
        {
           // An empty condition list reads the whole table. The ordering has no effect on the
           // dictionary, and ToDictionary throws if two rows share a SYS_PARA_CODE.
           dic = QueryDatabase.Instance.GetTable(new List<string>(){"STANHPR_DESC", "SYS_PARA_CODE"},new List<string>{"TB_COMMODITY_STANDARD_PARAMS"}, new List<SQLWhere>(){}, 
                                                        new List<OrderBy>() { new OrderBy("SYS_PARA_CODE", enuOrderByType.Desc) }).AsEnumerable().ToDictionary(p => p["SYS_PARA_CODE"].ToString(), p => p["STANHPR_DESC"].ToString());
        }

        /// <summary>
        /// 撤单操作
        /// </summary>
        private ObservableCollection<KillOrderModel> lstApply;

        public ObservableCollection<KillOrderModel> LstApply
        {
            get { return lstApply; }
            // Always raises the change notification, even when the same collection is assigned
            // again.
            set { lstApply = value; OnPropertyChanged("LstApply"); }
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="file"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Export2Excel(string file, out string result)
        {

            // Stays empty on success. A null LstApply makes FirstOrDefault throw, and the catch
            // turns that into false with the exception text in result.
            result = "";
            try
            {
                //首先得到实例的类型
                var o = LstApply.FirstOrDefault();
                // An empty list counts as success and no file is written.
                if (o == null)
                    return true;
                var type = o.GetType();

                var props = type.GetProperties();
                if (props.Length > 0)
                {
                    DateTime startTime = DateTime.Now;
                    // Builds one string array per row from the properties whose
                    // ExportFieldAttribute has IsColumn set. A null value stays null. When Format
                    // has entries, the first one is applied, so "{0:N2}" turns 1234.5 into
                    // "1,234.50"; otherwise ToString is used.
                    Task task = Task.Factory.StartNew(() =>
                    {
                        FileOperate.Export2Excel(file,
                        LstApply.Select(
                            p =>
                            props.Where(
                                q =>
                                Attribute.GetCustomAttribute(q, typeof (ExportFieldAttribute)) != null &&
                                ((ExportFieldAttribute) Attribute.GetCustomAttribute(q, typeof (ExportFieldAttribute)))
                                    .IsColumn)
                                .Select(
                                    q =>
                                    q.GetValue(p, null) == null
                                        ? null
                                        : ((ExportFieldAttribute)
                                           Attribute.GetCustomAttribute(q, typeof (ExportFieldAttribute))).Format.Count() >
                                          0
                                            ? string.Format(
                                                ((ExportFieldAttribute)
                                                 Attribute.GetCustomAttribute(q, typeof (ExportFieldAttribute))).Format[0],
                                                q.GetValue(p, null))
                                            : q.GetValue(p, null).ToString()).ToArray()).ToArray());
                    });
                    // Returns true when the task completes in time. If it has not finished after
                    // 10 seconds, returns false. An exception inside the task is rethrown by Wait
                    // and reported by the catch below.
                    while(true)
                    {
                        if (task.IsCompleted || (DateTime.Now-startTime).TotalSeconds > 10)
                        {
                            bool done = task.Wait(0);
                            // On timeout the task is not stopped and may still finish writing the
                            // file after false is returned.
                            if (!done)
                                result = "导出超时";
                            return done;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message is logged, and the full exception text is returned to the caller in
                // result.
                ABLogger.LoggerSpotSale.Error("导出失败！Erro:" + e.Message);
                result = e.ToString();
                return false;
            }

            // Reached only when the row type has no public properties at all.
            return true;
        }
    }
}
