// Stand-ins for the framework's session models (COM.Model): the signed-in operator and a market
// the session is logged in to.
namespace COM.Model
{
    public partial class Operator
    {
        public string UserID { get; set; }
        /// <summary>Trading account of the operator.</summary>
        public string Account { get; set; }
        /// <summary>Account of the root (main) user the operator belongs to.</summary>
        public string RootUserAccount { get; set; }
    }

    public partial class LoginMarket
    {
        public string MarketID { get; set; }
    }
}
