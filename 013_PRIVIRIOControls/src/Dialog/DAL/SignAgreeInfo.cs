using PRIVIRIO.Controls.Dialog.Model;

namespace PRIVIRIO.Controls.Dialog.DAL
{
    /// <summary>
    /// 协议查询窗口的一行: 协议与其勾选状态
    /// </summary>
    public class SignAgreeInfo : SignAgreeModel
    {
        /// <summary>是否勾选 (签订时只签勾选的协议)</summary>
        public bool IsSelected { get; set; }
    }
}
