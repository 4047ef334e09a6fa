// Stand-in members of the trading client's local database facade (DB.Database.Database) that the
// listing screens (004) subscribe to: the host raises LoginDelegate after a login and
// YSAdvanceDelegate when a pre-sale advance delivery is reported.
using System;
using COM.Model;

namespace DB.Database
{
    public partial class Database
    {
        public static Action<EventArgs> LoginDelegate;
        public static Action<YSAdvanceModel, EventArgs> YSAdvanceDelegate;
        /// <summary>Id of the trading menu shown now (11115: pre-sale listing).</summary>
        public static int CurMainMenuID;
    }
}
