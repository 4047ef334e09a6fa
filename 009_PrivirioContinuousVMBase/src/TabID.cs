using System.Windows.Controls;
using COM.XmlOperate;
using Alnonex.Framework.H5Service;

namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 持仓、委托、成交页切换Tab
    /// </summary>
    public enum TabID
    {
        /// <summary>
        /// 持仓
        /// </summary>
        Hold = 0,
        /// <summary>
        /// 撤单
        /// </summary>
        Revoke = 1,
        /// <summary>
        ///委托
        /// </summary>
        Entrust = 2, 
        /// <summary>
        /// 成交
        /// </summary>
        Deal = 3, 
        /// <summary>
        /// 资产
        /// </summary>
        Asset=4,
        /// <summary>
        /// 固定收益
        /// </summary>
        固定收益,
        /// <summary>
        /// 七日回购
        /// </summary>
        七日回购,
        /// <summary>
        /// 资金拆借
        /// </summary>
        资金拆借,
        /// <summary>
        /// 查询
        /// </summary>
        query,
        /// <summary>
        /// 连续交易买入委托
        /// </summary>
        BTW_ContinuousEntrust,
        /// <summary>
        /// 连续交易卖出委托
        /// </summary>
        STW_ContinuousEntrust
    };
 
}
