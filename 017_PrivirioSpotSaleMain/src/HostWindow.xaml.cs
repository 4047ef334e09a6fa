using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 宿主窗口: 终端的部分 — 登录, 启动行情, 放入交易插件面板并转发宿主调用
    /// </summary>
    public partial class HostWindow : Window
    {
        public HostWindow()
        {
            InitializeComponent();
        }

        private async void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            string user = txtUser.Text, pwd = txtPwd.Password;
            btnLogin.IsEnabled = false;
            txtStatus.Text = "正在登录…";
            string err = await Task.Run(() =>
            {
                string msg;
                return HostSession.Login(user, pwd, out msg) && HostSession.StartQuote(out msg) ? null : msg;
            });
            bool ok = err == null;
            txtStatus.Text = ok ? "已登录: " + user + "  现货账户 " + HostSession.SpotAccount + "  连续交易账户 " + HostSession.ContinuousAccount : err;
            btnLogin.IsEnabled = !ok;
            if (ok)
            {
                loginPanel.Visibility = Visibility.Collapsed;
                AddPanels();
            }
        }

        /// <summary>放入构建中已有的交易插件面板</summary>
        private void AddPanels()
        {
        }
    }
}
