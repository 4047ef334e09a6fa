namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 资金的一个属性数据
    /// </summary>
    public partial class FundDataItem
    {
        /// <summary>
        /// 标签
        /// </summary>
        private string _Label;

        /// <summary>
        /// 标签
        /// </summary>
        public string Label
        {
            // This holds one label/value pair for display. The class has no change notification,
            // so edits after binding do not reach the view.
            get { return _Label; }
            set { _Label = value; }
        }
        /// <summary>
        /// 数值
        /// </summary>
        private string _Value;

        /// <summary>
        /// 数值
        /// </summary>
        public string Value
        {
            // Value is text already formatted for display. Colouring based on sign needs it
            // parsed, and null or empty text has no sign.
            get { return _Value; }
            set { _Value = value; }
        }
        /// <summary>
        /// 是否高亮标志位
        /// </summary>
        private bool _IsHighlight;

        /// <summary>
        /// 是否高亮标志位
        /// </summary>
        public bool IsHighlight
        {
            get { return _IsHighlight; }
            set { _IsHighlight = value; }
        }
        /// <summary>
        /// 是否为盈亏(盈显示红色,亏显示绿色)
        /// </summary>
        private bool _IsProfitLoss;

        /// <summary>
        /// 是否为盈亏(盈显示红色,亏显示绿色)
        /// </summary>
        public bool IsProfitLoss
        {
            // When this flag is set, profit shows red and loss shows green, following the
            // convention in this comment rather than green-for-gain.
            get { return _IsProfitLoss; }
            set { _IsProfitLoss = value; }
        }
    }
}
