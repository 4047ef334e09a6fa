/*
 * Shows a statement in the embedded browser wbContent. When the browser is created, it builds an
 * h5app URL that carries the user id, the statement HTML and a print template read from disk, with
 * an image path and today's date filled into the template. EscapeQueryValue percent-encodes each
 * value and is also used by SignAgreeDetail. The print button shows a notice and then calls
 * PrintToPDF with the user id. AddImg stamps an image over the first page of a PDF, writing the
 * result to a new file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Framework.H5Common;
using TORREBEX.Tools;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// StatementDetail.xaml 的交互逻辑
    /// </summary>
    public partial class StatementDetail : TORREBEX.WPF.Controls.HsWindow
    {
        private bool isLoad = false;
        private string strHtml = "";
        private string UserId = "";
        private string ImagePath = "";
        public StatementDetail(string userid,string htmContent)
        {
            InitializeComponent();
            UserId = userid;
            strHtml = htmContent;
           
        }
        private void wbContent_AfterBrowserCreated(object sender, EventArgs e)
        {
            ImagePath = AppDomain.CurrentDomain.BaseDirectory+ "..\\..\\PRIVIRIO\\样例期货签字盖章1.png";
            string PrintBox = FileHelper.LoadTxtFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\PRIVIRIO\HiggsTrade\statement\htmlPrint.html"));
            // Replaces the template's two placeholder tokens. The date is zero-padded year, month
            // and day, each followed by its Chinese unit character.
            PrintBox = PrintBox.Replace("{************}", ImagePath).Replace("{    ********   }", DateTime.Now.ToString("yyyy年MM月dd日"));
            // UserId, HTML and template are each percent-encoded into the query string.
            wbContent.NavURL = string.Format("h5app://eirttrade:60008/h5uiresource/statement/statement.html?UserId={0}&htmlString={1}&printBox={2}", EscapeQueryValue(UserId), EscapeQueryValue(strHtml), EscapeQueryValue(PrintBox));
        }
        internal static string EscapeQueryValue(string value)
        {
            // UrlEncode turns spaces into '+' and a literal '+' into %2B, so only spaces become
            // %20. For example, "a b&c" becomes "a%20b%26c", and null becomes an empty string.
            return System.Net.WebUtility.UrlEncode(value ?? "").Replace("+", "%20");
        }
        private void wbContent_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
            
        private void HsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        private void AddImg(string oldP, string imP, int x, int y)
        {
            string org = oldP;
            // The output goes in the same folder under a name built from a timestamp to the
            // second, so two calls within one second overwrite each other.
            string newf = oldP.Replace(Path.GetFileName(oldP), System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf");

            PdfReader pr = new PdfReader(org);
            PdfStamper ps = new PdfStamper(pr, new FileStream(newf, FileMode.Create));
            // Page numbers start at 1, and over-content is drawn above the page's existing
            // content.
            PdfContentByte under = ps.GetOverContent(1);
            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(imP);
            img.SetAbsolutePosition(0, 0);
            img.ScaleAbsoluteHeight(297.1f);
            img.ScaleAbsoluteWidth(210.3f);
            under.AddImage(img);
            // Closing the stamper writes the output file, and it must happen before the reader is
            // closed.
            ps.Close();
            pr.Close();
        }
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string tip = @"正在生成对账单,请稍等....";
            // The message box is modal, so the PDF print starts only after the user dismisses it.
            System.Windows.MessageBox.Show(tip, "提示",MessageBoxButton.OK, MessageBoxImage.Information);
            wbContent.PrintToPDF(UserId);
        }
    }
}
