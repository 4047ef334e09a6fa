namespace PRIVIRIO.Controls
{
    /// <summary>
    /// Kinds of order, fill and connection state messages.
    /// </summary>
    public enum ResponseMsgType
    {
        EntrustState,       //委托变更消息
        EntrustFinish,      //委托成交状态
        DealState,          //成交通知消息

        HQLinkStateOk,      //行情链接成功消息
        TradeLinkStateOk,   //交易链接成功消息
        HQLinkStateFail,    //行情链接失败
        TradeLinkStateFail, //交易链接失败
    }    
}
