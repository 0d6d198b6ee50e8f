// Stand-in for ZXing.Net.Mobile's ZXingScannerView: the camera part (a renderer) hands each decoded
// result to RaiseScanResult, which raises OnScanResult while the view is scanning and analyzing.
using ZXing;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        public bool IsAnalyzing { get; set; }

        public void RaiseScanResult(Result result)
        {
            if (IsScanning && IsAnalyzing)
                OnScanResult?.Invoke(result);
        }
    }
}
