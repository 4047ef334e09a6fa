using System;
using System.Windows.Media;
using TORREBEX.WPF.Core;

namespace Privirio.SpotSale.EntrustAll.Model
{
    /// <summary>
    /// Row record for a pending order shown in the cancel list. Only RowForeground and IsCheck go
    /// through the base SetValue with a backing field; every other value here is a plain
    /// auto-property, so changing one after binding passes through nothing in the base class.
    /// </summary>
    internal class KillOrderModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 行前景色
        /// </summary>
        private Brush rowForeground;
        /// <summary>
        /// Colour for the whole row; assign it through this setter rather than the field so the
        /// change goes through SetValue.
        /// </summary>
        public Brush RowForeground
        {
            get { return rowForeground; }
            set { SetValue(ref rowForeground, value); }
        }

        /// <summary>
        /// 是否选择
        /// </summary>
        private bool isCheck = true;
        public bool IsCheck
        {
            get { return isCheck; }
            set { SetValue(ref isCheck, value); }
        }

        public int Index { get; set; }

        /// <summary>
        /// 资金账户
        /// </summary>
        public string TradeAccount { get; set; }
        /// <summary>
        /// 合同编号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName { get; set; }
        /// <summary>
        /// 业务类型MRTransCodeValue[UseCode]
        /// </summary>
        public string EntrustWay { get; set; }
        /// <summary>
        /// 委托状态
        /// </summary>
        public string OrderStatus { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public decimal OrderAmount { get; set; }
        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal OrderPrice { get; set; }
        /// <summary>
        /// 已成交数量
        /// </summary>
        public decimal DealAmount { get; set; }
        /// <summary>
        /// 信息提示
        /// </summary>
        public string ExtraStr1 { get; set; }
        public string ExtraStr2 { get; set; }
        public string ExtraStr3 { get; set; }
        public string ExtraStr4 { get; set; }
        public string ExtraStr5 { get; set; }
    }
}
