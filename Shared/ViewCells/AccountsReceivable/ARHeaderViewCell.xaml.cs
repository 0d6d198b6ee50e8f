using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.AccountsReceivable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARHeaderViewCell : ViewCell
    {
        /// <summary>
        /// One label and value of the AR's header details.
        /// </summary>
        public ARHeaderViewCell()
        {
            InitializeComponent();
        }
    }
}
