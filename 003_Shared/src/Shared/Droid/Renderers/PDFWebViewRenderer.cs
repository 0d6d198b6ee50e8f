using System.ComponentModel;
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
				Control.Settings.AllowUniversalAccessFromFileURLs = true;
				LoadViewer();
			}
		}

		/// <summary>
		/// The document is usually stored after the view shows, so the viewer loads again once Uri is set.
		/// </summary>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == PDFWebView.UriProperty.PropertyName)
				LoadViewer();
		}

		void LoadViewer()
		{
			var view = Element as PDFWebView;
			var nurl = $"file:///android_asset/pdfjs/web/viewer.html?file={$"file://{WebUtility.UrlEncode(view.Uri)}"}";
			Control.LoadUrl(nurl);
		}
	}
}
