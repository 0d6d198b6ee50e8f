/*
 * Shows the text of each barcode the camera reads in a label. The camera and decoding are switched
 * on only while the page is visible: OnAppearing starts them and OnDisappearing stops them.
 */
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewPopups.Scanners
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraScannerV2
    {
        public CameraScannerV2(Settings settings, Header header)
        {
            InitializeComponent();
            // The scanner field exists only after InitializeComponent, so the handler must be
            // attached after it.
            scanner.OnScanResult += Scanner_OnScanResult;
        }

        private void Scanner_OnScanResult(ZXing.Result result)
        {
            // Scan results may arrive off the UI thread, so the label update is posted to the main
            // thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // do something with scanner result
                LabelScanResult.Text = result.Text;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // IsScanning runs the camera preview and IsAnalyzing decodes frames; both are needed
            // before results arrive.
            scanner.IsScanning = true;
            scanner.IsAnalyzing = true;
        }

        protected override void OnDisappearing()
        {
            // Stopping both here releases the camera once the page leaves the screen.
            scanner.IsScanning = false;
            scanner.IsAnalyzing = false;
            base.OnDisappearing();
        }
    }
}
