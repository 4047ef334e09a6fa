// Stand-in for the framework's trading-day record (COM.Model.RelatedDate) of a product's trading
// days, which the analysis K-line and trend view models (014) read.
namespace COM.Model
{
    /// <summary>A trading day (yyyyMMdd).</summary>
    public class RelatedDate
    {
        public uint day { get; set; }
    }
}
