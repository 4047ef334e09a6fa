/*
 * One price level of the order-book panel, extending EntrustInfo with a FillWidth value that
 * notifies the view and an ordering by Price.
 */
using COM.Model;

namespace PRIVIRIO.Controls.ViewModel
{
    /// <summary>
    /// 五档行情模型
    /// </summary>
    public class FivePostionModel : EntrustInfo, System.IComparable
    {
        /// <summary>
        /// 增量
        /// </summary>
        private decimal fillWidth;
        public decimal FillWidth
        {
            get { return fillWidth; }
            set
            {
                // Notifies only on a real change, so setting the same width again causes no
                // rebinding.
                if (fillWidth != value)
                {
                    fillWidth = value;
                    OnPropertyChanged("FillWidth");
                }
            }
        }

        /// <summary>
        /// Higher prices sort first: 10.5 against 10.2 gives -1, and equal prices give 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = -1;
            FivePostionModel forwardObj = obj as FivePostionModel;
            if (this.Price == forwardObj.Price)
                result = 0;
            else if (this.Price > forwardObj.Price)
                result = -1;
            else if (this.Price < forwardObj.Price)
                result = 1;
            return result;
        }
    }
}
