/*
 * Declares a view model on the data-grid base that exposes account asset and holding collections,
 * plus visibility flags, for binding, and turns off the compiler warning for public members
 * without XML comments. Every method body here is empty or returns a fixed value. No query,
 * callback or table conversion runs, and nothing inside the class fills the collections.
 */
#pragma warning disable 1591

namespace Privirio.SpotSale.Pickup.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows;

    using Privirio.SpotSale.Pickup.Model;
    using Privirio.SpotSale.Pickup.Properties;
    using Privirio.SpotSale.ViewModelBase;

    using TORREBEX.Communication;

    public class AssetAndHoldViewModel : DataGridViewModelBase
    {
        #region 构造续和静态加载
        /// <summary>
        /// The private constructor blocks construction outside the class, so GetHoldVm is the only
        /// exposed way to obtain an instance.
        /// </summary>
        private AssetAndHoldViewModel()
        {

        }

        public static AssetAndHoldViewModel GetHoldVm()
        {
            // Returns null as written, so any caller has to null-check the result before use.
            return null;
        }
        #endregion

        #region 方法

        /// <summary>
        /// 刷新持仓情况
        /// </summary>
        public void RefreshHold(string mode = "7")
        {
        }

        /// <summary>
        /// 刷新账户账户信息
        /// </summary>
        public void RefreshAsset()
        {

        }

        /// <summary>
        /// 跳转当天份时图
        /// </summary>
        /// <param name="stockCode"></param>
        public void ToFenTime(string stockCode)
        {

        }
        #endregion

        #region  公用方法




        #region 账户
        /// <summary>
        /// 异步查询账户
        /// </summary>
        private void AsyncQueryAsset()
        {

        }

        private void CallbackAsset(IT2ESBMessage esbmsg, DataTable dataTable)
        {

        }

        private ObservableCollection<AssetModel> DealAssetDt(DataTable dt)
        {
            // Returns null whatever dt holds, so the caller receives no collection.
            return null;
        }
        #endregion

        #region 持仓
        /// <summary>
        /// 异步获取持仓
        /// </summary>
        private void AsyncQueryHold(string mode = "7")
        {
        }

        private void CallbackHold(IT2ESBMessage esbmsg, DataTable dataTable)
        {
        }

        private ObservableCollection<HoldModel> DealholdDt(DataTable dt)
        {
            // Returns null whatever dt holds, as the asset conversion does.
            return null;
        }
        #endregion
        #endregion

        #region override方法

        public override bool CanExport()
        {
            // Reports export as always available.
            return true;
        }

        public override bool Export2Excel(string file, out string result)
        {
            // Clears result and reports success without touching file, so a true return does not
            // mean anything was written.
            result = null;
            return true;
        }

        public override void RefreshCurrent()
        {
        }

        protected override void Query(object obj)
        {
        }
        #endregion

        #region 属性

        /// <summary>
        /// The setter is private and the class never assigns it, so it stays null.
        /// </summary>
        public ObservableCollection<HoldSumModel> LstSummery { get; private set; }

        public Visibility VisHold
        {
            get;set;
        }
        
        public Visibility VisAsset
        {
            get;set;
        }

        public Visibility AssetVis
        {
            get;set;
        }

        /// <summary>
        /// Nothing in the class assigns this, so only an outside caller using the public setter
        /// populates it.
        /// </summary>
        public ObservableCollection<HoldModel> LstHold
        {
            get;
            set;
        }

        public ObservableCollection<AssetModel> LstAsset
        {
            get;
            set;
        }
        #endregion
    }
}
