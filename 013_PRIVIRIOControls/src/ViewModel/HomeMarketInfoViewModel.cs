using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using System.Collections.ObjectModel;

namespace PRIVIRIO.Controls.ViewModel
{
    using PRIVIRIO.Controls.View;
    using TORREBEX.WPF.Core;

    /// <summary>
    /// Holds the market-info rows for binding.
    /// </summary>
    public class HomeMarketInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// The setter raises no change notice, so replacing the collection does not refresh
        /// bindings that are already attached.
        /// </summary>
        public ObservableCollection<MarketInfoData> dataList { get; set; }

        /// <summary>
        /// Raised with the shown figures and the new ones when market info arrives.
        /// </summary>
        public event System.Action<MarketInfoData, MarketInfoData> OnDataRefresh;

        
    }
}
