/*
 * Code-behind for a dialog that lists sign-agreement records and lets the user agree or cancel. A
 * SignAgreeQueryViewModel built from agent_flag becomes the DataContext and owns the data.
 * Loading, the query button and the refresh button each call vm.Query with an empty string.
 * Select-all and clear-all act on the grid rows directly rather than through the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Documents.Serialization;

using TORREBEX.WPF.Controls;
using System.Xml.Serialization;

using TORREBEX.Communication;
using System.Net.Sockets;

using System.Data;
using COM;
using TORREBEX.Tools;

using COM.Model;

using PRIVIRIO.Controls.Dialog.ViewModel;
using PRIVIRIO.Controls.Dialog.Model;
using PRIVIRIO.Controls.Dialog.DAL;
using COM.QuotationDataBase;
using COM.TradeCore;


namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// SignAgreeQuery.xaml 的交互逻辑
    /// </summary>
    public partial class SignAgreeQuery : TORREBEX.WPF.Controls.HsWindow
    {
        SignAgreeQueryViewModel vm;
        public SignAgreeQuery(string agent_flag)
        {
            InitializeComponent();
            vm = new SignAgreeQueryViewModel(agent_flag);
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(SignAgreeQueryInfo_Loaded);
        }
        void SignAgreeQueryInfo_Loaded(object sender, RoutedEventArgs e)
        {
            vm.Query(string.Empty);
        }

        //查询点击
        void Query_Click(object sender, RoutedEventArgs e)
        {
            vm.Query(string.Empty);
        }

        //创建单选列 采购方 不会有单选列
        void CreateDatagrid()
        {
        }

        //双击事件，采购方此功能不生效
        void dgvMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        //设置所有行的Check选中状态，由于不知道原因无法直接使用IsSelect属性设置选中状态
        void resetCheck(bool isCheck)
        {
            // Does nothing when the grid has no source or no rows; the cast below needs the source
            // to be a List<object> of SignAgreeInfo.
            if (dgvSignQuery.ItemsSource != null && dgvSignQuery.ItemsSource.Cast<object>().Count() > 0)
            {
                (dgvSignQuery.ItemsSource as List<object>).ForEach(i => (i as SignAgreeInfo).IsSelected = isCheck);
                // After the row flags change, the grid's Tag binding is pushed back to its source,
                // and the grid is redrawn with the view model's shared comparer.
                dgvSignQuery.GetBindingExpression(Control.TagProperty).UpdateSource();
                dgvSignQuery.RefreshDataSource(SignAgreeQueryViewModel.comparer);
            }
        }
        //全选
        void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            resetCheck(true);
        }
        //全不选
        void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            resetCheck(false);
        }
        //刷新 
        void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            vm.Query(string.Empty);
        }
        //取消
        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        //同意
        private void Btn_Agree_Click(object sender, RoutedEventArgs e)
        {
            // The caller gets SignAgree's bool as the dialog result; setting DialogResult closes a
            // modal window.
            this.DialogResult = vm.SignAgree();
        }

    }
}
