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
        Asset=4
    };
 
}
