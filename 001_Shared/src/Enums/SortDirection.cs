namespace Shared.Enums
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
