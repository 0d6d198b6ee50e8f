using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Helpers.Printing;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ServiceInterfaces;
using Shared.ViewCellModels.Headers;
using Shared.Views.Instructions;

namespace Shared.ViewModels.Headers
{
    /// <summary>
    /// Options of an order in the list: its instructions with their warning and alert marks, send,
    /// delete, and printing its receipt or labels when the printer setup has a format for them.
    /// </summary>
    public class OrderHeaderPopupViewModel : HeaderPopupViewModel
    {
        private Order order;

        public OrderViewCellModel OrderModel { get; private set; }

        public bool HasMetaWarning
        {
            get { return order.Warnings && !order.Incomplete; }
        }

        public bool HasMetaRequirements
        {
            get { return order.Incomplete; }
        }

        public bool IsReceiptVisible
        {
            get { return settings.Bluetooth.ReceiptFormat != null; }
        }

        public bool IsLabelVisible
        {
            get { return settings.Bluetooth.LabelFormat != null; }
        }

        public TapCommand MetaCommand { get; set; }
        public TapCommand ReceiptCommand { get; set; }
        public TapCommand LabelsCommand { get; set; }

        public OrderHeaderPopupViewModel(Order order) : base(order)
        {
            this.order = order;
            OrderModel = new OrderViewCellModel(order);

            MetaCommand = new TapCommand(metaMethod, 1000);
            ReceiptCommand = new TapCommand(receiptMethod, 1000);
            LabelsCommand = new TapCommand(labelsMethod, 1000);
        }

        private async void metaMethod()
        {
            await PopupNavigation.PopAsync(false);
            await navigation.PushAsync(new InstructionView(order), false);
        }

        /// <summary>
        /// The order's printing delay applies, 800 ms when its parameters give none.
        /// </summary>
        private int printingDelay()
        {
            try { return new ParameterReader(order.Parameters).PrintingDelayMillis; } catch { return 800; }
        }

        private async void receiptMethod()
        {
            await ShowWaitScreen("printing receipt...");
            var receipt = settings.Bluetooth.ReceiptFormat.Construct(order, null);
            await DependencyService.Get<IBluetooth>().SendData(settings.Bluetooth.PrinterName, receipt, printingDelay());
            await HideWaitScreen();
        }

        /// <summary>
        /// One label per printable item; an item is marked printed the first time.
        /// </summary>
        private async void labelsMethod()
        {
            var printerName = settings.Bluetooth.PrinterName;
            // iOS addresses label printers by their address.
            if (Device.RuntimePlatform == Device.iOS)
            {
                printerName = settings.Bluetooth.PrinterAddress;
            }
            int delay = printingDelay();

            await ShowWaitScreen("printing labels...");
            foreach (var item in order.All())
            {
                if (!new PrintHelper(item).CanPrintTag()) { continue; }

                var tag = settings.Bluetooth.LabelFormat.Construct(item);
                await DependencyService.Get<IBluetooth>().SendData(printerName, tag, delay);
                if (!item.Printed)
                {
                    item.Printed = true;
                    item.Save(true);
                }
            }
            await HideWaitScreen();
        }
    }
}
