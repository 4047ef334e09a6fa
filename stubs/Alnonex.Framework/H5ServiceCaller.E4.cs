// Stand-in member of the quote framework's caller (Alnonex.Framework.H5Service.H5ServiceCaller)
// that the listing screens (004) subscribe to: raised when the market-data client (010's
// QuoteService) has (re)loaded the quote server's info.
using System;
using Alnonex.Service.H5Sdk;

namespace Alnonex.Framework.H5Service
{
    public static partial class H5ServiceCaller
    {
        private static EventHandler serverInfoChanged;
        private static bool serverInfoLinked;

        public static event EventHandler OnServerInfoChanged
        {
            add
            {
                if (!serverInfoLinked)
                {
                    serverInfoLinked = true;
                    QuoteService.OnServerInitialized += (sender, e) => serverInfoChanged?.Invoke(sender, EventArgs.Empty);
                }
                serverInfoChanged += value;
            }
            remove { serverInfoChanged -= value; }
        }
    }
}
