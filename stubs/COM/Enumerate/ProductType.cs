// Stand-in for the quote framework's product kinds (COM.Enumerate.ProductType).
namespace COM.Enumerate
{
    public enum ProductType
    {
        Stock,
        Index
    }
}
