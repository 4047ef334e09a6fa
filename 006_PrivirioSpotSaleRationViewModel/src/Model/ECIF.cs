/*
 * Describes one request to the ration service and sends it by ESBMethod to one of two T2Func
 * calls, which pass their reply table to the caller's callback. The remaining types hold a page
 * index and a line-break constant.
 */
using Galriro.SpotSale.T2;
using TORREBEX.Communication;

namespace Privirio.SpotSale.Ration.Model
{
    /// <summary>
    /// 配股服务 (RationInfoServices) 的一个请求
    /// </summary>
    public class ECIF
    {
        public string ESBService { get; set; }
        public string ESBMethod { get; set; }
        public string ESBBiz { get; set; }
        public string OtCode { get; set; }
        public string MarketId { get; set; }
        public string Account { get; set; }
        public string ShareholderAccount { get; set; }
        public string ReqReserve4 { get; set; }
        public string Operator { get; set; }
        public string SoftType { get; set; }
        public string ProductCode { get; set; }
    }

    /// <summary>
    /// 请求包: 按方法发往交易服务的功能号 (queryRation → 查询配股, updateRationInfo → 确认配股)
    /// </summary>
    public class Common<T> where T : ECIF
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public T Request { get; private set; }

        public Common(T request)
        {
            Request = request;
        }

        /// <summary>发送, 应答交给回调; 方法没有对应的功能号时返回 false</summary>
        public bool Send(OnReceivedDataTableDelegate callback)
        {
            T r = Request;
            // queryRation passes OtCode, Account and MarketId; updateRationInfo passes
            // ShareholderAccount, OtCode, MarketId, ReqReserve4 and Operator, so those fields must
            // be filled for the matching method.
            switch (r.ESBMethod)
            {
                case "queryRation":
                    return T2Func.QueryConfirmAddition(r.OtCode, r.Account, r.MarketId, callback);
                case "updateRationInfo":
                    return T2Func.SubmitRation(r.ShareholderAccount, r.OtCode, r.MarketId, r.ReqReserve4, r.Operator, callback);
            }
            // Any other method name, null included, sends nothing and returns false; otherwise the
            // result is whatever the T2Func call returned.
            return false;
        }
    }

    /// <summary>页面序号</summary>
    public static class INFO
    {
        /// <summary>配股认购</summary>
        public const int RATION_CONFIRM_INDEX = 6;
    }

    public static class Constant
    {
        /// <summary>换行</summary>
        public const string line = "\r\n";
    }
}
