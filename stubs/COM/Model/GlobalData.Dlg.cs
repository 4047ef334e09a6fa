// Session globals the dialogs read (see GlobalData.cs): the user's invoice details, which the
// host sets at login.
namespace COM.Model
{
    public static partial class GlobalData
    {
        public static UserBillInfo UserBillInfo { get; set; }
    }
}
