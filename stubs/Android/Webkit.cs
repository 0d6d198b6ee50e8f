// Stand-in for Android.Webkit (Mono.Android). There is no browser engine: a page load completes at
// once (the client hears OnPageFinished), scripts run are kept, a link the page follows goes through
// the client, and the page's script can call the objects the app adds as JavaScript interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.Webkit
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class JavascriptInterfaceAttribute : Attribute { }

	public interface IValueCallback
	{
		void OnReceiveValue(Java.Lang.Object value);
	}

	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
		public bool AllowUniversalAccessFromFileURLs { get; set; }
	}

	public class WebViewClient
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebView : Android.Views.View
	{
		WebViewClient client = new WebViewClient();
		readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();
		internal readonly List<string> Scripts = new List<string>();

		public WebView(Context context) : base(context) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }

		public void SetWebViewClient(WebViewClient client) => this.client = client;

		public void LoadUrl(string url)
		{
			Url = url;
			new Handler(Looper.MainLooper).Post(() => client.OnPageFinished(this, url));
		}

		public void EvaluateJavascript(string script, IValueCallback resultCallback)
		{
			Scripts.Add(script);
			resultCallback?.OnReceiveValue(null);
		}

		public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => interfaces[interfaceName] = obj;

		public void RemoveJavascriptInterface(string name) => interfaces.Remove(name);

		/// <summary>The page follows a link: the client may take it, else the view loads it.</summary>
		internal void FollowLink(string url)
		{
			if (!client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url);
		}

		/// <summary>The page's script calls name.method(argument) on an added interface.</summary>
		internal bool CallInterface(string name, string method, string argument)
		{
			if (!interfaces.TryGetValue(name, out var target)) return false;
			var m = target.GetType().GetMethods().FirstOrDefault(x => x.GetCustomAttribute<JavascriptInterfaceAttribute>() != null
				&& (x.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name ?? x.Name) == method);
			if (m == null) return false;
			m.Invoke(target, new object[] { argument });
			return true;
		}
	}
}
