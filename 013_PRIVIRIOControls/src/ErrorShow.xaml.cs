/*
 * Code-behind for an error window that only loads its markup and adds no behavior.
 */
using System.Windows;
using TORREBEX.WPF.Controls;


namespace PRIVIRIO.Controls
{
    /// <summary>
    /// ErrorShow.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorShow : HsWindow
    {
        public ErrorShow()
        {
            InitializeComponent();
        }
    }
}
