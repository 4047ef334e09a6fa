// ViewModelBase members the spot-sale view-model bases (008) and their row models (015) call: a message to the bound view, a change notice.
using System;

namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase
    {
        /// <summary>Raised with a message name (e.g. "setint2Focus"), the sender and an argument for the view.</summary>
        public event Action<string, object, object> EvtSendMsg2UI;

        protected void OnEvtSendMsg2UI(string msg, object sender, object args)
        {
            EvtSendMsg2UI?.Invoke(msg, sender, args);
        }

        /// <summary>Announces that the named property changed (the row models' form).</summary>
        public void Refresh(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
