using Shared.Helpers.Printing;

namespace Shared.Setup.Config
{
    /// <summary>
    /// The chosen Bluetooth printer.
    /// </summary>
    public class BluetoothConfiguration
    {
        public string PrinterName { get; set; }

        public string PrinterAddress { get; set; }

        /// <summary>
        /// Prints a label each time a line is rescanned.
        /// </summary>
        public bool PrintOnDemand { get; set; }

        /// <summary>
        /// No format (null) leaves that kind of printing off.
        /// </summary>
        public LabelFormat LabelFormat { get; set; }

        public ReceiptFormat ReceiptFormat { get; set; }
    }
}
