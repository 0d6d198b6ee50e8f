namespace Shared.Setup.Config
{
    /// <summary>
    /// The supplier a device is activated for, as the supplier-code check returns it.
    /// </summary>
    public class SupplierConfiguration
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
