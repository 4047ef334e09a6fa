namespace Alnonex.Service.H5Sdk
{
    /// <summary>
    /// 交易阶段状态
    /// </summary>
    public static class TradeStatusConst
    {
        /// <summary>
        /// 启动(开始)
        /// </summary>
        public const string START = "START";
        /// <summary>
        /// 盘前
        /// </summary>
        public const string PRETR = "PRETR";
        /// <summary>
        /// 开盘集合竞价
        /// </summary>
        public const string OCALL = "OCALL";

        /// <summary>
        /// 连续交易
        /// </summary>
        public const string TRADE = "TRADE";
        /// <summary>
        /// 中午休市
        /// </summary>
        public const string HALT = "HALT";

        /// <summary>
        /// 停牌
        /// </summary>
        public const string SUSP = "SUSP";

        /// <summary>
        /// 收盘集合竞价
        /// </summary>
        public const string BREAK = "BREAK";

        /// <summary>
        /// 盘后交易
        /// </summary>
        public const string POSTR = "POSTR";

        /// <summary>
        /// 闭市(结束)
        /// </summary>
        public const string ENDTR = "ENDTR";

    }
}
