// LoadingHelper member the order screens (015) set while an order or cancel is being sent.
namespace COM.Model
{
    public static partial class LoadingHelper
    {
        public static bool IsBusy { get; set; }
    }
}
