/*
 * Android handler for the TintImageEffect in the ELRANEX resolution group; when attached, it takes
 * the element's TintImage effect and applies its TintColor to the native ImageView through a
 * multiply color filter.
 */
using Shared.Controls.Effects;
using Shared.Droid.Effects;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XForms = Xamarin.Forms.Platform.Android;
using Android.Graphics;

using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Widget;

[assembly: ResolutionGroupName("ELRANEX")]
[assembly: ExportEffect(typeof(TintImageImpl), "TintImageEffect")]

namespace Shared.Droid.Effects
{
	public class TintImageImpl : PlatformEffect
    {
		protected override void OnAttached()
		{
			try
			{
				var effect = (TintImage)Element.Effects.FirstOrDefault(e => e is TintImage);
				// Only an ImageView can take the filter, so other controls, or elements without a
				// TintImage, are left as they are.
				if (effect == null || !(Control is ImageView))
					return;

				var imageView = (ImageView)Control;

				// Multiply scales each pixel by the tint, so white pixels take the tint color and
				// transparent pixels stay transparent.
				PorterDuffColorFilter filter = new PorterDuffColorFilter(effect.TintColor.ToAndroid(), PorterDuff.Mode.Multiply);
				imageView.SetColorFilter(filter);
			}
			catch (Exception)
			{ }
		}

		protected override void OnDetached()
		{
		}
    }
}
