// Stand-ins for the trading terminal's lock page and common settings dialog (COM.Model): the
// lock page asks the account's password and unlocks through the sign-in check (MembershipBiz);
// the continuous panel (012) shows it as a dialog; the settings dialog shows the bank style.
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

        // As the continuous panel's (012) dialog: shown modally with the lock message, it closes
        // (false) only once the password is accepted or the terminal unlocks (its X does not close
        // it); the identification hook runs after an accepted password.
        private Window dialog;

        public string FirstPage { get; set; }
        public string SecondPage { get; set; }

        /// <summary>IPO on-screen keyboard icon of the lock screen.</summary>
        public Image imgIPOKeyBoard { get; } = new Image();

        public Identification ucIdentification { get; } = new Identification();

        public class Identification
        {
            /// <summary>Runs after the password was accepted.</summary>
            public Action afterIdentification;
        }

        /// <summary>Shows the lock modally until it is unlocked (then false).</summary>
        public bool? ShowDialog()
        {
            Account = Account ?? GlobalData.Account;
            RefreshAccountPassword();
            dialog = new Window
            {
                Title = SecondPage ?? FirstPage,
                Content = this,
                Width = 320,
                Height = 200,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.MainWindow
            };
            dialog.Closing += (s, e) => e.Cancel = ((Window)s).DialogResult != false;
            Action unlocked = () =>
            {
                UnLock();
                ucIdentification.afterIdentification?.Invoke();
            };
            UnLockSucceed += unlocked;
            try
            {
                return dialog.ShowDialog();
            }
            finally
            {
                UnLockSucceed -= unlocked;
                dialog.Content = null;
                dialog = null;
            }
        }

        /// <summary>Closes the lock dialog (result false).</summary>
        public void UnLock()
        {
            if (dialog != null && dialog.IsVisible)
                dialog.DialogResult = false;
        }

        /// <summary>Shows or hides the lock button on the panel's header (the stand-in lock has no header button).</summary>
        public void ShowOnHeader(Visibility visibility)
        {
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
