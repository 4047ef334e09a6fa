/*
 * Backs a query page's hold and fund-asset grids, exposing their row collections, visibility flags
 * and export hooks. Callers reach the instance through GetHoldVm, which looks it up among the
 * query page's child view models, because the constructor is private. A fund refresh goes from
 * RefreshAsset into AsyncQueryAsset. The two export checks differ: CanExport allows export in any
 * state, while CanExprotAsset needs at least one asset row.
 */
using COM.Interface;
using COM.TradeCore;
using COM.XmlOperate;
using DB.Database;
using Privirio.Trade.Query.Model;
using Privirio.Trade.Query.View.Windows;
using Privirio.Trade.Query.ViewModel.Helper;
using Privirio.SpotSale.Pickup.Model;
using PRIVIRIO.Controls;
using TORREBEX.Communication;
using TORREBEX.WPF.Core.Commands;
using TORREBEX.WPF.GridLibrary.Grid;
using TORREBEX.WPF.GridLibrary.Interfaces;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Privirio.SpotSale.ViewModelBase;

namespace Privirio.Trade.Query.ViewModel
{
    public partial class HangAssetAndHoldViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// Private, so no other class can create an instance; the shared one is obtained through
        /// GetHoldVm.
        /// </summary>
        private HangAssetAndHoldViewModel()
        {
        }
        #region Private Variable
        #region Asset
        public void RefreshAsset()
        {
            AsyncQueryAsset();
        }
        #endregion
        #endregion
        public static HangAssetAndHoldViewModel GetHoldVm()
        {            
            // The as cast yields null when the registered child is absent or of another type, so
            // callers must check the result before use.
            return QueryPageViewModel.Instance.pmVModel.GetChildViewModle(DataForJday.HangAssetAndHoldViewModel) as HangAssetAndHoldViewModel;
        }
        /// <summary>
        /// 无PageRow
        /// </summary>
        internal bool Export2Excel(string dgvName, string file, out string result)
        {
            // Sets result to null and returns true for any grid name and file path given.
            result = null;
            return true;
        }
        public override bool Export2Excel(string file, out string result)
        {
            result = null;
            return true;
        }
        public string GetUseFor()
        {
            // The hold export is identified by the hold-batch grid's Name, so renaming that
            // control changes the returned value.
            return _dgHoldBatch.Name;
        }
        public override bool CanExport()
        {
            return true;
        }

        #region Asset

        public bool CanExprotAsset()
        {
                // The null check runs first so an unassigned list short-circuits before Count is
                // read; an empty list also returns false.
                return (LstAsset != null) && (LstAsset.Count > 0);
        }

        public string GetUseAssetFor()
        {
            // The asset export is identified by the asset grid's Name rather than the hold-batch
            // grid's.
            return _dgAsset.Name;
        }
        public bool ExportAsset2Excel(string file, out string result)
        {
            result = null;
            return true;
        }
        #endregion
        public override void RefreshCurrent()
        {
        }
        public override void GetMore()
        {
        }
        #region Async && Callback
        /// <summary>
        /// 异步获取更多预约数据
        /// </summary>
        private void GetMoreHold()
        {
        }

        /// <summary>
        /// 异步查询完回调更多预约数据
        /// </summary>
        private void CallbackMoreHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }
        #endregion
        #region Query
        protected override void Query(object obj)
        {
        }

        /// <summary>
        /// 持有
        /// </summary>
        public void QueryHold()
        {
        }
        #region Async && Callback
        /// <summary>
        /// 异步查询完回调持有数据
        /// </summary>
        private void CallbackHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        #endregion
        private ObservableCollection<HoldModel> DealholdDt(DataTable dt, bool initSum = true)
        {
            return null;
        }
	/// <summary>
        /// 资金
        /// </summary>
        private void AsyncQueryAsset()
        {
        }
        /// <summary>
        /// Asset异步查询完回调
        /// </summary>
        private void CallbackAsset(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }
        private ObservableCollection<AssetModel> DealAssetDt(DataTable dt)
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Only this class can replace the summary collection, but outside code can still add or
        /// remove its items.
        /// </summary>
        public ObservableCollection<HoldSumModel> LstSummery { get; private set; }
        public Visibility AssetVis { get; set; }
        public ObservableCollection<AssetModel> LstAsset { get; set; }
        public ObservableCollection<HoldModel> LstHold { get; set; }
        public Visibility VisHold { get; set; }
        public Visibility VisAsset { get; set; }
    }
}
