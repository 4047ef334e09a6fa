/*
 * Shows a read-only window of connection and version details. Callers set T2Status, H5Status and
 * VersionStatus before the window loads, and the Loaded handler copies them into text boxes along
 * with the application's base directory. The browse button opens that directory in the shell, and
 * OK closes the window. ContinuePotstion keeps one static left/top pair that code in the same
 * assembly can read and write.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using H5SDK.Connection;
using TORREBEX.WPF.Controls;
using COM;
using COM.T2;


namespace PRIVIRIO.Controls.Dialog.View
{  
    /// <summary>
    /// 现在状态详细界面
    /// </summary>
    public partial class ConStatusDetail : HsWindow
    {
        public PRIVIRIO.Controls.Dialog.ViewModel.ConStatusDetailViewModel ViewModel = null;
        
        public ConStatusDetail()
        {
            InitializeComponent();
        }

        #region 属性
        private string _t2Status;
        /// <summary>
        /// Plain property with no change notification: ConStatusDetail_Loaded reads it into
        /// txtT2Status once, so a value assigned after that handler has run is not displayed.
        /// H5Status and VersionStatus work the same way.
        /// </summary>
        public string T2Status
        {
            get
            {
                return _t2Status;
            }
            set
            {
                _t2Status = value;
            }
        }

        private string _h5Status;
        public string H5Status
        {
            get
            {
                return _h5Status;
            }
            set
            {
                _h5Status = value;
            }
        }

        private string _versionStatus;
        public string VersionStatus
        {
            get
            {
                return _versionStatus;
            }
            set
            {
                _versionStatus = value;
            }
        }
        #endregion

        #region 事件
                           

        /// <summary>
        /// Fills every text box in one pass at load time, so the displayed values are a snapshot of
        /// the properties at that moment.
        /// </summary>
        private void ConStatusDetail_Loaded(object sender, RoutedEventArgs e)
        {
            txtT2Status.Text = T2Status;
            txtH5Status.Text = H5Status;
            txtVersion.Text = VersionStatus;
            txtExeFullPath.Text = AppDomain.CurrentDomain.BaseDirectory;
        }

        private void btnBrowsePath_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start given a directory path hands it to the shell, which opens the folder
            // holding the running executable.
            System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory);
        }
        public event Action EveRestartApp;
        private void btnOption_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private System.Action jg;
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
      
        #endregion
    }

    /// <summary>
    /// 窗口子弹出继续位置记录
    /// </summary>
    public class ContinuePotstion
    {
        /// <summary>
        /// Static, so all callers share a single position, which stays at 0.0 until something
        /// assigns it.
        /// </summary>
        static private double winLeft = 0.0;
        static internal double WinLeft
        {
            get { return ContinuePotstion.winLeft; }
            set { ContinuePotstion.winLeft = value; }
        }
        static private double winTop = 0.0;
        static internal double WinTop
        {
            get { return ContinuePotstion.winTop; }
            set { ContinuePotstion.winTop = value; }
        }
    }
}
