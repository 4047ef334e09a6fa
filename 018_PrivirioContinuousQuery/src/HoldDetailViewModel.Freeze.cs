using System.Collections.Generic;
using COM.Model;

namespace Privirio.Continuous.Query
{
    public partial class HoldDetailViewModel
    {
        /// <summary>
        /// 冻结支取页所列的冻结记录
        /// </summary>
        public List<HoldDetailModel> EntryList { get; set; }
    }
}
