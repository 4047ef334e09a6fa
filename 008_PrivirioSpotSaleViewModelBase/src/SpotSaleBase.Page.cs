/*
 * Gives the spot-sale pages their page index, hosting form, last info table, change callbacks and
 * a notifying page message. SetTradeMessage pairs the message with its type so bound views get
 * both together.
 */
using System;
using System.Data;
using COM.Model;
using TORREBEX.WPF.Controls;

namespace Privirio.SpotSale.ViewModelBase
{
    /// <summary>
    /// 页面序号、所在窗体、信息表、账号/市场/代码变化的处理和页面提示 (006 的页面用)
    /// </summary>
    public partial class SpotSaleBase
    {
        /// <summary>页面序号</summary>
        protected int pageIndex;

        /// <summary>页面所在窗体</summary>
        protected InjectPropertyValue.FrmInfo frmInfo = InjectPropertyValue.Global.G_FrmInfo;

        /// <summary>最近一次查询的信息表</summary>
        protected DataTable m_tbInfo;

        /// <summary>选择的账号变化时</summary>
        protected Action<TradeAccountModel> onSelectAccountChange;

        /// <summary>市场变化时</summary>
        protected Action<string> onMarketIdChange;

        /// <summary>商品代码变化时</summary>
        protected Action<string> onCodeChange;

        public SpotSaleBase()
        {
        }

        public SpotSaleBase(int index)
        {
            // The parameterless constructor leaves pageIndex at 0.
            pageIndex = index;
        }

        private string tradeMessage;

        /// <summary>页面提示</summary>
        public string TradeMessage
        {
            get { return tradeMessage; }
            // Raises the change on every set, even when the text is the same.
            set { tradeMessage = value; OnPropertyChanged("TradeMessage"); }
        }

        public MsgType TradeMessageType { get; set; }

        protected void SetTradeMessage(string msg, MsgType type)
        {
            // The type is set first because only TradeMessage raises a change, so a listener
            // reacting to it already reads the matching type.
            TradeMessageType = type;
            TradeMessage = msg;
        }
    }
}
