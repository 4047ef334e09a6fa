/*
 * Fills the footer market line either from a spot snapshot or from separate values. The SpotData
 * overload calls the general overload with the local time and not closed, then sets change percent
 * and previous close, which the general overload never touches.
 */
using Alnonex.Framework.H5Common;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 页脚的产品行情: 名称, 代码, 最新价, 涨跌幅, 涨跌, 最低/最高, 昨收, 时间
    /// </summary>
    public partial class HomePageFooterMarketInfo
    {
        /// <summary>显示产品的快照</summary>
        public void UpdateData(SpotData data)
        {
            UpdateData(data.ProdName, data.Now, data.low, data.high, data.ProdCode, data.chg, System.DateTime.Now.ToString("HH:mm:ss"), false);
            StockProportion.Text = data.chgPct.ToString("0.00") + "%";
            CloseLabel.Text = data.PrePrice.ToString();
        }

        /// <summary>显示价格 (isClose: 休市, 不显示时间)</summary>
        public void UpdateData(string stockName, decimal price, decimal lowest, decimal hight, string stockCode, decimal diff, string time, bool isClose)
        {
            StockName.Text = stockName ?? string.Empty;
            StockCode.Text = stockCode ?? string.Empty;
            OrderPrice.Text = price.ToString();
            StockDiff.Text = diff.ToString();
            Lowest_Hight.Lowest.Text = lowest + "/";
            Lowest_Hight.Hight.Text = hight.ToString();
            // When isClose is set, the time slot shows the closed text instead of a time. A null
            // time shows as empty.
            DateTime.Text = isClose ? "休市" : time ?? string.Empty;
        }
    }
}
