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

        /// <summary>
        /// The view model field is never assigned here, so this page binds no data.
        /// </summary>
        public PgAsset()
        {
            InitializeComponent();
        }


    }
}
