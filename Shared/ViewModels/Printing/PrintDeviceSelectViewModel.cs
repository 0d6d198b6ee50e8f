using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.ServiceInterfaces;
using Shared.ViewModels.Base;

namespace Shared.ViewModels.Printing
{
    /// <summary>
    /// A printer the device is paired with.
    /// </summary>
    public class PrintDevice
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Lists the paired Bluetooth printers; tapping one makes it the printer and closes the page.
    /// </summary>
    public abstract class PrintDeviceSelectViewModel : BaseViewModel
    {
        protected IBluetooth bluetooth => DependencyService.Get<IBluetooth>();

        public TapCommand ItemSelectedCommand { get; set; }
        public TapCommand SettingsCommand { get; set; }

        public List<PrintDevice> Formats { get; private set; }

        public abstract bool IsSettingsVisible { get; }

        protected PrintDeviceSelectViewModel(INavigation navigation) : base(navigation)
        {
            Formats = bluetooth.PairedDevices().Select(x => new PrintDevice { Name = x }).ToList();
            ItemSelectedCommand = new TapCommand(itemSelectedMethod, 1000);
            SettingsCommand = new TapCommand(() => bluetooth.OpenSettings(), 1000);
        }

        public override string SecondaryHeaderDisplayString => "SELECT PRINTER";

        protected abstract void select(PrintDevice device);

        private void itemSelectedMethod(object obj)
        {
            var device = obj as PrintDevice;
            if (device == null) { return; }

            select(device);
            settings.Save();
            navigation.PopAsync(false);
        }

        /// <summary>
        /// Printers paired in the OS settings meanwhile show on return.
        /// </summary>
        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);
            if (!firstApperance)
            {
                Formats = bluetooth.PairedDevices().Select(x => new PrintDevice { Name = x }).ToList();
                NotifyPropertyChanged(nameof(Formats));
            }
        }
    }

    /// <summary>
    /// Android: the printer is addressed by its name; pairing happens in the OS settings.
    /// </summary>
    public class PrintDeviceSelectViewModelDefault : PrintDeviceSelectViewModel
    {
        public PrintDeviceSelectViewModelDefault(INavigation navigation) : base(navigation)
        {
        }

        public override bool IsSettingsVisible => true;

        protected override void select(PrintDevice device)
        {
            settings.Bluetooth.PrinterName = device.Name;
        }
    }

    /// <summary>
    /// iOS: tags are addressed by PrinterAddress, which the device list gives as the entry itself;
    /// the OS settings can't be opened from the app.
    /// </summary>
    public class PrintDeviceSelectViewModelIOS : PrintDeviceSelectViewModel
    {
        public PrintDeviceSelectViewModelIOS(INavigation navigation) : base(navigation)
        {
        }

        public override bool IsSettingsVisible => false;

        protected override void select(PrintDevice device)
        {
            settings.Bluetooth.PrinterName = device.Name;
            settings.Bluetooth.PrinterAddress = device.Name;
        }
    }
}
