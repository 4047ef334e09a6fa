/*
 * Holds one signable agreement entry for a dialog. The four template properties keep backing
 * fields and raise the PropertyChanged event declared in this class each time they are set. Index,
 * IsChecked and the Sign_ group are plain auto-properties that raise nothing. A bound view
 * therefore refreshes only for TemplateName, TemplateId, TemplateType and ArgeemengData; later
 * changes to the other members are not pushed to it.
 */
using System.ComponentModel;
using System;


namespace PRIVIRIO.Controls.Dialog.Model
{
    /// <summary>
    /// 可签制的协议列表
    /// </summary>
    public class SignAgreeModel : TORREBEX.WPF.Core.ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the four notifying properties; assigning these fields directly skips
        /// the notification.
        /// </summary>
        private string _templateName;
        private string _templateId;
        private string _templateType;
        private string _argeemengData;

        /// <summary>
        /// Raised only by the four template setters below, once per assignment.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 是否被勾选
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// 协议名称
        /// </summary>
        public string TemplateName
        {
            get { return _templateName; }
            set
            {
                _templateName = value;
                // Copying the handler to a local before the null check means a subscriber removing
                // itself between the check and the call cannot cause a null reference.
                var handler = PropertyChanged;
                if (handler != null)
                {
                    // Raised on every set, even when the new value equals the old one. The name
                    // string must match the property name exactly, or bindings will not refresh.
                    handler(this, new PropertyChangedEventArgs("TemplateName"));
                }
            }
        }

        /// <summary>
        /// 协议ID
        /// </summary>
        public string TemplateId
        {
            get { return _templateId; }
            set
            {
                _templateId = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("TemplateId"));
                }
            }
        }

        /// <summary>
        /// 协议类型
        /// </summary>
        public string TemplateType
        {
            get { return _templateType; }
            set
            {
                _templateType = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("TemplateType"));
                }
            }
        }

        /// <summary>
        /// Notifies under the literal name "ArgeemengData", so renaming the property also requires
        /// changing that string.
        /// </summary>
        public string ArgeemengData
        {
            get { return _argeemengData; }
            set
            {
                _argeemengData = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("ArgeemengData"));
                }
            }
        }

        /// <summary>协议编号</summary>
        public int Sign_Id { get; set; }
        /// <summary>业务名称</summary>
        public string Busin_Name { get; set; }
        /// <summary>签约中心编号</summary>
        public int Sign_Center_Id { get; set; }
        /// <summary>签约机器</summary>
        public string Sign_Machine { get; set; }
        /// <summary>客户编号</summary>
        public int Client_Id { get; set; }
        /// <summary>签约日期 (yyyy-MM-dd)</summary>
        public string Sign_Date { get; set; }
        /// <summary>签约状态</summary>
        public string Sign_State { get; set; }
        /// <summary>签约状态名</summary>
        public string Sign_State_Name { get; set; }
        /// <summary>子协议数</summary>
        public string Sub_Count { get; set; }
    }
}
