/*
 * Loads transfer records page by page from T2Func.QueryTransfer into a grid-bound collection of
 * TransferMallModel and exports them to Excel. RefreshCurrent resets the page offset and issues
 * the first query, whose callback replaces LstData. GetMore moves the offset forward one page, and
 * its callback appends the new rows through the application dispatcher. Both callbacks set isLast
 * when a page holds fewer than T2Data.OnceQueryAmount rows. Both also share
 * ConvertDataTableToModel, which builds its column-name map on first use and keeps it.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.HangT2;
using Privirio.Trade.Query.Model;
using TORREBEX.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;

namespace Privirio.Trade.Query.ViewModel
{
    public class TransferMallViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// Backing list for LstData; it becomes null when the first query cannot be sent or returns
        /// no rows, and GetMore appends into it.
        /// </summary>
        private ObservableCollection<TransferMallModel> firmNoData;

        /// <summary>
        /// Maps output parameter keys to result column names; filled on the first conversion and
        /// reused for every later page.
        /// </summary>
        private Dictionary<string, string> transferMallName;

        public ObservableCollection<TransferMallModel> LstData
        {
            get { return this.firmNoData; }
            set
            {
                // Assigning the same instance raises no PropertyChanged, so only a new collection
                // or null refreshes the binding.
                if (this.firmNoData == value)
                {
                    return;
                }
                this.firmNoData = value;
                OnPropertyChanged("LstData");
            }
        }

        public override void RefreshCurrent()
        {
            this.QueryEntrust();
        }

        public override void GetMore()
        {
            // If OnceQueryAmount were 20, a call with index 20 requests rows from offset 40; the
            // loading flags stay set until the callback ends.
            this.isMoreGetting = true;
            index += T2Data.OnceQueryAmount;
            this.Visloading = Visibility.Visible;
            // When the request cannot be sent, the loading state is undone at once and index
            // goes back one page, so the next GetMore asks for the same rows.
            if (!T2Func.QueryTransfer(
                new OnReceivedDataTableDelegate(queryMore_OnReceivedDataTable),
                this.index))
            {
                this.index -= T2Data.OnceQueryAmount;
                this.isLast = false;
                this.isMoreGetting = false;
                this.Visloading = Visibility.Hidden;
            }
        }

        private void queryMore_OnReceivedDataTable(IT2ESBMessage message, DataTable table)
        {
            // An empty page ends paging and leaves the rows already loaded untouched.
            if (table == null || table.Rows.Count < 1)
            {
                this.isLast = true;
                this.isMoreGetting = false;
                this.Visloading = Visibility.Hidden;
                return;
            }
            // A full page leaves isLast false, so a further GetMore may come back empty, which the
            // branch above handles.
            if (table.Rows.Count < T2Data.OnceQueryAmount)
            {
                this.isLast = true;
            }
            else
            {
                this.isLast = false;
            }

            ObservableCollection<TransferMallModel> obmodel = ConvertDataTableToModel(table);
            if (obmodel != null && firmNoData != null)
            {
                // The list is captured now, so the rows go into the collection that existed when
                // this page arrived, even if LstData is replaced before the dispatcher runs.
                ObservableCollection<TransferMallModel> target = firmNoData;
                // Adds run on the UI dispatcher, where the bound collection may be changed; the
                // loading flags are cleared only after every row is added.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var model in obmodel)
                    {
                        target.Add(model);
                    }
                    this.Visloading = Visibility.Hidden;
                    this.isMoreGetting = false;
                }));
            }
        }

        private void QueryEntrust()
        {
            // Restarting at offset 0 makes the next GetMore ask for the second page.
            this.index = 0;
            this.Visloading = Visibility.Visible;

            if (!T2Func.QueryTransfer(
                new OnReceivedDataTableDelegate(queryFirmManageInfo_OnReceivedDataTable),
                0))
            {
                this.Visloading = Visibility.Hidden;
                // A request that cannot be sent clears the grid instead of leaving stale rows.
                this.LstData = null;
            }
        }

        private void queryFirmManageInfo_OnReceivedDataTable(IT2ESBMessage message,
            DataTable table)
        {
            if (table == null || table.Rows.Count < 1)
            {
                this.LstData = null;
                this.isLast = true;
                this.Visloading = Visibility.Hidden;
                return;
            }
            if (table.Rows.Count < T2Data.OnceQueryAmount)
            {
                this.isLast = true;
            }
            else
            {
                this.isLast = false;
            }

            // The whole collection is replaced, so rows appended by earlier GetMore calls are
            // dropped.
            this.LstData = ConvertDataTableToModel(table);
            this.Visloading = Visibility.Hidden;
        }

        private ObservableCollection<TransferMallModel> ConvertDataTableToModel(DataTable table)
        {
            ObservableCollection<TransferMallModel> ob =
                new ObservableCollection<TransferMallModel>();

            // Built once; later pages reuse the same column names.
            if (this.transferMallName == null)
            {
                this.transferMallName = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryTransfer,
                    T2FuncCons.LabOutParams, new List<string>()
                                             {
                                                 T2FuncCons.EI_CACODE,
                                                 T2FuncCons.EI_EXCH,
                                                 T2FuncCons.EI_STCD,
                                                 T2FuncCons.EI_STNM,
                                                 T2FuncCons.EI_QTTY
                                             });
            }

            foreach (DataRow row in table.Rows)
            {
                TransferMallModel model = new TransferMallModel();

                // Each lookup uses a key from the list above; a key absent from the returned map
                // makes the indexer throw KeyNotFoundException.
                model.TradeAccount = FormatterHelper.GetColStringValue(table, row,
                    transferMallName[T2FuncCons.EI_CACODE]);
                model.MarketID = FormatterHelper.GetColStringValue(table, row,
                    transferMallName[T2FuncCons.EI_EXCH]);
                model.StockCode = FormatterHelper.GetColStringValue(table, row,
                    transferMallName[T2FuncCons.EI_STCD]);
                model.AllotStatus = FormatterHelper.GetColStringValue(table, row,
                    transferMallName[T2FuncCons.EI_STNM]);
                // Quantity is read as an integer, with 0 passed as the default value.
                model.Amount = FormatterHelper.GetColIntValue(table, row,
                    transferMallName[T2FuncCons.EI_QTTY], 0, false);
                
                ob.Add(model);
            }

            return ob;
        }

        public override bool CanExport()
        {
            // Export is offered only when at least one row is loaded.
            return this.firmNoData != null && this.firmNoData.Count > 0;
        }

        public string GetUseFor()
        {
            return IniOperate.GetDisplaySetting("查询", "调入调出总额", enumBizType.query);
        }

        public override bool Export2Excel(string file, out string result)
        {
            // The output labels of the same query function drive the exported columns; result
            // carries the helper's message back to the caller.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryTransfer, T2FuncCons.LabOutParams,
                                            this.firmNoData, file, out result);
        }
    }
}
