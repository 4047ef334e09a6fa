using PRIVIRIO.Controls;
using System.Windows.Controls;
using COM.XmlOperate;
using COM.Model;
using System.Windows.Threading;
using Privirio.Continuous.VMBase.CHControl;
using Privirio.Continuous.VMBase.entrust;
using TORREBEX.WPF.Core;
using Privirio.Continuous.VMBase.deal;
using Alnonex.Framework.H5Service;
using Privirio.Continuous.VMBase.position;
using Privirio.Continuous.VMBase.holdtotal;
using TORREBEX.WPF.Controls;
using Privirio.Continuous.VMBase.AssetInfo;
using Privirio.Continuous.VMBase.Ext;
using Privirio.Continuous.VMBase.cancel;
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
