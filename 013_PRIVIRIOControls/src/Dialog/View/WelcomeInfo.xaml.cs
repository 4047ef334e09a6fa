/*
 * Shows a welcome page for each user in an embedded browser and remembers which page that user
 * last saw. On load, initWelcomeFileName lists the welcome*.html pages under the ConfigFiles tree
 * into the static _welcomeFileNameList, drops the name saved for the logged-in account and picks
 * the last remaining name. Welcome_Loaded then writes that name back to welcomeFile.ini in the
 * account's folder and, when ShowTipFlag returns nonzero, adds close buttons described by the
 * welcomePopInfo configuration. Closing while chkIsNeverShow is ticked only hides the window and
 * resets the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PRIVIRIO.Controls.Dialog.ViewModel;
using TORREBEX.WPF.Controls;
using COM.Layout;
using Alnonex.Framework.H5Common;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// WelcomeInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WelcomeInfo : HsWindow
    {
        #region 字段
        /// <summary>
        /// _appPath and _welcomeFileNameList are static, so every WelcomeInfo window in the process
        /// shares them, and the name list keeps its contents between loads.
        /// </summary>
        private static readonly string _appPath;
        /// <summary>
        /// 首页信息文件名称
        /// </summary>
        private string _welcomeFileStr;
        /// <summary>
        /// 本地文件名称列表
        /// </summary>
        private static List<string> _welcomeFileNameList;

        //每次登陆的本地化路径
        private string _welcomeFileSavePath;
        #endregion
        #region 属性
        public string WelcomeFileStr
        {
            get { return _welcomeFileStr; }
            set { _welcomeFileStr = value; }
        }

        public WelcomeInfoViewModel ViewModel { get; set; }
        #endregion 属性
        #region 构造方法

        public WelcomeInfo()
        {
            this.InitializeComponent();
            DataContext = this;
        }

        static WelcomeInfo()
        {
            _appPath = System.AppDomain.CurrentDomain.BaseDirectory;
            _welcomeFileNameList = new List<string>();
        }
        #endregion 构造方法
        #region 事件方法
        /// <summary>
        /// 查看下次不再提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Welcome_Loaded(object sender, RoutedEventArgs e)
        {
            initWelcomeFileName();
            // Shows the newest unseen welcome page.
            ContextBrowser.NavURL = WelcomeFilePath;
            // Saves the same name initWelcomeFileName chose, since the list is not changed in
            // between; the next load reads it back and skips that page.
            HsCache.GetHsCache().SaveToDesktop(_welcomeFileSavePath, "welcomeFile.ini",
                new Dictionary<string, object>
                {
                    {"welcomeFileName",_welcomeFileNameList.Last()}
                });

            int ret = this.ShowTipFlag();
            if (ret != 0)
            {
                var configPlate = LayoutManager.Instance().GetSysConfigPlateElement("welcomePopInfo");
                var plates = configPlate.Plates;
                if (plates.Count <= 0)
                {
                    MessageBox.Show("没有要加载的配置信息!");
                }
                else
                {
                    // magin grows by 10 per button and is divided by 10 with integer division, so
                    // the left margins run 10, 55, 100 and so on, 45 units apart.
                    int magin = 0;
                    foreach (var btn in plates)
                    {
                        //只读取首页按钮
                        if (btn.Name == "BtnGroup")
                        {
                            foreach (var smallBtn in btn.Plates)
                            {
                                if (smallBtn.Name == "welcomeInfo")
                                {
                                    var buttonStyleGroup = new HsButton();
                                    buttonStyleGroup.Margin = new Thickness(magin / 10 * 45 + 10, 10, 10, 10);
                                    buttonStyleGroup.Tag = smallBtn.InnerText;
                                    buttonStyleGroup.Command = null;
                                    // Every generated button closes the window through
                                    // btnClose_Click; Command is cleared so only the click handler
                                    // acts, and Tag keeps the element's InnerText.
                                    buttonStyleGroup.Click += new RoutedEventHandler(btnClose_Click);
                                    buttonStyleGroup.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                    buttonStyleGroup.Content = smallBtn.Text;
                                    buttonStyleGroup.Style = FindResource("ButtonStyle1") as Style;
                                    magin = magin + 10;
                                    bottomPanel.Children.Add(buttonStyleGroup);
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 读取已经存在的文件名称，并确定本次要显示的首页文件
        /// </summary>
        private void initWelcomeFileName()
        {
            #region 读取文件名称，并刷新
            string _wpfBasePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ConfigFiles", "clientPages", "WelcomeInfo", "construct", "welcome");
            var strarr = Directory.GetFiles(_wpfBasePath, "welcome*.html");
            List<string> _welcomeFiles = new List<string>();
            foreach (var stritem in strarr)
            {
                var strfilename = Path.GetFileNameWithoutExtension(stritem);
                _welcomeFiles.Add(strfilename);

            }
            // The sort is by string, but the loop below looks names up by number, so the list is
            // built in the order welcome1, welcome2 … welcomeN, where N is the number of files
            // found, whether or not each numbered file is present.
            _welcomeFiles.Sort();
            for (int i = 0; i < _welcomeFiles.Count; i++)
            {
                var stritem = _welcomeFiles.Find(p => p == "welcome" + (i + 1));
                if (stritem != null)
                {
                    // A name that was found is added only once, so loading the window again in the
                    // same process does not repeat it in the static list.
                    if (_welcomeFileNameList.Find(p => p == stritem) == null)
                    {
                        _welcomeFileNameList.Add(stritem);
                    }
                }
                else
                {
                    _welcomeFileNameList.Add("welcome" + (i + 1));
                }
            }
            #endregion

            // Built by plain concatenation, so it relies on _appPath ending with a separator; each
            // branch and account pair gets its own folder.
            _welcomeFileSavePath = _appPath + "HK\\" + LoginManager.Instance().LoginedUser.BranchNo + "\\" + LoginManager.Instance().LoginedUser.Account + "\\";
            var obj = HsCache.GetHsCache().ReadFromDesktop(_welcomeFileSavePath, "welcomeFile.ini");
            if (obj != null && obj.ContainsKey("welcomeFileName") && _welcomeFileNameList.Count > 1)
            {
                var name = obj["welcomeFileName"].ToString();
                // Drops the page this user already saw, so Last() gives the newest unseen one; the
                // only remaining name is kept, so the list never becomes empty.
                _welcomeFileNameList.Remove(name);
            }
            // Example: with welcome1 to welcome3 and welcome3 saved, the list becomes welcome1,
            // welcome2 and welcome2 is shown; with no saved entry welcome3 is shown.
            WelcomeFileStr = _welcomeFileNameList.Last();
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.WelcomeInfoForm.Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // When ticked, the close is cancelled: the window stays alive but hidden, and the page
            // script Main.resetPage() is run; otherwise the close goes ahead.
            if (this.chkIsNeverShow.IsChecked.Value)
            {
                this.Hide();
                e.Cancel = true;
                this.ContextBrowser.EvaluateScript("Main.resetPage();", false);
            }
            else
            {
                e.Cancel = false;
            }
            base.OnClosing(e);
        }
        #endregion
    }
}
