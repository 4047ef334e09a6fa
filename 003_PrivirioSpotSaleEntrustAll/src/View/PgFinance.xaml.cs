using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privirio.SpotSale.EntrustAll.Model;
using Privirio.SpotSale.EntrustAll.ViewModel;
using TORREBEX.WPF.Controls;

namespace Privirio.SpotSale.EntrustAll.View
{
    /// <summary>
    /// PgFinance.xaml 的交互逻辑
    /// </summary>
    public partial class PgFinance : Page
    {
        #region 成员
        FinanceViewModel vm;
        #endregion

        public PgFinance()
        {
            InitializeComponent();
        }

        //价格文本框灌入控制
        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
         
        }
        //刷新数据
        private void CreateDatagrid()
        {
       
        }
        #region
        /// <summary>
        /// Bound to the grid's LoadingRow, which also fires for recycled rows.
        /// </summary>
        private void LoadRow_SetIndex(object sender, DataGridRowEventArgs e)
        {
          
        }
        #endregion
    }
}
