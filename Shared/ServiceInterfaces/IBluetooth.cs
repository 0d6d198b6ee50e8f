using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// Sends printer data to a paired Bluetooth printer, waiting delay milliseconds for it to print;
    /// lists the paired devices by name and opens the OS Bluetooth settings to pair more.
    /// </summary>
    public interface IBluetooth
    {
        Task SendData(string printer, string data, int delay);

        IEnumerable<string> PairedDevices();

        void OpenSettings();
    }
}
