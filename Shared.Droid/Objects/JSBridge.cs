/*
 * Exposes invokeAction to page JavaScript and forwards each call's string to the HybridWebView
 * element of the renderer it was built for.
 */
using System;
using Android.Webkit;
using Java.Interop;

namespace Shared.Droid.Objects
{
	public class JSBridge : Java.Lang.Object
	{
		/// <summary>
		/// Held weakly so the bridge does not keep the renderer alive; once the renderer is
		/// collected, calls are dropped.
		/// </summary>
		readonly WeakReference<CustomRenderer.Droid.HybridWebViewRenderer> hybridWebViewRenderer;

		public JSBridge(CustomRenderer.Droid.HybridWebViewRenderer hybridRenderer)
		{
			hybridWebViewRenderer = new WeakReference<CustomRenderer.Droid.HybridWebViewRenderer>(hybridRenderer);
		}

		[JavascriptInterface]
		[Export("invokeAction")]
		public void InvokeAction(string data)
		{
			if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out var hybridRenderer))
			{
				hybridRenderer.Element.InvokeAction(data);
			}
		}
	}
}
