/*
 * Xamarin.Forms list cell whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace Shared.ViewCells.Sending {
    public partial class SendOrderViewCell : ViewCell {
        public SendOrderViewCell() {
            InitializeComponent();
        }
    }
}
