// Stand-in for the framework's window helper (COM.Model.LoadingHelper).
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
    }
}
