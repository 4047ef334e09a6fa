using PRIVIRIO.Controls;
using System.Windows.Controls;
using COM.XmlOperate;
using COM.Model;
using System.Windows.Threading;
using TORREBEX.WPF.Core;
using Alnonex.Framework.H5Service;
using TORREBEX.WPF.Controls;
namespace Privirio.Continuous.VMBase
{
    /// <summary>
    /// 持仓总量、持仓明细切换Tab
    /// </summary>
    public enum TabHoldID
    {
        /// <summary>
        /// 持仓总量
        /// </summary>
        HoldTotal = 0,
        /// <summary>
        /// 持仓明细
        /// </summary>
        HoldDetail = 1
    };
}
