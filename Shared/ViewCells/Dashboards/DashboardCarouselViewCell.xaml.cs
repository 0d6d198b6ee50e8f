using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.ViewCells.Dashboards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardCarouselViewCell : ContentView
    {
        /// <summary>
        /// One carousel tile of a dashboard: its image with its text over it. The page adds the
        /// tap recognizer, so this is a view rather than a list cell.
        /// </summary>
        public DashboardCarouselViewCell()
        {
            InitializeComponent();
        }
    }
}
