/*
 * A dialog that asks for a template name and decides whether the caller may save under it. The
 * caller assigns ExistsNameList before showing it; the click handler copies the text box into
 * TemplateName, checks it against that list and sets DialogResult, which ends a ShowDialog call,
 * after which the caller reads TemplateName.
 */
using System.Collections.Generic;
using System.Windows;
using TORREBEX.WPF.Controls;
using COM.Layout;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// SetPlateNameWnd.xaml 的交互逻辑
    /// </summary>
    public partial class SetPlateNameWnd : HsWindow
    {
        #region 字段
        private List<string> _existsNamelist;          //已存在的板块名称
        private string templateName;
        #endregion 

        public SetPlateNameWnd()
        {
            this.InitializeComponent();
            // Binding to the window itself lets the XAML reach its own properties.
            DataContext = this;
        }
        #region 属性
        public List<string> ExistsNameList
        {
            get { return _existsNamelist; }
            set { _existsNamelist = value; }
        }
        #endregion 属性
        private void btnSetTemp_Click(object sender, RoutedEventArgs e)
        {
            TemplateName = tb_PlateName.Text;
            // An empty name only shows a message and leaves DialogResult unset, so the dialog
            // stays open for another try; a name of spaces passes this check.
            if (TemplateName == "")
            {
                MessageBox.Show("请先填写模板名称!");
            }
            else if (ExistsNameList.Exists(p => p == TemplateName))
            {
                // The match above is exact and case-sensitive; answering No still closes the
                // dialog, with false, instead of returning to editing.
                var isReWrite = MessageBox.Show("已存在同名的模板，是否覆盖该模板?", "提示", MessageBoxButton.YesNo);
                if (isReWrite == MessageBoxResult.Yes)
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
            else
            {
                this.DialogResult = true;
            }
        }
        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }

    }
}
