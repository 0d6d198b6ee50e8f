/*
 * Sort direction, passed with a SortField when a sort is chosen.
 */
namespace Shared.Enums
{
    public enum SortDirection
    {
        Descending,
        Ascending
    }
}
