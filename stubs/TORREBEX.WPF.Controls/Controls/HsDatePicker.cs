// Stand-in for the platform's date picker (TORREBEX.WPF.Controls.HsDatePicker): the picked date as
// yyyy-MM-dd text (013's dialogs) and the caption the query pages (015, 016) set.
using System;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public partial class HsDatePicker : DatePicker
    {
        public string HsText
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd") : Text; }
            set
            {
                DateTime d;
                if (DateTime.TryParse(value, out d))
                    SelectedDate = d;
                else
                    Text = value;
            }
        }

        public object LabelContent { get; set; }
    }
}
