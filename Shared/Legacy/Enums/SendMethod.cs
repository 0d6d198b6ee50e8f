namespace Shared.Legacy.Enums
{
    /// <summary>
    /// Whether orders are sent together in a batch or each when finalized.
    /// </summary>
    public enum SendMethod
    {
        BATCH,
        FINALIZE
    }
}
