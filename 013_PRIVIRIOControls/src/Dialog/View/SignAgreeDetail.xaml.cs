using System;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Framework.H5Common;
using TORREBEX.Tools;
using TORREBEX.WPF.WebBrowser;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// SignAgreeDetail.xaml 的交互逻辑
    /// </summary>
    public partial class SignAgreeDetail : TORREBEX.WPF.Controls.HsWindow
    {
        private bool isLoad = false;
        private string strHtml = "";
        public SignAgreeDetail(string htmContent)
        {
            InitializeComponent();
            strHtml = htmContent;
        }
        /// <summary>
        /// The page is chosen only once the browser exists; the HTML comes from the constructor.
        /// </summary>
        private void wbContent_AfterBrowserCreated(object sender, EventArgs e)
        {
            // The HTML travels as a query value; it is escaped, so characters such as & or
            // # in it stay part of the value.
            wbContent.NavURL = string.Format("h5app://eirttrade:60008/h5uiresource/agree/signAgree.html?htmlString={0}", StatementDetail.EscapeQueryValue(strHtml));
        }
        private void wbContent_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
            
        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
