// Stand-in for the lock page's dialog use (COM.Model.CtrlTradeLock) by the continuous panel (012):
// shown modally with the lock message, it closes (false) only once the password is accepted or
// the terminal unlocks (its X does not close it); the identification hook runs after an accepted
// password.
using System;
using System.Windows;
using System.Windows.Controls;

namespace COM.Model
{
    public partial class CtrlTradeLock
    {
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
}
