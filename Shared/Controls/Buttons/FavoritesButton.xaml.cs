/*
 * Shows a star whose glyph follows IsFavorite, and on a tap runs Command with a null parameter if
 * the button is enabled and the command allows it.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// A star: filled while IsFavorite, hollow otherwise. A tap runs Command, which toggles the
    /// favourite and sets IsFavorite back through its binding.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesButton : Grid
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FavoritesButton), null, BindingMode.OneWay);
        /// <summary>
        /// The callback sets lblStar to the filled star for true and the hollow star for false. It
        /// runs only when the value changes, so while IsFavorite is still at its default of false,
        /// the star keeps the text it was created with.
        /// </summary>
        public static readonly BindableProperty IsFavoriteProperty = BindableProperty.Create(nameof(IsFavorite), typeof(bool), typeof(FavoritesButton), false, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((FavoritesButton)b).lblStar.Text = (bool)n ? "★" : "☆");

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public bool IsFavorite { get { return (bool)GetValue(IsFavoriteProperty); } set { SetValue(IsFavoriteProperty, value); } }

        public FavoritesButton()
        {
            InitializeComponent();
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            if (!IsEnabled)
                return;

            // Null is passed to both CanExecute and Execute.
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }
}
