/*
 * Shows the customer asset list by binding the grid to the collection of the view model from
 * GetAssetVm, then asking that view model to refresh it.
 */
using System.Windows;
using System.Windows.Controls;
using COM.XmlOperate;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// PgAsset.xaml 的交互逻辑
    /// </summary>
    public partial class PgAsset : Page
    {
        /// <summary>
        /// 客户资产视图model
        /// </summary>
        private AssetQueryViewModel vm;

        public PgAsset()
        {
            InitializeComponent();
            vm = AssetQueryViewModel.GetAssetVm();
            // An existing collection is kept, so only a null one is replaced before binding.
            vm.LstAsset = vm.LstAsset ?? new System.Collections.ObjectModel.ObservableCollection<AssetModel>();
            dgAsset.ItemsSource = vm.LstAsset;
            vm.RefreshAsset();
        }


    }
}
