namespace Shared.Ordering.Auxiliary
{
    /// <summary>
    /// One named setting of an order type, as the server sends it for the chosen types.
    /// </summary>
    public class Parameter
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
