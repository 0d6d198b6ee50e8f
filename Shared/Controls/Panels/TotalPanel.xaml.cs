/*
 * A Grid subclass loaded from XAML that exposes four bindable styling properties for a panel of
 * totals; each CLR property reads and writes through GetValue and SetValue, so bindings and styles
 * set from outside reach the same stored value.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Panels
{
    public partial class TotalPanel : Grid
    {
        #region BindableProperties
        /// <summary>
        /// Defaults apply until set: transparent background, black text, size 14 and bold. All four
        /// are declared OneWay, so bindings flow from the source to the panel only.
        /// </summary>
        public static readonly BindableProperty BackColorProperty = BindableProperty.Create(nameof(BackColor), typeof(Color),
                typeof(TotalPanel), Color.Transparent, BindingMode.OneWay);
        public static readonly BindableProperty FontColorProperty = BindableProperty.Create(nameof(FontColor), typeof(Color),
                typeof(TotalPanel), Color.Black, BindingMode.OneWay);
        /// <summary>
        /// The default is cast to double because the property type is Double, and a bare 14 would
        /// be boxed as an int.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(Double),
                typeof(TotalPanel), (double)14, BindingMode.OneWay);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes),
                typeof(TotalPanel), FontAttributes.Bold, BindingMode.OneWay);
        #endregion

        public Color BackColor { get { return (Color)GetValue(BackColorProperty); } set { SetValue(BackColorProperty, value); } }
        public Color FontColor { get { return (Color)GetValue(FontColorProperty); } set { SetValue(FontColorProperty, value); } }
        public Double FontSize { get { return (Double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public FontAttributes FontAttributes { get { return (FontAttributes)GetValue(FontAttributesProperty); } set { SetValue(FontAttributesProperty, value); } }

        /// <summary>
        /// Shows the Totals of its binding context (the live total model), each as its Label
        /// and Value side by side.
        /// </summary>
        public TotalPanel()
        {
            InitializeComponent();
        }
    }
}
