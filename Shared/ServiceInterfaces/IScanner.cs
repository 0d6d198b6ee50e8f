namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// The device's built-in barcode reader.
    /// </summary>
    public interface IScanner
    {
        void Initialize();

        void EnableReader();

        void DisableReader();
    }
}
