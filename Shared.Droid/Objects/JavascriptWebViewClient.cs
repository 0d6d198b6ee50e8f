/*
 * Web view client that turns each link either into a command for the HybridWebView or into an
 * external open, and runs a fixed script after every page load.
 */
using Android.Webkit;

using Android.Content;
using Android.Views;
using Android.Widget;
using Shared.Controls.Views;
using Xamarin.Forms;

namespace Shared.Droid.Objects
{
	public class JavascriptWebViewClient : Android.Webkit.WebViewClient
	{
		private string _javascript;
		private HybridWebView webView;
		public JavascriptWebViewClient(HybridWebView view, string javascript)
		{
			_javascript = javascript;
			webView = view;
		}

		public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
		{
			if (url.StartsWith("cmd://"))
			{
				webView.InvokeCommand(url.Replace("cmd://", ""));
			}
			else
			{
				Device.OpenUri(new System.Uri(url));
			}
			return true;
		}
		public override void OnPageFinished(Android.Webkit.WebView view, string url)
		{
			base.OnPageFinished(view, url);
			view.EvaluateJavascript(_javascript, null);
		}
	}
}
