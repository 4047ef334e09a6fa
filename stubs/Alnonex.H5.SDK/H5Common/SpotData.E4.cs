// Stand-in member of the quote SDK's snapshot (Alnonex.Framework.H5Common.SpotData) that the
// listing screens (004) call: a copy whose lists are their own.
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    public partial class SpotData
    {
        public SpotData DeepClone()
        {
            var copy = (SpotData)MemberwiseClone();
            copy.Transactions = Transactions == null ? null : new List<Transaction>(Transactions);
            copy.bidInfos = bidInfos == null ? null : new List<BidOfferInfo>(bidInfos);
            copy.offerInfos = offerInfos == null ? null : new List<BidOfferInfo>(offerInfos);
            return copy;
        }
    }
}
