using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using Shared.ViewCellModels.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewPopups.Scanners
{
    /// <summary>
    /// Scans codes with the camera and hands each one on: OnItemScanned gets the code and gives
    /// back the order line it found or added, whose tile then shows under the camera; a caller
    /// that only wants the code takes OnSimpleScanned. The same code is taken again only after
    /// a pause, so one barcode held in view counts once.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraScanner
    {
        private const int repeatMillis = 1500;

        private string lastCode;
        private DateTime lastScan = DateTime.MinValue;

        public Func<string, Task<ItemViewCellModel>> OnItemScanned { get; set; }

        public Func<string, Task> OnSimpleScanned { get; set; }

        /// <summary>
        /// Raised when the popup closes, however it is closed.
        /// </summary>
        public EventHandler OnClosing { get; set; }

        public CameraScanner(Settings settings, Header header) : this(null, settings, header)
        {
        }

        /// <summary>
        /// itemTile is the order's item tile, which shows the line the last scan found.
        /// </summary>
        public CameraScanner(View itemTile, Settings settings, Header header)
        {
            InitializeComponent();

            if (itemTile != null)
            {
                gridItemTile.HeightRequest = itemTile.HeightRequest > 0 ? itemTile.HeightRequest : 100;
                gridItemTile.Children.Add(itemTile);
            }

            scanner.OnScanResult += scanResult;
        }

        private void scanResult(ZXing.Result result)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var code = result?.Text;

                if (string.IsNullOrEmpty(code))
                {
                    return;
                }

                if (code == lastCode && DateTime.Now.Subtract(lastScan).TotalMilliseconds < repeatMillis)
                {
                    return;
                }

                lastCode = code;
                lastScan = DateTime.Now;
                lblScanResult.Text = code;

                if (OnSimpleScanned != null)
                {
                    await OnSimpleScanned(code);
                    return;
                }

                if (OnItemScanned != null)
                {
                    var model = await OnItemScanned(code);

                    if (model != null && gridItemTile.Children.Count > 0)
                    {
                        gridItemTile.BindingContext = model;
                        gridItemTile.IsVisible = true;
                    }
                }
            });
        }

        private void closeClicked(object sender, EventArgs e)
        {
            PopupNavigation.PopAsync(false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            scanner.IsScanning = true;
            scanner.IsAnalyzing = true;
        }

        protected override void OnDisappearing()
        {
            scanner.IsScanning = false;
            scanner.IsAnalyzing = false;
            base.OnDisappearing();
            OnClosing?.Invoke(this, EventArgs.Empty);
        }
    }
}
