using Shared.Setup.Config;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Activation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationSettingViewCell : ViewCell
    {
        /// <summary>
        /// One activation answer of the user: its prompt (or key) over its value.
        /// </summary>
        public ActivationSettingViewCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A hidden answer, such as a password, shows as dots.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var property = BindingContext as UserProperty;
            if (property == null)
            {
                return;
            }

            lblName.Text = string.IsNullOrEmpty(property.Description) ? property.Key : property.Description;
            lblValue.Text = property.Hide ? new string('•', (property.Value ?? "").Length) : property.Value;
        }
    }
}
