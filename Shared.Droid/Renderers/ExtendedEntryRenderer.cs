/*
 * Replaces the renderer for every Forms Entry: it applies any PaddedEffect's four paddings to the
 * native EditText and makes focusing select all text.
 */
using Android.Content;
using Shared.Controls;
using Shared.Controls.Inputs;
using Shared.Droid.Effects;
using Shared.Droid.Renderers;
using Shared.ServiceInterfaces;
using System.Linq;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EditText = Android.Widget.EditText;
using Entry = Xamarin.Forms.Entry;

[assembly: ExportRenderer(typeof(Entry), typeof(ExtendedEntryRenderer))]

namespace Shared.Droid.Renderers
{
	public class ExtendedEntryRenderer : EntryRenderer
	{
		public ExtendedEntryRenderer(Context context) : base(context)
		{}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			// Runs only when there was no previous element, so this setup happens once, on first
			// attachment.
			if (e.OldElement == null)
			{
				// collect all PaddingEffects
				var paddedEffect = (PaddedEffect) Element.Effects.FirstOrDefault(effect => effect is PaddedEffect);
				if (paddedEffect != null)
				{
					// Effect paddings are converted to pixels and truncated; at a density of 2, a
					// padding of 8 becomes 16 pixels.
					Control.SetPadding((int) Forms.Context.ToPixels(paddedEffect.PaddingLeft),
						(int) Forms.Context.ToPixels(paddedEffect.PaddingTop),
						(int) Forms.Context.ToPixels(paddedEffect.PaddingRight),
						(int) Forms.Context.ToPixels(paddedEffect.PaddingBottom));
				}

				Control.SetSelectAllOnFocus(true);
			} 
		}
	}
}
