namespace Shared.Enums
{
    /// <summary>
    /// What the lines of an order are sorted by.
    /// </summary>
    public enum SortField
    {
        Modified,
        Item,
        Description,
        Quantity
    }
}
