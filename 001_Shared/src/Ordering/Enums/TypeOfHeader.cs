namespace Shared.Ordering.Enums
{
    /// <summary>
    /// What kind of header an order type makes, read from its "type of header" parameter.
    /// </summary>
    public enum TypeOfHeader
    {
        Standard,
        MultipleQty,
        Par,
        ParBuild,
        ParMultipleQty,
        ParPercent,
        Survey,
        AR
    }
}
