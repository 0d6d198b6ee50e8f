/*
 * Shows an image tinted through a TintImage effect whose color comes from the bindable Color
 * property. The constructor attaches a tint of the initial color, and each change to Color swaps
 * the image's effects for a new tint.
 */
using System;
using Shared.Controls.Effects;
using Xamarin.Forms;

namespace Shared.Controls.Images
{
    public class ColorizedImage : Image
    {
        private TintImage effect;

        public static readonly BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(ColorizedImage), defaultValue: Color.Transparent, defaultBindingMode: BindingMode.OneWay, null, UpdateColor);

        public ColorizedImage() {
            // Lets taps and gestures pass through to the views beneath the image.
            InputTransparent = true;
            effect = new TintImage(Color);
            Effects.Add(effect);
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        private static void UpdateColor(BindableObject bindable, object oldColor, object newColor)
        {
            var oldColorObj = (Color)oldColor;
            var newColorObj = (Color)newColor;

            if(!oldColorObj.Equals(newColorObj))
            {
                var img = (ColorizedImage)bindable;
                // Clearing removes every effect on the image, not only the tint.
                img.Effects.Clear();
                img.Effects.Add(new TintImage(newColorObj));
            }
        }
    }
}
