// Stand-in for the framework's core context (COM.Context.CoreContext): the user's data centre
// with the quote stocks by code, which the host fills.
using System.Collections.Generic;
using COM.Model;

namespace COM.Context
{
    public static partial class CoreContext
    {
        private static readonly UserDataCenter userDataCenter = new UserDataCenter();

        public static UserDataCenter GetUserDataCenter()
        {
            return userDataCenter;
        }
    }

    public partial class UserDataCenter
    {
        /// <summary>Quote stocks by code.</summary>
        public Dictionary<string, Stock> StockIt { get; } = new Dictionary<string, Stock>();
    }
}
