/*
 * Plain data for the chart period picker and for the number of K-line charts; each PICTURE_COUNT
 * value equals the chart count it names.
 */
using Alnonex.Framework.H5Common;

namespace PRIVIRIO.Mkt.AnalyseStock.Model
{
    /// <summary>
    /// 周期（或显示方式）选项：名称、周期、是否选中
    /// </summary>
    public class PeriodModel
    {
        public string Name { get; set; }
        public Alnonex.Framework.H5Common.Peroid Type { get; set; }
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// K线图个数
    /// </summary>
    public enum PICTURE_COUNT
    {
        PicCount1 = 1,
        PicCount2 = 2,
        PicCount3 = 3,
        PicCount4 = 4
    }
}
