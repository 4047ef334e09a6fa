/*
 * Turns the base submit step into a send-then-report sequence: SendEntrust runs after the base
 * validation, checks IsShow, calls SendT2EntrustMsg, and routes its text result to
 * ShowRefreshAndClear on success or to ShowMsg on failure. Each hook is virtual, with a do-nothing
 * or always-true default, so subclasses supply the real sending and display.
 */
using System.Windows;


using COM.Model;

namespace PRIVIRIO.Controls.ViewModel
{
    public class AsyncEntrustViewModel : EntrustViewModel
    {
        /// <summary>
        /// 异步交易
        /// </summary>
        public string EntrustInfo
        {
            get;
            set;
        }

        public AsyncEntrustViewModel()
        {
        }

        /// <summary>
        /// The default reports success with no result text, so without an override SendEntrust goes
        /// straight to ShowRefreshAndClear(null).
        /// </summary>
        protected virtual bool SendT2EntrustMsg(out string result)
        {
            bool success = true;
            result = null;
            return success;
        }


        protected override void SendEntrust()
        {
            // When IsShow returns false, nothing is sent and no message appears.
            if (this.IsShow() == false)
            {
                return;
            }
            string result = null;
            var success = this.SendT2EntrustMsg(out result);
            //handle res
            if (success)
            {
                this.ShowRefreshAndClear(result);
            }
            else
            {
                this.ShowMsg(result);
            }
        }

        protected virtual void ShowRefreshAndClear(string result)
        {
        }

        protected virtual void Refresh()
        {

        }

        protected virtual bool IsShow()
        {
            return true;
        }
    }
}
