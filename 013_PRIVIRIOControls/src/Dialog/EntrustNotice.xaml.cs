/*
 * Code-behind for a dialog window derived from HsWindow; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows;

using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// 查看委托通知 成交通知 回报失败
    /// </summary>
    public partial class EntrustNotice : HsWindow
    {
        public EntrustNotice()
        {
            InitializeComponent();
        }
    }
}
