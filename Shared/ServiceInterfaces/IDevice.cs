namespace Shared.ServiceInterfaces
{
    public interface IDevice
    {
        /// <summary>
        /// The Android API level.
        /// </summary>
        int SDK { get; }

        /// <summary>
        /// The screen's width in device-independent units.
        /// </summary>
        double DisplayWidth { get; }
    }
}
