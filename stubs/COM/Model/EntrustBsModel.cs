// Stand-in for the framework's buy/sell filter item (COM.Model.EntrustBsModel) of the query pages.
namespace COM.Model
{
    public partial class EntrustBsModel
    {
        /// <summary>Side code sent with the query ("1" buy, "2" sell …; empty for both).</summary>
        public string EntrustBsID { get; set; }
        public string EntrustBsName { get; set; }
    }
}
