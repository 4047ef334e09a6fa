namespace Privirio.Trade.Query.Model
{
    /// <summary>
    /// 调入商城: 商城简称、客户代码、信用客户代码、业务日期
    /// </summary>
    public class Transfer2MallModel
    {
        public string ALT_S_NAME { get; set; }
        public string INVE_CD { get; set; }
        public string INVE_CD1 { get; set; }
        public string BIZ_DT { get; set; }
    }
}
