// Stand-in for the quote framework's product kinds (COM.Enumerate.ProductType), here beside the
// snapshot (SpotData) that carries it.
namespace COM.Enumerate
{
    public enum ProductType
    {
        Stock,
        Index
    }
}
