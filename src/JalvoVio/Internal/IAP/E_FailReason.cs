namespace JalvoVio.Internal.IAP
{
    /// <summary>
    /// Why a purchase failed (only named by IProductEvents).
    /// </summary>
    public enum E_FailReason
    {
        Cancelled,
        Error
    }
}
