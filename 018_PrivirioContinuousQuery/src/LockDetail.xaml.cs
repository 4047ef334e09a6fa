using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Documents;
using COM.XmlOperate;
using COM.Model;
using Privirio.Controls;

namespace Privirio.Continuous.Query
{
    public partial class LockDetail : HsWindow
    {

        //锁仓单视图模型
        private LockDetailViewModel vm = new LockDetailViewModel();
        //锁仓的买总金额
        private decimal purchaseAmount = 0;
        //锁仓的卖总金额
        private decimal saleAmount = 0;
        private string tradeAccount;
        private string userAccount;
        //长解仓详情list
        private List<COM.Model.LockedDetailModel> longUnLockPositionDetail;
        //短解仓详情list
        private List<COM.Model.LockedDetailModel> shortUnLockPositionDetail;
        /// <summary>
        /// Keyed by the row's order value, which each check box and numeric box carries in its Tag.
        /// This dictionary holds the buy side.
        /// </summary>
        private Dictionary<int, decimal> listLockDetailP = new Dictionary<int, decimal>();
        /// <summary>
        /// The sell-side counterpart of the buy dictionary, also keyed by the row's order value.
        /// </summary>
        private Dictionary<int, decimal> listLockDetailS = new Dictionary<int, decimal>();
        //点击全部按钮改变标识
        private bool isAllP = true;
        //点击全部按钮改变标识
        private bool isAllS = true;

        /// <summary>
        /// Neither marketId nor lockedNo is stored by the constructor.
        /// </summary>
        public LockDetail(string marketId, string lockedNo)
        {
            // The DataContext is set before InitializeComponent so the grid ItemsSource bindings
            // resolve against the view model as soon as the XAML loads.
            base.DataContext = this.vm;
            this.InitializeComponent();
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void HsPurchaseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void HsPurchaseCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void HsPurchaseNumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
        }

        private void HsSaleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void HsSaleCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void HsSaleNumericUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
        }

        /// <summary>
        /// Depth-first search of the visual tree: returns the first descendant of type T, checking
        /// each child before descending into it. Returns null when nothing matches, including for a
        /// parent with no children. Used to reach controls generated inside the grid cell
        /// templates.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T obj = default(T);
            int num = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < num; i++)
            {
                Visual visual = VisualTreeHelper.GetChild(parent, i) as Visual;
                obj = (visual as T);
                // A child that is not a T is searched recursively. The loop stops at the first
                // hit, so an earlier subtree wins over later siblings.
                if (obj == default(T))
                    obj = LockDetail.GetVisualChild<T>(visual);
                if (obj != null)
                    break;
            }
            return obj;
        }

        private void window_Closed(object sender, EventArgs e)
        {
        }

        private void dgPurchaseLocked_HsDataGridScrollChanged(object sender, RoutedEventArgs e)
        {
        }

        private void dgSaleLocked_HsDataGridScrollChanged(object sender, RoutedEventArgs e)
        {
        }

        private void btnAllP_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnAllS_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
