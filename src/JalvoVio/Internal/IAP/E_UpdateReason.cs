namespace JalvoVio.Internal.IAP
{
    /// <summary>
    /// Why the purchase plugin reports a product update (only named by IProductEvents).
    /// </summary>
    public enum E_UpdateReason
    {
        Purchased,
        Restored
    }
}
