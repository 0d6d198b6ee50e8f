using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Activation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationUserViewCell : ViewCell
    {
        /// <summary>
        /// One entered user ID with its description and a button that removes it.
        /// </summary>
        public ActivationUserViewCell()
        {
            InitializeComponent();
        }
    }
}
