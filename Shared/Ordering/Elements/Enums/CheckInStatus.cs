namespace Shared.Ordering.Elements.Enums
{
    /// <summary>
    /// How a checked-in line compares with what was shipped.
    /// </summary>
    public enum CheckInStatus
    {
        SHIPPED,
        UNDER,
        RIGHTON,
        OVER,
        OFFLIST
    }
}
