/*
 * A dialog for naming a new template. The entered name must be non-blank, must contain only
 * Chinese characters or Latin letters, and must differ from every name in ExistsNameList, which
 * the caller has to set beforehand. Each failed check shows a message box and leaves the dialog
 * open. On success the name is exposed through NewName and the dialog closes with a true result.
 */
using System.Collections.Generic;
using System.Windows;
using COM.Interface;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// CustomTempAdd.xaml 的交互逻辑
    /// </summary>
    public partial class CustomTempAdd : HsWindow
    {
        private List<string> _existsNamelist; //已经存在的模板名称

        private string _newName;  //传出去的模板名字

        public List<string> ExistsNameList
        {
            get { return _existsNamelist; }
            set { _existsNamelist = value; }
        }

        public string NewName
        {
            get { return _newName; }
            set { _newName = value; }
        }

        public CustomTempAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 添加模板按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnAddTemp_Click(object sender, RoutedEventArgs e)
        {
            //校验输入的模板名称是否为空
            if (this.txtName.Text == null || this.txtName.Text.Trim().Length == 0)
            {
                string showText = Utility.GetResourceStr("TEMPLATENAMENULL");
                
                hsMsgBox hs = new hsMsgBox(showText, 0);
                hs.ShowDialog();

                return;
            }
            else
            {
                if (em(this.txtName.Text) == true)
                {
                    string showText = Utility.GetResourceStr("TEMPLATENAMENOTALPH");
                   
                    hsMsgBox hs = new hsMsgBox(showText, 0);
                    hs.ShowDialog();

                    return;
                }
            }

            //校验输入的模板名称是否已存在
            foreach (string name in ExistsNameList)
            {
                // The comparison is exact and case-sensitive after trimming both sides, so "Abc"
                // and "abc" count as different names.
                if (name.Trim() == this.txtName.Text.Trim())
                {
                    //错误消息
                    string showText = "该模板已经存在";

                    hsMsgBox hs = new hsMsgBox(showText, 0);
                    hs.ShowDialog();

                    return;
                }
            }

           
            this.NewName = this.txtName.Text;
            this.DialogResult = true;
        }


        //是否含有中英文字母以外的字符
        private bool em(string b)
        {
            // True when any character falls outside the CJK range U+4E00 to U+9FA5 and outside A-Z
            // and a-z; for example "Growth1" and "my list" both match because of the digit and the
            // space.
            if (System.Text.RegularExpressions.Regex.IsMatch(b, @"[^\u4e00-\u9fa5a-zA-Z]"))
                return true;
            else
                return false;
        }
    }
}
