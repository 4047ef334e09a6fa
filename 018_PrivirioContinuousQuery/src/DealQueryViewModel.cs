/*
 * Loads trade records from the ESB service into LstDeal for the view, through one shared instance.
 * RefreshDealQuery shows the loading indicator, and QueryDeal starts a task that picks a request
 * row from the balance-sheet view model or this one and sends it with CallbackDeal as the reply
 * handler. CallbackDeal converts the content table with DealDt and writes a four-line summary from
 * the first row to MainWindowViewModel.DealContent. It also records each order number's role,
 * rewrites price, money and state text, stripes the rows and adds them through the dispatcher.
 * SummaryDeal runs only under a matching configuration name, and the continuation ja hides the
 * indicator once the task ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Privirio.Continuous.T2;
using System.Data;
using TORREBEX.Communication;
using COM.Model;
using System.Threading.Tasks;
using Privirio.Continuous.Home;

using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    public partial class DealQueryViewModel: QueryViewModelBase
    {
        #region 字段
        /// <summary>
        /// Created on the first call to GetDealQueryVm and reused after that. Because the field is
        /// public, other code can also replace it.
        /// </summary>
        public static DealQueryViewModel dealQueryViewModel;


        /// <summary>
        /// 显示进度的属性
        /// </summary>
        private Visibility visloading;

        /// <summary>
        /// 备份交易查询情况数据集合
        /// </summary>
        private Dictionary<string, string> dic = new Dictionary<string, string>();

        #endregion

        #region 构造函数

        public static DealQueryViewModel GetDealQueryVm()
        {
            return dealQueryViewModel ?? (dealQueryViewModel = new DealQueryViewModel());
        }

        #endregion

        #region 属性

        /// <summary>
        /// 交易情况明细集合
        /// </summary>
        public ObservableCollection<DealModel> LstDeal { get; set; }

        /// <summary>
        /// 交易情况汇总集合  
        /// </summary>
        public ObservableCollection<DealModel> LstSummery
        {
            get;
            set;
        }

        /// <summary>
        /// 显示进度框属性
        /// </summary>
        public Visibility Visloading
        {
            get
            {
                return this.visloading;
            }
            set
            {
                this.visloading = value;
                // The string passed here must match the property name, or bindings on Visloading
                // are not refreshed.
                NotifyOfPropertyChange("Visloading");
            }

        }

        #endregion


        #region 方法
        
        /// <summary>
        /// 刷新当前视图
        /// </summary>
        public override void RefreshCurrent()
        {
            this.RefreshDealQuery();
        }

        /// <summary>
        /// 刷新交易情况查询
        /// </summary>
        public void RefreshDealQuery()
        {

                // Made visible before the query starts. It is hidden by ja or by CallbackDeal.
                this.Visloading = Visibility.Visible;
                this.QueryDeal();
            
        }

        /// <summary>
        /// 查询交易情况
        /// </summary>
        private void QueryDeal()
        {
            // The list is made if missing and the task is started from the UI thread. The request itself
            // runs on the task.
            AppEx.DispatcherInvoke(delegate()
            {
                    this.LstDeal = this.LstDeal ?? new ObservableCollection<DealModel>();

                List<Task<ObservableCollection<DealModel>>> lstTask=new List<Task<ObservableCollection<DealModel>>>();
                
                Task<ObservableCollection<DealModel>> t=new Task<ObservableCollection<DealModel>>(delegate()
                    {
                        // The request row is chosen in order: the balance view model's TmpDataRow
                        // first, then this model's TmpDataRow, and if both are null, a row built
                        // by GetBanlanceQueryData from the balance model's SourceDataRow.
                        DataRow balanceQueryData = BalanceSheetQueryViewModel.GetBanlanceVm().TmpDataRow;
                        DataRow queryData = BalanceSheetQueryViewModel.GetBanlanceVm().SourceDataRow;
                        if (null == balanceQueryData)
                        {
                            balanceQueryData = (null == DealQueryViewModel.GetDealQueryVm().TmpDataRow) ? BalanceSheetQueryViewModel.GetBanlanceVm().GetBanlanceQueryData(queryData) : DealQueryViewModel.GetDealQueryVm().TmpDataRow;
                        }

                        // This local dictionary hides the dic field. The order-role map is not
                        // touched while the request is built.
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        dic.Add(PrivirioField.JYLS, ConfigDef.Serial);
                        dic.Add(PrivirioField.YW_CODE, balanceQueryData[PrivirioField.YW_CODE].ToString().Trim());
                        dic.Add(PrivirioField.JYS, balanceQueryData[PrivirioField.JYS]);
                        dic.Add(PrivirioField.ZQDM, balanceQueryData[PrivirioField.ZQDM]);
                        dic.Add(PrivirioField.CRQ, balanceQueryData[PrivirioField.CRQ]);
                        dic.Add(PrivirioField.YSR, balanceQueryData[PrivirioField.YSR]);
                        dic.Add(PrivirioField.ItemList, balanceQueryData[PrivirioField.ItemList]);
                        // The string returned by SendSync is ignored here, so only ja and
                        // CallbackDeal hide the indicator.
                        new ESBClient().SendSync(dic, CallbackDeal);

                      return null;
                        
                    });

                lstTask.Add(t);

                foreach (Task<ObservableCollection<DealModel>> task in lstTask)
                {
                    // Attached before Start, so ja runs after the task ends, on a pool thread.
                    task.ContinueWith(ja);
                
                    task.Start();
                }




            });
            // Runs on the calling thread after the dispatcher call returns, not inside the task.
            EzCache.DispatcherInvokeBufferProc();

        }

        /// <summary>
        /// Waits for the finished task, which rethrows if it faulted. Under a lock on this
        /// instance, a non-null result is appended with striping, without clearing LstDeal first.
        /// The indicator is then hidden.
        /// </summary>
        private void ja(Task<ObservableCollection<DealModel>> t)
        {
            t.Wait();

            lock (this)
            {
                ObservableCollection<DealModel> tmpLstDeal = t.Result;
                int i = 0;
                if (null != tmpLstDeal)
                {
                    foreach (DealModel item in tmpLstDeal)
                    {
                        // Stripe by position: even indexes false, odd indexes true.
                        if (0 == i % 2)
                        {
                            item.IsSecondRow = false;
                        }
                        else
                        {
                            item.IsSecondRow = true;
                        }

                        i++;

                        AppEx.DispatcherInvokeAtLast(() => LstDeal.Add(item));
                    }
                }

                this.Visloading = Visibility.Collapsed;
            }


        }

        private void CallbackDeal(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A null or empty reply hides the indicator and leaves LstDeal, dic and DealContent as
            // they were.
            if (null == dataTable || dataTable.Rows.Count <= 0)
            {
                this.Visloading = Visibility.Collapsed;
                return;
            }

            // The reply is split into title and content tables. Only the content is used below.
            FundQueryResultModelEx result = new FundQueryResultModelEx(dataTable);
            DataTable dtbTitle = result.Title;
            DataTable dtbContent = result.Content;

            ObservableCollection<DealModel> tmpLstDeal = this.DealDt(dtbContent);


            int i = 0;

            //更新备份数据
            this.dic.Clear();

            //交易概要
            DataRow userRow = dtbContent.Rows[0];
            // The summary is Column1 to Column4 of the first content row, each followed by CRLF. A
            // missing column makes the DataRow indexer throw.
            StringBuilder stbuilder = new StringBuilder();
            stbuilder.Append(userRow["Column1"]).Append("\r\n");
            stbuilder.Append(userRow["Column2"]).Append("\r\n");
            stbuilder.Append(userRow["Column3"]).Append("\r\n");
            stbuilder.Append(userRow["Column4"]).Append("\r\n");
            MainWindowViewModel.DealContent = stbuilder.ToString();
  

            if (null!=tmpLstDeal)
            {
                if (null==LstDeal)
                {
                    LstDeal=new ObservableCollection<DealModel>();
                }
                
                AppEx.DispatcherInvoke(() => LstDeal.Clear());//清空交易情况表格

                foreach (DealModel dealQueryModel in tmpLstDeal)
                {
                    // The map is cleared on each callback. The first row seen for an order number
                    // fixes its role, and later rows with the same number are skipped.
                    if (this.dic.ContainsKey(dealQueryModel.OrderNumber) == false)
                    {
                        this.dic.Add(dealQueryModel.OrderNumber, dealQueryModel.JueSeLeiXing);
                    }

                    //需求变更：1. 成交数量为0的时候： 成交价格显示为"--"；交易金额显示为"--"
                    if (int.Parse(dealQueryModel.SuccessFlag) == 0)
                    {
                        // int.Parse on the flag means "0" turns both the price and the money into
                        // "--". Text that is not an integer throws, and the callback then stops
                        // before the indicator is hidden.
                        dealQueryModel.SuccessPrice = "--";
                        dealQueryModel.SuccessMoney = "--"; 
                    }
               

                    // The raw state code is replaced in place by the text returned from the
                    // OrderState lookup.
                    dealQueryModel.OrderState = OrderState.GetInstance.GetOrderState(dealQueryModel.OrderState);

                    if (0 == i % 2)
                    {
                        // The row index sets the stripe: 0 gives false and 1 gives true.
                        dealQueryModel.IsSecondRow = false;
                    }
                    else
                    {
                        dealQueryModel.IsSecondRow = true;
                    }

                    i++;

                    AppEx.DispatcherInvokeAtLast(() => LstDeal.Add(dealQueryModel));
                }
            }


            this.Visloading = Visibility.Collapsed;

            //交易情况统计
            if (ConfigDef.InternalPara.ConfigName == COM.XmlOperate.ConfigurationManage.GetInstance.GetConfig("AlneViaJJConfig", "ConfigName"))
            {
                // The summary step runs only when the configured name equals the
                // AlneViaJJConfig/ConfigName setting.
                SummaryDeal();
            }
            
        }

        /// <summary>
        /// 处理成交数据
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<DealModel> DealDt(DataTable dt)
        {
            // One DealModel per row. Column1 to Column17 map to fixed properties, values are
            // trimmed, and any other column is ignored.
            ObservableCollection<DealModel> lstDeal=new ObservableCollection<DealModel>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DealModel dealModel = new DealModel();
                foreach (DataColumn col in dt.Columns)
                {
                    string colName = col.ColumnName.Trim();
                    // The value is read by the trimmed column name, while the switch below matches
                    // the untrimmed name.
                    string value = dt.Rows[i][colName].ToString().Trim();
                    switch (col.ColumnName)
                    {
                        case PrivirioField.Column1:
                            dealModel.OrderNumber = value;
                            break;
                        case PrivirioField.Column2:
                            dealModel.OrderType = value;
                            break;
                        case PrivirioField.Column3:
                            dealModel.BuySell = value;
                            break;
                        case PrivirioField.Column4:
                            dealModel.Bondshares = value;
                            break;
                        case PrivirioField.Column5:
                            dealModel.OrderQuantity = value;
                            break;
                        case PrivirioField.Column6:
                            dealModel.OrderPrice = value;
                            break;
                        case PrivirioField.Column7:
                            dealModel.OrderState = value;
                            break;
                        case PrivirioField.Column8:
                            dealModel.DealReacode = value;
                            break;
                        case PrivirioField.Column9:
                            dealModel.ExecutionConfirm = value;
                            break;
                        case PrivirioField.Column10:
                            dealModel.DRDate = value;
                            break;
                        case PrivirioField.Column11:
                            dealModel.SuccessFlag = value;
                            break;
                        case PrivirioField.Column12:
                            dealModel.SuccessPrice = value;
                            break;
                        case PrivirioField.Column13:
                            dealModel.SuccessMoney = value;
                            break;
                        case PrivirioField.Column14:
                            dealModel.BrokerInstitutions = value;
                            break;
                        case PrivirioField.Column15:
                            dealModel.JueSeLeiXing = value;
                            break;
                        case PrivirioField.Column16:
                            dealModel.TransactionDifference = value;
                            break;
                        case PrivirioField.Column17:
                            dealModel.DateProDiff = value;
                            break;
                        default:
                            break;
                    }
                }

                lstDeal.Add(dealModel);

                
            }

            return lstDeal;
        }

        #endregion

        #region 导出excel

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="file">文件路径</param>
        /// <param name="result">输出结果</param>
        /// <returns></returns>
        public override bool Export2Excel(string file, out string result)
        {
            #region temp

            result = string.Empty;

            //取xml格式数据转为excel
            string xmlString = FundImportAndDownLoader.FundImportAndDownLoader1.Instance.GetAssetExportXmlString();
            string templateFile = ConfigDef.InternalPara.AssetSupportTitle + ".xml";

            #endregion

            return true;
        }

        public override bool CanExport()
        {
            return true;
        }
        #endregion
    }
}
