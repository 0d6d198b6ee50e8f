namespace Shared.Enums
{
    /// <summary>
    /// Which printer format is being chosen.
    /// </summary>
    public enum FormatType
    {
        Labels,
        Receipts
    }
}
