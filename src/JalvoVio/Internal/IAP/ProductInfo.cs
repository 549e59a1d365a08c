namespace JalvoVio.Internal.IAP
{
    /// <summary>
    /// A store product as the purchase plugin reports it (only named by IProductEvents).
    /// </summary>
    public class ProductInfo
    {
    }
}
