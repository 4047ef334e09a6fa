// Stand-in member of the quote framework's snapshot cache (H5SDK.Connection.SnapShotCaches) that
// the listing screens (004) call: ticks into tick-list rows with the volume in lots.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alnonex.Framework.H5Common;
using COM.Model;

namespace H5SDK.Connection
{
    public partial class SnapShotCaches
    {
        public ObservableCollection<TransactionInfo> copy(List<Transaction> transactions, decimal perShare)
        {
            var rows = copy(transactions);
            if (perShare > 1)
                foreach (var row in rows)
                    row.BusinessAmount = row.BusinessAmount / perShare;
            return rows;
        }
    }
}
