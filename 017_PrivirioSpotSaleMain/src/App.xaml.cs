using System.Collections.Generic;
using System.Windows;
using COM.Model;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// MDI子窗体状态列表
        /// </summary>
        public static List<FrmSubMDIModel> FrmSubModelList = new List<FrmSubMDIModel>();

        /// <summary>
        /// 子窗体唯一ID
        /// </summary>
        public static int FrmSubMDIID = 0;
    }
}
