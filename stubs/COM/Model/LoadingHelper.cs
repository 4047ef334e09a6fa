// Stand-in for the framework's window helper (COM.Model.LoadingHelper): brings a dialog's owner to
// the front, and the busy flag the order screens (015) set while an order or cancel is being sent.
using System.Windows;

namespace COM.Model
{
    public static partial class LoadingHelper
    {
        /// <summary>Brings the owner window to the front (when a dialog closes).</summary>
        public static void BringOwnerFront(Window owner)
        {
            if (owner != null)
                owner.Activate();
        }

        public static bool IsBusy { get; set; }
    }
}
