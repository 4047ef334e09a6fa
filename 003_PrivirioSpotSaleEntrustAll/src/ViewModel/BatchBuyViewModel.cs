#region << 文件说明 >>
/*
 * ========================================================================
 * 文 件 名：BatchBuyViewModel.cs
 * 文件标识：定义批量买入的字段、构造函数、属性和方法等.
 * ========================================================================
*/
#endregion


using TORREBEX.Communication;
using COM.Interface;
using COM.XmlOperate;
using COM.Model;
using Privirio.SpotSale.Pickup.ViewModel;
using COM.TradeCore;
using System.Windows;
using COM;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 描述:批量买入的ViewModel
    /// </summary>
    class BatchBuyViewModel : BatchBaseViewModel
    {
        /// <summary>
        /// 取委托结果
        /// </summary>
        public override string GetMsg()
        {
            // GetMsg returns null, so a caller asking for the batch buy result gets no message
            // text.
            return null;
        }

        /// <summary>
        /// 批量买入
        /// </summary>
        /// <returns>false: 发委托失败 true: 发委托成功</returns>
        public override bool SendEntrust(out string result)
        {
            // result is set to an empty string and the method returns true, so every call reports
            // the batch buy as sent, with no message.
            result = "";
			
            return true;
        }
    }
}
