// Stand-in for Xamarin.Forms.Platform.Android's renderers: the base classes the app's renderers
// derive from, the default renderers (a page, entry, frame, image, web view, and any other element),
// ExportRenderer, PlatformEffect and the conversions renderers use.
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using AView = Android.Views.View;
using AColor = Android.Graphics.Color;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.VisualElement), typeof(DefaultRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Page), typeof(PageRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(EntryRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Frame), typeof(FrameRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Image), typeof(ImageRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(WebViewRenderer))]

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer : IRegisterable, IDisposable
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
	}

	public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView> { }

	interface INativeViewRenderer
	{
		/// <summary>The native view the element's effects and focus apply to (the renderer's control, else the renderer).</summary>
		AView ControlView { get; }
	}

	public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer, IEffectControlProvider, INativeViewRenderer where TElement : VisualElement
	{
		protected VisualElementRenderer(Context context) : base(context) { }

		public TElement Element { get; private set; }
		VisualElement IVisualElementRenderer.Element => Element;
		AView IVisualElementRenderer.View => this;

		internal virtual AView ControlView => this;
		AView INativeViewRenderer.ControlView => ControlView;

		void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

		public void SetElement(TElement element)
		{
			var old = Element;
			if (old != null)
			{
				old.PropertyChanged -= OnElementPropertyChanged;
				old.FocusChangeRequested -= OnFocusChangeRequested;
			}
			Element = element;
			if (element != null)
			{
				element.PropertyChanged += OnElementPropertyChanged;
				element.FocusChangeRequested += OnFocusChangeRequested;
			}
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
			if (old != null) old.EffectControlProvider = null;
			if (element != null)
			{
				element.IsPlatformEnabled = true;
				element.EffectControlProvider = this;
			}
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

		void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
		{
			if (e.Focus) e.Result = ControlView.RequestFocus();
			else { ControlView.ClearFocus(); e.Result = true; }
		}

		void IEffectControlProvider.RegisterEffect(Effect effect)
		{
			if (effect is PlatformEffect platformEffect)
			{
				platformEffect.SetContainer(this);
				platformEffect.SetControl(ControlView);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Element != null)
			{
				Element.PropertyChanged -= OnElementPropertyChanged;
				Element.FocusChangeRequested -= OnFocusChangeRequested;
				Element.EffectControlProvider = null;
			}
			base.Dispose(disposing);
		}
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
	{
		protected ViewRenderer(Context context) : base(context) { }

		public TNativeView Control { get; private set; }
		internal override AView ControlView => (AView)Control ?? this;

		protected void SetNativeControl(TNativeView control)
		{
			Control = control;
			control.FocusChange += (s, e) => ((IElementController)Element)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.HasFocus);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Control?.Dispose();
			base.Dispose(disposing);
		}
	}

	sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
	{
		public DefaultRenderer(Context context) : base(context) { }
	}

	public class PageRenderer : VisualElementRenderer<Page>
	{
		public PageRenderer(Context context) : base(context) { }
	}

	/// <summary>
	/// This stub's frame renderer draws nothing of the frame itself, unlike Xamarin.Forms, whose
	/// FrameRenderer draws the frame's background colour, border and corner radius.
	/// </summary>
	public class FrameRenderer : VisualElementRenderer<Frame>
	{
		public FrameRenderer(Context context) : base(context) { }
	}

	public class FormsEditText : EditText
	{
		public FormsEditText(Context context) : base(context) { }
	}

	public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
	{
		public EntryRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null) return;
			if (Control == null)
			{
				var editText = new FormsEditText(Context);
				SetNativeControl(editText);
				editText.TextChanged += (s, a) =>
				{
					if (Element.Text != editText.Text) ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, editText.Text);
				};
				// Done: the field gives up focus, then the entry completes.
				editText.EditorAction += (s, a) =>
				{
					editText.ClearFocus();
					((IEntryController)Element).SendCompleted();
				};
			}
			Control.Text = Element.Text;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			// Only Text is kept in step with the native field here, unlike Xamarin.Forms'
			// EntryRenderer, which also updates placeholder, text colour, font, keyboard and other
			// Entry properties.
			if (e.PropertyName == Entry.TextProperty.PropertyName && Control != null && Control.Text != (Element.Text ?? "")) Control.Text = Element.Text;
		}
	}

	public class ImageRenderer : ViewRenderer<Image, ImageView>
	{
		public ImageRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null) return;
			if (Control == null) SetNativeControl(new ImageView(Context));
			UpdateSource();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Image.SourceProperty.PropertyName && Control != null) UpdateSource();
		}

		/// <summary>
		/// No bitmap is loaded in this stub: the view gets a Drawable holding only a text
		/// description of the source, unlike Xamarin.Forms, which loads the image from the source
		/// asynchronously.
		/// </summary>
		void UpdateSource() => Control.SetImageDrawable(Element.Source == null ? null : new Drawable(Describe(Element.Source)));

		internal static string Describe(ImageSource source)
		{
			switch (source)
			{
				case FileImageSource f: return f.File;
				case UriImageSource u: return u.Uri?.ToString();
				case FontImageSource g: return "glyph " + g.Glyph;
				// ImageSource.FromResource keeps the resource name in its stream function's closure.
				case StreamImageSource s:
					var name = ResourceName(s.Stream?.Target);
					return name != null ? "stream " + name : "stream";
				default: return source.ToString();
			}
		}

		/// <summary>The string a closure keeps, or the one kept by a function it holds (FromStream wraps FromResource's).</summary>
		static string ResourceName(object target)
		{
			var fields = target?.GetType().GetFields() ?? Array.Empty<System.Reflection.FieldInfo>();
			return fields.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(target)).FirstOrDefault()
				?? fields.Select(f => f.GetValue(target)).OfType<Delegate>().Select(d => ResourceName(d.Target)).FirstOrDefault(n => n != null);
		}
	}

	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
	{
		[Obsolete("Use WebViewRenderer(Context) instead.")]
		public WebViewRenderer() : base(Forms.Context) { }

		public WebViewRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null) return;
			if (Control == null) SetNativeControl(new global::Android.Webkit.WebView(Context));
			// Only a URL source with a non-null Url is loaded here, unlike Xamarin.Forms, which
			// also loads an HTML source's markup into the web view.
			if (Element.Source is UrlWebViewSource url && url.Url != null) Control.LoadUrl(url.Url);
		}
	}

	public static class ContextExtensions
	{
		public static float ToPixels(this Context self, double dp) => (float)Math.Round(dp * self.Resources.DisplayMetrics.Density);
	}

	public static class ColorExtensions
	{
		public static AColor ToAndroid(this Color self) => new AColor((int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B), (int)(255 * self.A));
	}
}
