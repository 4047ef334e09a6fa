/*
 * Carries a JavaScript alert or confirm message to event handlers and lets them report back.
 * Handled starts false in both types, and a handler sets it to true to block the dialog. For a
 * confirm, the handler also sets Result as the answer. Message can only be set within this
 * assembly.
 */
using System;

namespace TORREBEX.WPF.WebBrowser
{
    public class JsAlertEventArgs : EventArgs
    {
        /// <summary>
        /// 是否在Js弹框中进行了某种操作，设置改值为true可以阻断Js弹框
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }

        /// <summary>
        /// 获取Js弹框消息
        /// </summary>
        public string Message
        {
            get;
            internal set;
        }

        public JsAlertEventArgs(string message)
        {
            this.Handled = false;
            this.Message = message;
        }
    }

    /// <summary>
    /// Result stays false until a handler sets it.
    /// </summary>
    public class JsConfirmEventArgs : EventArgs
    {
        /// <summary>
        /// 是否在Js弹框中进行了某种操作，设置改值为true可以阻断Js弹框
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }

        /// <summary>
        /// 获取确认的结果
        /// </summary>
        public bool Result
        {
            get;
            set;
        }

        /// <summary>
        /// 获取Js弹框消息
        /// </summary>
        public string Message
        {
            get;
            internal set;
        }

        public JsConfirmEventArgs(string message)
        {
            this.Handled = false;
            this.Message = message;
        }
    }
}
