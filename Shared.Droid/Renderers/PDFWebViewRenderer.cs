/*
 * Shows a PDFWebView's file through the pdf.js viewer bundled in the app assets, passing the
 * element's Uri as the viewer's file parameter.
 */
using Android.Content;
using Shared.Controls.Views;
using Shared.Droid.Renderers;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(PDFWebView), typeof(PDFWebViewRenderer))]

namespace Shared.Droid.Renderers
{
	public class PDFWebViewRenderer : WebViewRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				var view = Element as PDFWebView;
				// Lets the viewer page, itself loaded from a file URL, read the PDF at another
				// file URL.
				Control.Settings.AllowUniversalAccessFromFileURLs = true;

				Control.LoadUrl($"file:///android_asset/pdfjs/web/viewer.html?file=file://{WebUtility.UrlEncode(view.Uri)}");
			}
		}
	}
}
