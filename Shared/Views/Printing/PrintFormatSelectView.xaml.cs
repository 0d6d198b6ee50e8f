/*
 * Builds a format picker page for an order, hides its navigation bar, and binds either a label or
 * a receipt selection view model depending on the format type.
 */
using Shared.Enums;
using Shared.Ordering.Headers;
using Shared.ViewModels.Printing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Printing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintFormatSelectView
    {
        public PrintFormatSelectView(Order order, FormatType formatType)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Only FormatType.Labels picks the label view model; every other format value falls
            // through to the receipt view model.
            if (formatType == FormatType.Labels)
            {
                BindingContext = new PrintLabelSelectViewModel(order, Navigation);
            }
            else
            {
                BindingContext = new PrintReceiptSelectViewModel(order, Navigation);
            }
        }
    }
}
