/*
 * Filters the keyboard wizard's product list from the typed text. filterDatas must be called after
 * StrStock changes; it replaces StockList with a new collection and selects its first entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using COM.Model;
using DB.Database;
using TORREBEX.WPF.Core;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    /// <summary>
    /// 键盘精灵：按输入的代码或名称筛选商品
    /// </summary>
    public class KeyboardViewModel : ViewModelBase
    {
        /// <summary>
        /// 是否显示自选商品
        /// </summary>
        public bool ShowPortfolioStock { get; set; }

        /// <summary>
        /// 输入的代码或名称
        /// </summary>
        public string StrStock
        {
            get { return GetValue(() => StrStock); }
            set { SetValue(() => StrStock, value); }
        }

        /// <summary>
        /// 筛选出的商品
        /// </summary>
        public ObservableCollection<Stock> StockList
        {
            get { return GetValue(() => StockList); }
            set { SetValue(() => StockList, value); }
        }

        /// <summary>
        /// 选中的商品
        /// </summary>
        public Stock SelectedStock
        {
            get { return GetValue(() => SelectedStock); }
            set { SetValue(() => SelectedStock, value); }
        }

        /// <summary>
        /// 按代码前缀或名称筛选，选中第一个
        /// </summary>
        public void filterDatas()
        {
            string key = (StrStock ?? string.Empty).Trim();
            var all = Database.AllStockList ?? Enumerable.Empty<Stock>();
            // A blank key gives an empty list, not all products. A product matches if its code
            // starts with the key, ignoring case, or if its name contains the key, matching case.
            // For example, "ab" matches code "AB12". Null codes and names count as empty.
            StockList = new ObservableCollection<Stock>(key.Length == 0 ? Enumerable.Empty<Stock>()
                : all.Where(s => (s.ProdCode ?? string.Empty).StartsWith(key, System.StringComparison.OrdinalIgnoreCase) || (s.ProdName ?? string.Empty).Contains(key)));
            // When nothing matches, SelectedStock becomes null.
            SelectedStock = StockList.FirstOrDefault();
        }
    }
}
