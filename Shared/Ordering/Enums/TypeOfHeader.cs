namespace Shared.Ordering.Enums
{
    /// <summary>
    /// What kind of header an order type makes, read from its "header type" parameter.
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
