// Stand-ins for the trading terminal's lock page and common settings dialog (COM.Model): the
// lock page asks the account's password and unlocks through the sign-in check (MembershipBiz);
// the settings dialog shows the bank style.
using System;
using System.Windows;
using System.Windows.Controls;
using COM.Interface;
using COM.T2;

namespace COM.Model
{
    public partial class CtrlTradeLock : UserControl, ILockUc
    {
        private readonly TextBlock info = new TextBlock { Margin = new Thickness(4) };
        private readonly PasswordBox pwd = new PasswordBox { Width = 160, Margin = new Thickness(4) };

        public string Account { get; set; }

        /// <summary>Raised when the password is accepted.</summary>
        public event Action UnLockSucceed;

        public CtrlTradeLock()
        {
            var ok = new Button { Content = "解锁", Width = 70, Margin = new Thickness(4), IsDefault = true };
            ok.Click += (s, e) => TryUnlock();
            var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(info);
            panel.Children.Add(pwd);
            panel.Children.Add(ok);
            Content = panel;
        }

        private void TryUnlock()
        {
            string msg;
            if (MembershipBiz.CheckLogin(Account, pwd.Password, "", "", out msg))
            {
                pwd.Clear();
                UnLockSucceed?.Invoke();
            }
            else
                info.Text = msg;
        }

        public void RefreshBackGround()
        {
            info.Text = "交易已锁定, 账户 " + Account;
        }

        /// <summary>Clears the typed password and shows the account again.</summary>
        public void RefreshAccountPassword()
        {
            pwd.Clear();
            RefreshBackGround();
        }
    }

    public partial class CtrlCommonSetting : Window
    {
        public CtrlCommonSetting()
        {
            Title = "设置";
            Width = 300;
            Height = 160;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        public void SetBankItemsSource(TradePageConfig config, BankControlStyle style)
        {
            Content = new TextBlock { Margin = new Thickness(8), Text = "页面 " + config.PageType + "  银行 " + style.BakType + "  排序 " + style.SortType + "  样式 " + style.Style };
        }
    }
}
