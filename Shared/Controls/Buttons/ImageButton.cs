/*
 * An Image that handles its own tap. The constructor stretches the picture to fill the element and
 * attaches a tap recognizer. A tap runs Command with the image's BindingContext as the parameter.
 * The two alignment properties copy their values into HorizontalOptions and VerticalOptions.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// An image that runs Command when tapped; the alignments place the image in its cell.
    /// </summary>
    public class ImageButton : Image
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null, BindingMode.OneWay);
        /// <summary>
        /// The change callback copies the new value into HorizontalOptions. It does not run while
        /// the property stays at its default of Center, so until it is changed, HorizontalOptions
        /// keeps View's own default of Fill.
        /// </summary>
        public static readonly BindableProperty HorizontalImageAlignmentProperty = BindableProperty.Create(nameof(HorizontalImageAlignment), typeof(LayoutOptions), typeof(ImageButton), LayoutOptions.Center, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((View)b).HorizontalOptions = (LayoutOptions)n);
        /// <summary>
        /// This mirrors VerticalOptions under the same rule: VerticalOptions is written only after
        /// this property changes from Center.
        /// </summary>
        public static readonly BindableProperty VerticalImageAlignmentProperty = BindableProperty.Create(nameof(VerticalImageAlignment), typeof(LayoutOptions), typeof(ImageButton), LayoutOptions.Center, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((View)b).VerticalOptions = (LayoutOptions)n);

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public LayoutOptions HorizontalImageAlignment { get { return (LayoutOptions)GetValue(HorizontalImageAlignmentProperty); } set { SetValue(HorizontalImageAlignmentProperty, value); } }
        public LayoutOptions VerticalImageAlignment { get { return (LayoutOptions)GetValue(VerticalImageAlignmentProperty); } set { SetValue(VerticalImageAlignmentProperty, value); } }

        public ImageButton()
        {
            // Aspect.Fill stretches the image to the element's bounds and ignores its aspect
            // ratio.
            Aspect = Aspect.Fill;
            var tap = new TapGestureRecognizer();
            tap.Tapped += Button_Tapped;
            GestureRecognizers.Add(tap);
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            if (!IsEnabled)
                return;

            // The parameter is whatever BindingContext holds at the moment of the tap, which is
            // null if none is set.
            if (Command != null && Command.CanExecute(BindingContext))
                Command.Execute(BindingContext);
        }
    }
}
