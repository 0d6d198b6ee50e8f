/*
 * Shows the chosen Bluetooth printer and the label and receipt format names from the shared
 * settings, and opens a selection page for each. The auto print row is toggled in place. Because
 * the choices are read from settings on every get, ViewAppearing re-raises the three display
 * properties on return, so values changed while another page was on top show up.
 */
using Xamarin.Forms;
using Shared.Commands;
using Shared.Enums;
using Shared.Ordering.Headers;
using Shared.ViewModels.Base;
using Shared.Views.Printing;

namespace Shared.ViewModels.Printing
{
    /// <summary>
    /// Print setup: the printer, the label and receipt formats and auto printing of labels, all
    /// kept in the settings.
    /// </summary>
    public class PrintSetupViewModel : BaseViewModel
    {
        private Order order;

        public TapCommand PrinterCommand { get; set; }
        public TapCommand LabelCommand { get; set; }
        public TapCommand ReceiptCommand { get; set; }
        public TapCommand AutoPrintCommand { get; set; }

        public PrintSetupViewModel(Order order, INavigation navigation) : base(navigation)
        {
            this.order = order;

            // Each selection page is pushed without animation; the label and receipt pages share
            // one view and differ only by FormatType.
            PrinterCommand = new TapCommand(() => navigation.PushAsync(new PrintDeviceSelectView(), false), 1000);
            LabelCommand = new TapCommand(() => navigation.PushAsync(new PrintFormatSelectView(order, FormatType.Labels), false), 1000);
            ReceiptCommand = new TapCommand(() => navigation.PushAsync(new PrintFormatSelectView(order, FormatType.Receipts), false), 1000);
            AutoPrintCommand = new TapCommand(autoPrintMethod, 500);
        }

        public override string SecondaryHeaderDisplayString => "PRINT SETUP";

        /// <summary>
        /// A null or empty printer name shows as "NONE", the same text the two format properties
        /// give for a null format.
        /// </summary>
        public string SelectedPrinter => string.IsNullOrEmpty(settings.Bluetooth.PrinterName) ? "NONE" : settings.Bluetooth.PrinterName;

        public string LabelFormat => settings.Bluetooth.LabelFormat?.Name ?? "NONE";

        public string ReceiptFormat => settings.Bluetooth.ReceiptFormat?.Name ?? "NONE";

        public bool ShowAutoPrintCheck => settings.Bluetooth.PrintOnDemand;

        /// <summary>
        /// This is the complement of ShowAutoPrintCheck, so both must be re-announced whenever
        /// PrintOnDemand changes.
        /// </summary>
        public bool HideAutoPrintCheck => !settings.Bluetooth.PrintOnDemand;

        private void autoPrintMethod()
        {
            // The flag is flipped and saved at once, so the choice lasts without a separate save
            // step.
            settings.Bluetooth.PrintOnDemand = !settings.Bluetooth.PrintOnDemand;
            settings.Save();
            NotifyPropertyChanged(nameof(ShowAutoPrintCheck));
            NotifyPropertyChanged(nameof(HideAutoPrintCheck));
        }

        /// <summary>
        /// The choices made on the pages pushed from here show on return.
        /// </summary>
        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);
            NotifyPropertyChanged(nameof(SelectedPrinter));
            NotifyPropertyChanged(nameof(LabelFormat));
            NotifyPropertyChanged(nameof(ReceiptFormat));
        }
    }
}
