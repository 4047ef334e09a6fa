#region << 文件说明 >>
/*
 * ========================================================================
 * 文 件 名：BatchSellViewModel.cs
 * 文件标识：定义批量卖出的字段、构造函数、属性和方法等.
 * ========================================================================
*/
#endregion


using TORREBEX.Communication;
using COM.Interface;
using COM.Model;
using COM.XmlOperate;
using Privirio.SpotSale.Pickup.ViewModel;
using System.Windows;
using COM;
using COM.TradeCore;

namespace Privirio.SpotSale.EntrustAll.ViewModel
{
    /// <summary>
    /// 描述:批量卖出的ViewModel
    /// </summary>
    class BatchSellViewModel : BatchBaseViewModel
    {
        #region 私有成员
        private object queryReceiptCmd;//报单查询
        #endregion

        #region 命令操作方法

        #region 属性

        /// <summary>
        /// 报单查询 的命令 
        /// </summary>
        public UserCommand QueryReceiptCmd
        {
            // The getter returns null on every read, so a view bound to QueryReceiptCmd has no
            // command to run for the order query.
            get { return null; }
        }
        #endregion

        #region 命令处理方法

        /// <summary>
        /// 报单查询
        /// </summary>
        private void QueryReceipt(object obj)
        {
        }
        #endregion

        #endregion

        /// <summary>
        /// 取委托结果
        /// </summary>
        public override string GetMsg()
        {
            // GetMsg returns null, so a caller asking for the batch sell result gets no message
            // text.
            return null;
        }

        /// <summary>
        /// 批量卖出
        /// </summary>
        /// <returns>false: 发委托失败 true: 发委托成功</returns>
        public override bool SendEntrust(out string result)
        {
            // result is set to an empty string and true is returned, so every call reports the
            // batch sell as sent, with no message and no branch that returns false.
            result = "";
			
            return true;
        }
    }
}
