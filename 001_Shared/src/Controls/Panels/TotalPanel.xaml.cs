using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.Models.AppModels;

namespace Shared.Controls.Panels
{
    public partial class TotalPanel : Grid
    {
        #region BindableProperties
        /// <summary>
        /// All four are OneWay, so a change made on the panel never flows back to a bound source.
        /// </summary>
        public static readonly BindableProperty BackColorProperty = BindableProperty.Create(nameof(BackColor), typeof(Color),
                typeof(TotalPanel), Color.Transparent, BindingMode.OneWay);
        public static readonly BindableProperty FontColorProperty = BindableProperty.Create(nameof(FontColor), typeof(Color),
                typeof(TotalPanel), Color.Black, BindingMode.OneWay);
        /// <summary>
        /// Cast to double because the default value must match the Double property type.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(Double),
                typeof(TotalPanel), (double)14, BindingMode.OneWay);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes),
                typeof(TotalPanel), FontAttributes.Bold, BindingMode.OneWay);
        #endregion
    }
}
