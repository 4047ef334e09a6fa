// Session globals the dialogs read (see GlobalData.cs): the user's invoice details, which the
// host sets at login, and the keys a hot key may use (letters, digits, F1-F12).
using System.Collections;
using System.Linq;

namespace COM.Model
{
    public static partial class GlobalData
    {
        public static UserBillInfo UserBillInfo { get; set; }

        public static IEnumerable Keys
        {
            get
            {
                return Enumerable.Range((int)System.Windows.Input.Key.D0, 10).Concat(Enumerable.Range((int)System.Windows.Input.Key.A, 26))
                    .Concat(Enumerable.Range((int)System.Windows.Input.Key.F1, 12)).Select(k => (System.Windows.Input.Key)k).ToList();
            }
        }
    }
}
