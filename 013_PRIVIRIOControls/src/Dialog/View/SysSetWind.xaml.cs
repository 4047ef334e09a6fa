/*
 * Code-behind for a trade settings dialog that checks shortcut-key choices before closing. The
 * confirm handler needs all eight shortcut combo boxes to have text, and rejects any choice that
 * is in the window's reserved-key list. If the price box is checked, it also tells the optional
 * trade view model to hide its calculation view. The cancel handler only shows a confirmation
 * prompt. Closing the window empties the reserved-key list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using PRIVIRIO.Controls.Dialog.ViewModel;
using System.Collections.Generic;
using System.Windows.Input;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// SysSetWind.xaml 的交互逻辑
    /// </summary>
    public partial class SysSetWind : HsWindow
    {
        #region 初始化

        #region 构造函数

        /// <summary>
        /// With this constructor vmBase stays null, so the confirm handler never calls
        /// SwitchCalcView.
        /// </summary>
        public SysSetWind()
            : base()
        {
            InitializeComponent();
        }

        public SysSetWind(TradeSysSetBase viewModel)
        {
            // vmBase is stored before InitializeComponent, so it is already set before any event
            // handler wired up in the markup can run.
            vmBase = viewModel;
            InitializeComponent();
        }

        #endregion

        #endregion

        #region 属性

        /// <summary>
        /// 交易设置界面模型
        /// </summary>
        private TradeSysSetBase vmBase;

        /// <summary>
        /// 界面模型属性
        /// </summary>
        public SysSetViewModel ViewModel
        {
            get;
            set;
        }
        #endregion

        #region UI处理
        /// <summary>
        /// Keys that may not be assigned as trade shortcuts. Each instance of this window holds
        /// its own list.
        /// </summary>
        private List<Key> quickKey = new List<Key>()
        {
                Key.F1,
                Key.F2,
                Key.F3,
                Key.F4,
                Key.F5,
                Key.F6,
                Key.F7,
                Key.F8,
                Key.F9,
                Key.F10,
                Key.F11,
                Key.F12,
                Key.V,
                Key.B,
                Key.C,
                Key.X,
                Key.O,
                Key.H
        };
        #endregion

        #region UI事件


        /// <summary>
        /// 点击取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Shows a three-way Yes/No/Cancel question, with Yes as the default button.
            HsMessageBox.Show("显示回退到上次保存数值？\n是：保存数值、回滚数据\n否：取消设置、回滚数据\n取消：计算窗口显示", "确认", MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
        }

        #region 快捷键设定 界面功能
        /// <summary>
        /// 订单合同按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_OrdRansact_Click(object sender, RoutedEventArgs e)
        {
            // All eight combo boxes must have selected text before anything is parsed; if any is
            // null or empty, the dialog stays open.
            if (string.IsNullOrEmpty(cmbBuy.SelectedText) || string.IsNullOrEmpty(cmbSell.SelectedText) || string.IsNullOrEmpty(cmbPickBuy.SelectedText)
                || string.IsNullOrEmpty(cmbPickSell.SelectedText) || string.IsNullOrEmpty(cmbCancel.SelectedText) || string.IsNullOrEmpty(cmbHold.SelectedText)
                || string.IsNullOrEmpty(cmbOrder.SelectedText) || string.IsNullOrEmpty(cmbDeal.SelectedText))
            {
                HsMessageBox.Show("快捷键选择不能为空", "提示", MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.Yes);
                return;
            }
            // The query returns each reserved key that equals any of the eight selections. Count()
            // runs the query, and each text is parsed again for every reserved key. Text that is
            // not a Key name makes Enum.Parse throw. For example, cmbBuy "F2" matches Key.F2, so
            // Count is 1.
            var v = from q in quickKey
                    where q == (Key)Enum.Parse(typeof(Key), cmbBuy.SelectedText) ||
                    q == (Key)Enum.Parse(typeof(Key), cmbSell.SelectedText) ||
                    q == (Key)Enum.Parse(typeof(Key), cmbPickBuy.SelectedText) ||
                    q == (Key)Enum.Parse(typeof(Key), cmbPickSell.SelectedText) ||
                        q == (Key)Enum.Parse(typeof(Key), cmbCancel.SelectedText) ||
                            q == (Key)Enum.Parse(typeof(Key), cmbHold.SelectedText) ||
                            q == (Key)Enum.Parse(typeof(Key), cmbOrder.SelectedText) ||
                            q == (Key)Enum.Parse(typeof(Key), cmbDeal.SelectedText)
                    select q;
            // Any match blocks closing, even a single selected key that is in the reserved list.
            if (v.Count() != 0)
            {
                HsMessageBox.Show("快捷键不能重复", "提示", MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.Yes);
                return;
            }
            // IsChecked is a nullable bool, so comparing with true treats the unchecked and
            // indeterminate states the same.
            if (chkPrice.IsChecked == true && vmBase != null)
            {
                vmBase.SwitchCalcView(Visibility.Hidden);
            }
            // This line is reached only when every check has passed; it closes the element named
            // SystemSettingWind.
            SystemSettingWind.Close();
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemSettingWind_Closed(object sender, EventArgs e)
        {
            // Empties this instance's list when it closes; other windows keep their own lists.
            quickKey.Clear();
        }
        #endregion

        #endregion
    }
}
