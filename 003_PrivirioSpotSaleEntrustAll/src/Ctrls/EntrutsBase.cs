/*
 * Builds the financing entrust input row entirely in code inside the constructor, as label and
 * control pairs in a WrapPanel. Every binding and command binding is a path resolved against the
 * DataContext, so the control works only under a view model that has properties with these names.
 * The quick buttons share one command per group and differ only by CommandParameter. TiQian and
 * EreAlert start collapsed and are exposed so the view model can fill and show them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TORREBEX.WPF.Controls;

namespace Privirio.SpotSale.EntrustAll.Ctrls
{
    /// <summary>
    /// 融资委托录入区: 资金账户、品种、价格 (买一/卖一/最新)、数量 (全部/一半)、可用资金,
    /// 买入/融资/撮合按钮, 提前交割提示; 绑定到页面的 FinanceViewModel
    /// </summary>
    public class EntrutsBase : UserControl
    {
        public EntrutsBase()
        {
            var panel = new WrapPanel();
            // Items are shown by their capital_account value.
            var account = new ComboBox { MinWidth = 120, DisplayMemberPath = "capital_account" };
            account.SetBinding(ItemsControl.ItemsSourceProperty, "TradeAccount");
            // SelectedItem binds two-way by default, so choosing an account writes back to
            // SelectAccount.
            account.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, "SelectAccount");
            Add(panel, "资金账户", account);
            Add(panel, "品种", Bound(new TextBox { MinWidth = 80 }, TextBox.TextProperty, "ProdCode"));
            Add(panel, "名称", Bound(new TextBlock(), TextBlock.TextProperty, "ProdName"));
            Add(panel, "价格", Bound(new HsNumericUpDown { MinWidth = 80 }, TextBox.TextProperty, "Price"));
            // The three price buttons share QuickPriceCmd and pass "BUY1", "SELL1" or "NEW" as the
            // parameter.
            panel.Children.Add(Button("买一", "QuickPriceCmd", "BUY1"));
            panel.Children.Add(Button("卖一", "QuickPriceCmd", "SELL1"));
            panel.Children.Add(Button("最新", "QuickPriceCmd", "NEW"));
            Add(panel, "数量", Bound(new TextBox { MinWidth = 80 }, TextBox.TextProperty, "Amount"));
            // The amount buttons likewise share QuickAmountCmd, with "ALL" or "HALF".
            panel.Children.Add(Button("全部", "QuickAmountCmd", "ALL"));
            panel.Children.Add(Button("一半", "QuickAmountCmd", "HALF"));
            Add(panel, "可用资金", Bound(new TextBlock(), TextBlock.TextProperty, "CanUseBalance"));
            // The submit buttons pass a null parameter; each is told apart only by the command it
            // binds.
            panel.Children.Add(Button("买入", "SubmitCmd", null));
            panel.Children.Add(Button("融资", "SubmitFinanceCmd", null));
            panel.Children.Add(Button("撮合", "SubmitMatchCmd", null));
            // Nothing here makes these visible.
            TiQian = new TextBlock { Margin = new Thickness(4), Visibility = Visibility.Collapsed };
            EreAlert = new TextBlock { Margin = new Thickness(4), Visibility = Visibility.Collapsed };
            panel.Children.Add(TiQian);
            panel.Children.Add(EreAlert);
            Content = panel;
        }

        /// <summary>提前交割比例</summary>
        public TextBlock TiQian { get; private set; }

        /// <summary>提前交割额度提示</summary>
        public TextBlock EreAlert { get; private set; }

        private static void Add(Panel panel, string label, FrameworkElement element)
        {
            panel.Children.Add(new TextBlock { Text = label, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center });
            element.Margin = new Thickness(4);
            panel.Children.Add(element);
        }

        private static T Bound<T>(T element, DependencyProperty property, string path) where T : FrameworkElement
        {
            // Default mode lets each target choose: TextBox.Text binds two-way and TextBlock.Text
            // one-way. A read-only target is forced to OneWay.
            element.SetBinding(property, new Binding(path) { Mode = property.ReadOnly ? BindingMode.OneWay : BindingMode.Default });
            return element;
        }

        private static Button Button(string text, string command, string parameter)
        {
            var button = new Button { Content = text, Margin = new Thickness(4), CommandParameter = parameter };
            // If the DataContext lacks the command property, the binding fails silently and the
            // button does nothing.
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, command);
            return button;
        }
    }
}
