namespace PRIVIRIO.Mkt.AnalyseStock.ViewModel
{
    /// <summary>
    /// 数据初始化完成（1：已载入，0：未载入）
    /// </summary>
    public delegate void InitialComplete(int flag);
}
