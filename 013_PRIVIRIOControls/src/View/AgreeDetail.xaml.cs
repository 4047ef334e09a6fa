using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// Interaction logic for AgreeDetail.xaml
    /// </summary>
    public partial class AgreeDetail : HsWindow
    {
        public AgreeDetail()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The string is HTML markup and is shown directly in the browser control.
        /// </summary>
        public AgreeDetail(string contetn)
            : this()
        {
            // Non-ASCII characters are turned into numeric entities first, so NavigateToString
            // shows them correctly without depending on an encoding.
            string html = ConvertExtendedASCII(contetn);
            wb.NavigateToString(html);
        }
        public string ConvertExtendedASCII(string HTML)
        {
            System.Text.StringBuilder retVal = new System.Text.StringBuilder();
            char temp;
            // A null argument throws here. An empty string gives an empty page.
            for (int i = 0; i < HTML.Length; i++)
            {
                temp = HTML[i];
                // Every char above 127 becomes a decimal entity; for example, the char 0x4E2D
                // becomes "&#20013;". Surrogate pairs are encoded one UTF-16 unit at a time.
                if (System.Convert.ToInt32(temp) > 127)
                {
                    retVal.Append("&#" + System.Convert.ToInt32(temp).ToString() + ";");
                }
                else
                {
                    retVal.Append(temp);
                }
            }
            return retVal.ToString();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


    }
}
