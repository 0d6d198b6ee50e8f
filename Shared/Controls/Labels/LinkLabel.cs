/*
 * A Label subclass compiled from XAML that adds a bindable LinkColor property; the constructor
 * loads the XAML part, and the binding-context override only defers to the base Label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Labels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkLabel : Label
    {
        public Color LinkColor
        {
            get { return (Color)GetValue(LinkColorProperty); }
            set { SetValue(LinkColorProperty, value); }
        }

        /// <summary>
        /// LinkColor falls back to blue when nothing sets or binds it.
        /// </summary>
        public static readonly BindableProperty LinkColorProperty = BindableProperty.Create(nameof(LinkColor),
                typeof(Color), typeof(LinkLabel), Color.Blue);

        #region Constructor
        public LinkLabel()
        {
            InitializeComponent();
        }
        #endregion

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
