using System.Windows.Controls;

namespace Privirio.SpotSale.Delivery.Ctrls
{
    /// <summary>
    /// 提取面板: 提取方式、账号、所选持仓、数量、日期、地址, 提交; 持仓列表 (双击选定) 与合计
    /// </summary>
    public partial class CtrlDeliery : UserControl
    {
        public CtrlDeliery()
        {
            InitializeComponent();
        }

        /// <summary>提取的业务 (表格名)</summary>
        public string BusinessType { get; set; }

        /// <summary>是否需要规格类型 (合计栏只在需要时占一列)</summary>
        public static bool ControlSpecType_Needed { get; set; } = true;
    }
}
