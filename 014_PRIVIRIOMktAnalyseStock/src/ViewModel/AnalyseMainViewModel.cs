using COM.Model;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 分析面板：当前分析的证券（行情联动的证券）与选中的页签
    /// </summary>
    public class AnalyseMainViewModel : ViewModelBase
    {
        private Stock currentStock;
        public Stock CurrentStock
        {
            get { return currentStock; }
            set { currentStock = value; Notify("CurrentStock"); }
        }

        public int SelectedIndex { get; set; }
    }
}
