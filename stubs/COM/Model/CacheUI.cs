// Stand-in for the framework's local-cache list entry (COM.Model.CacheUI): a product in the local
// quote cache window, with its check box.
using System.ComponentModel;

namespace COM.Model
{
    public partial class CacheUI : INotifyPropertyChanged
    {
        private bool isCheck;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string Code { get; set; }
        public string CodeType { get; set; }
        public int SharesPerHand { get; set; }

        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                isCheck = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsCheck"));
            }
        }
    }
}
