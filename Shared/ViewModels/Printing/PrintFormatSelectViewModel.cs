/*
 * Shows a list of printer formats and stores the tapped one in the Bluetooth settings. The
 * abstract base handles the tap, the saving and the closing. Each subclass supplies its list, its
 * header text and the settings property to write. A tap calls select, then settings.Save, then
 * pops the page, so the choice is persisted before the page leaves. The primary header shows the
 * order's first customer's name, falling back to the base header when there is no order or no
 * customer.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Helpers.Printing;
using Shared.Ordering.Headers;
using Shared.ViewModels.Base;

namespace Shared.ViewModels.Printing
{
    /// <summary>
    /// Lists the printer formats of one kind; tapping one keeps it in the settings and closes the
    /// page.
    /// </summary>
    public abstract class PrintFormatSelectViewModel : BaseViewModel
    {
        protected Order order;

        public TapCommand ItemSelectedCommand { get; set; }

        public abstract IEnumerable Formats { get; }

        protected PrintFormatSelectViewModel(Order order, INavigation navigation) : base(navigation)
        {
            this.order = order;
            ItemSelectedCommand = new TapCommand(itemSelectedMethod, 1000);
        }

        public override string PrimaryHeaderDisplayString => order?.Customers.FirstOrDefault()?.DisplayName ?? base.PrimaryHeaderDisplayString;

        protected abstract void select(object format);

        private void itemSelectedMethod(object obj)
        {
            // A null tap is ignored, so nothing is saved and the page stays open.
            if (obj == null) { return; }

            select(obj);
            settings.Save();
            navigation.PopAsync(false);
        }
    }

    public class PrintLabelSelectViewModel : PrintFormatSelectViewModel
    {
        public PrintLabelSelectViewModel(Order order, INavigation navigation) : base(order, navigation)
        {
        }

        public override string SecondaryHeaderDisplayString => "LABEL FORMAT";

        /// <summary>
        /// Formats is read from LabelFormat.All on each access rather than copied when the page is
        /// built.
        /// </summary>
        public override IEnumerable Formats => LabelFormat.All;

        protected override void select(object format)
        {
            settings.Bluetooth.LabelFormat = format as LabelFormat;
        }
    }

    public class PrintReceiptSelectViewModel : PrintFormatSelectViewModel
    {
        public PrintReceiptSelectViewModel(Order order, INavigation navigation) : base(order, navigation)
        {
        }

        public override string SecondaryHeaderDisplayString => "RECEIPT FORMAT";

        public override IEnumerable Formats => ReceiptFormat.All;

        protected override void select(object format)
        {
            settings.Bluetooth.ReceiptFormat = format as ReceiptFormat;
        }
    }
}
