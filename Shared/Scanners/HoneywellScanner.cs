using Xamarin.Forms;
using Shared.ServiceInterfaces;

namespace Shared.Scanners
{
    /// <summary>
    /// The hardware reader of the device, reached through the platform's IScanner service.
    /// </summary>
    public class HoneywellScanner
    {
        /// <summary>
        /// Does nothing on a platform that registers no IScanner.
        /// </summary>
        public void Initialize()
        {
            DependencyService.Get<IScanner>()?.Initialize();
        }
    }
}
