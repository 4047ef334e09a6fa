// Stand-in member of the quote framework's caller (Alnonex.Framework.H5Service.H5ServiceCaller)
// that the listing screens (004) subscribe to: raised when the quote server's info is (re)loaded.
using System;

namespace Alnonex.Framework.H5Service
{
    public static partial class H5ServiceCaller
    {
        public static event EventHandler OnServerInfoChanged;

        public static void RaiseServerInfoChanged()
        {
            OnServerInfoChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
