/*
 * Loads the seller's holdings into a grid, with paging and a one-row total of current amounts. A
 * single lazily created instance sends a T2 seller-hold query. The response callback turns the
 * returned DataTable into SellerHoldModel rows and fills tradeQuoteDeal.Current.codeList with
 * their goods codes. GetMore advances the shared index by T2Data.OnceQueryAmount and requests the
 * next page. The page's rows are then appended on the UI dispatcher, and their numbering and the
 * running total carry on from the earlier pages. The loading indicator is shown before each
 * request and hidden either when a send fails or in the callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Privirio.SpotSale.ViewModelBase;
using Galriro.SpotSale.T2;
using COM.Interface;
using Privirio.SpotSale.Pickup.Model;
using TORREBEX.Communication;
using System.Windows;
using COM.XmlOperate;
using COM.T2;
using COM.TradeCore;

namespace Privirio.SpotSale.Pickup.ViewModel
{
    /// <summary>
    /// 发售方持单ViewModel
    /// </summary>
    public class SellerHoldViewModel : DataGridViewModelBase, IExport2FileWithName
    {
        #region Singleton
        /// <summary>
        /// Single instance, created by GetVm on its first call and returned unchanged on every
        /// later call.
        /// </summary>
        private static SellerHoldViewModel vm;
        private SellerHoldViewModel()
        { }
        public static SellerHoldViewModel GetVm()
        {
            if (vm == null)
            {
                vm = new SellerHoldViewModel();
            }
            return vm;
        }
        #endregion

        #region Fields
        private ObservableCollection<SellerHoldModel> lstSellerHold;
        private ObservableCollection<HoldSumModel> lstSummery;
        /// <summary>
        /// Maps each grid key (GoodsCode, CurrentAmount, …) to its T2 output column name; it is
        /// built on the first DealholdDt call and reused afterwards.
        /// </summary>
        private Dictionary<string, string> dicHold;
        private Visibility visSellerHold = Visibility.Collapsed;
        #endregion

        #region Properties
        /// <summary>
        /// 查询结果
        /// </summary>
        public ObservableCollection<SellerHoldModel> LstSellerHold
        {
            get { return lstSellerHold; }
            set { if (lstSellerHold != value) { lstSellerHold = value; OnPropertyChanged("LstSellerHold"); } }
        }

        /// <summary>
        /// 合计
        /// </summary>
        public ObservableCollection<HoldSumModel> LstSummery
        {
            get
            {
                // Created on first read with exactly one HoldSumModel row, so every LstSummery[0]
                // write in this class has a row to update.
                if (lstSummery == null)
                {
                    lstSummery = new ObservableCollection<HoldSumModel>();
                    HoldSumModel sumModel = new HoldSumModel
                    {
                        CurrentAmount = 0
                    };
                    lstSummery.Add(sumModel);
                }
                return lstSummery;
            }
        }

        /// <summary>
        /// 发售方持单可视性
        /// </summary>
        public Visibility VisSellerHold
        {
            get { return visSellerHold; }
            set { if (visSellerHold != value) { visSellerHold = value; OnPropertyChanged("VisSellerHold"); } }
        }
        #endregion

        #region Functions
        /// <summary>
        /// 刷新页面
        /// </summary>
        public override void RefreshCurrent()
        {
            AsyncQueryHold();
        }

        protected override void Query(object obj)
        {
            AsyncQueryHold();
        }

        /// <summary>
        /// 查询发售方持单
        /// </summary>
        public void QueryHold()
        {
            Visloading = Visibility.Visible;

            // A false return means the request was not sent, so the command's cached table, the
            // list and the total are reset here and loading is hidden.
            if (!T2Func.QuerySellerHold("26", CallbackHold))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QuerySellerHold, null);
                LstSellerHold = null;
                LstSummery[0].CurrentAmount = 0;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 查询发售方持单（接口模式）
        /// </summary>
        private void AsyncQueryHold(string mode = "26")
        {
            Visloading = Visibility.Visible;
            // Same failure handling as QueryHold; RefreshCurrent and Query both come here with the
            // default mode "26".
            if (!T2Func.QuerySellerHold(mode, CallbackHold))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QuerySellerHold, null);
                LstSellerHold = null;
                LstSummery[0].CurrentAmount = 0;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 发售方持单查询响应
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Records the raw response table for this command before any check, so an empty reply
            // is recorded as well.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QuerySellerHold, dataTable);
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                LstSellerHold = null;
                Visloading = Visibility.Collapsed;
                return;
            }

            // A fresh load: with initSum left true, DealholdDt numbers the rows from 1 and
            // rebuilds the total from this page alone.
            LstSellerHold = DealholdDt(dataTable);
            Visloading = Visibility.Collapsed;
        }

        /// <summary>
        /// 加载更多
        /// </summary>
        public override void GetMore()
        {
            GetMoreHold();
        }

        /// <summary>
        /// 加载更多发售方持单
        /// </summary>
        private void GetMoreHold()
        {
            isMoreGetting = true;
            // The offset is advanced before sending so the request asks for the next page; for
            // example, with a page size of 20 the index goes from 0 to 20, and it is rolled back
            // on a failed send.
            index += T2Data.OnceQueryAmount;
            Visloading = Visibility.Visible;
            if (!T2Func.QuerySellerHold("26", CallbackMoreHold, index))
            {
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 加载更多发售方持单响应
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackMoreHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QuerySellerHold, dataTable);
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                isLast = true;
                isMoreGetting = false;
                Visloading = Visibility.Collapsed;
                return;
            }
            // A page shorter than OnceQueryAmount can only be the tail, so no further GetMore
            // requests are needed; a full page leaves more possible.
            if (dataTable.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            // With initSum false, numbering continues from index and the amounts add onto the
            // existing total; for example, with index 20, five rows get Index 21 to 25.
            ObservableCollection<SellerHoldModel> tmp = DealholdDt(dataTable, false);
            if (tmp != null && lstSellerHold != null)
            {
                // Captures the list present now, so the append goes to it even if LstSellerHold is
                // replaced before the dispatcher runs.
                ObservableCollection<SellerHoldModel> srcLst = lstSellerHold;
                // The grid-bound ObservableCollection is changed on the UI thread; isMoreGetting
                // and loading are cleared there, after the rows are added.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        foreach (var v in tmp)
                            srcLst.Add(v);
                        Visloading = Visibility.Collapsed;
                        isMoreGetting = false;
                    }));

            }
        }

        /// <summary>
        /// 处理查询结果
        /// </summary>
        /// <param name="dt"></param>
        private ObservableCollection<SellerHoldModel> DealholdDt(DataTable dt, bool initSum = true)
        {
            ObservableCollection<SellerHoldModel> lstTmp = new ObservableCollection<SellerHoldModel>();
            if (dt != null)
            {
                if (dicHold == null)
                {
                    // The key list names the grid columns whose T2 output names are looked up once
                    // for the "dgvSellerHold" grid.
                    dicHold = FormatterHelper.GetT2OutParaDic(T2FuncCons.QuerySellerHold, "dgvSellerHold", new List<string>() { "Index", "GoodsCode", "GoodsName", "TradeAccount", "CurrentAmount", "SalePrice" });
                }
                int tmpIndex;
                int sum;
                if (!initSum)
                {
                    tmpIndex = index;
                    sum = LstSummery[0].CurrentAmount;
                }
                else
                {
                    tmpIndex = 0;
                    sum = 0;
                }

                // 创建新的codeList
                if (tradeQuoteDeal.Current.codeList == null)
                {
                    tradeQuoteDeal.Current.codeList = new List<string>();
                }
                // The list is cleared on every call, including paged loads, so afterwards it holds
                // only the codes from the latest batch.
                if (tradeQuoteDeal.Current.codeList.Count > 0)
                {
                    tradeQuoteDeal.Current.codeList.Clear();
                }

                foreach (DataRow row in dt.Rows)
                {
                    tmpIndex++;
                    SellerHoldModel model = new SellerHoldModel();
                    model.Index = tmpIndex;
                    model.GoodsCode = FormatterHelper.GetColStringValue(dt, row, dicHold["GoodsCode"]);
                    model.GoodsName = FormatterHelper.GetColStringValue(dt, row, dicHold["GoodsName"]);
                    model.CurrentAmount = FormatterHelper.GetColIntValue(dt, row, dicHold["CurrentAmount"]);
                    model.SalePrice = FormatterHelper.GetColDecimalValue(dt, row, dicHold["SalePrice"]);
                    model.TradeAccount = FormatterHelper.GetColStringValue(dt, row, dicHold["TradeAccount"]);

                    // 将当前待查看的商品代码保存到codeList
                    if (!tradeQuoteDeal.Current.codeList.Contains(model.GoodsCode))
                    {
                        tradeQuoteDeal.Current.codeList.Add(model.GoodsCode);
                    }

                    lstTmp.Add(model);
                    sum += model.CurrentAmount;
                }
                // Writes the new total into the single summary row, which is replaced in full or
                // carried forward according to initSum.
                LstSummery[0].CurrentAmount = sum;
            }
            return lstTmp;
        }

        public override bool Export2Excel(string file, out string result)
        {
            return ExcelHelper.GetExprotLst(T2FuncCons.QuerySellerHold, "dgvSellerHold", lstSellerHold, file, out result);
        }

        public string GetUseFor()
        {
            return "发售方持单";
        }

        public override bool CanExport()
        {
            // Export is offered only when at least one row is loaded.
            return lstSellerHold != null && lstSellerHold.Count > 0;
        }
        #endregion
    }
}
