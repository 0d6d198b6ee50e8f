/*
 * Hosts an Android WebView for a HybridWebView element and gives its pages a JavaScript bridge.
 * For each new element the renderer creates the native control only once, installs a client given
 * the script as a javascript: URL, registers the bridge object and loads the element's URL. A
 * later change to Source loads the page again.
 */
using System.ComponentModel;
using Android.Content;
using Shared.Controls.Views;
using Shared.Droid.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(CustomRenderer.Droid.HybridWebViewRenderer))]

namespace CustomRenderer.Droid
{
	/// <summary>
	/// Shows a HybridWebView's page with a "jsBridge" object: the script added after each load
	/// defines invokeCSharpAction(data), which reaches the element's InvokeAction.
	/// </summary>
	public class HybridWebViewRenderer : ViewRenderer<HybridWebView, Android.Webkit.WebView>
	{
		/// <summary>
		/// Written as a global function, so page scripts can call invokeCSharpAction without
		/// touching the bridge object themselves.
		/// </summary>
		const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";

		public HybridWebViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
		{
			base.OnElementChanged(e);

			// The interface is removed before it is added again below, so a reused control does
			// not keep the previous registration.
			if (e.OldElement != null && Control != null)
			{
				Control.RemoveJavascriptInterface("jsBridge");
			}
			if (e.NewElement != null)
			{
				if (Control == null)
				{
					SetNativeControl(new Android.Webkit.WebView(Context));
					// Without scripts enabled, neither the injected function nor the bridge object
					// could run.
					Control.Settings.JavaScriptEnabled = true;
				}
				Control.SetWebViewClient(new JavascriptWebViewClient(e.NewElement, $"javascript: {JavascriptFunction}"));
				Control.AddJavascriptInterface(new JSBridge(this), "jsBridge");
				LoadSource();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == WebView.SourceProperty.PropertyName)
				LoadSource();
		}

		void LoadSource()
		{
			// Only a URL source with a non-empty URL loads; any other source kind, or an empty
			// URL, leaves the current page as it is.
			if (Element.Source is UrlWebViewSource source && !string.IsNullOrEmpty(source.Url))
				Control.LoadUrl(source.Url);
		}
	}
}
