using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryViewCell : ViewCell
    {
        /// <summary>
        /// One past order of the item: date, order or invoice, note and quantity.
        /// </summary>
        public HistoryViewCell()
        {
            InitializeComponent();
        }
    }
}
