using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.HeaderTiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ARTile : Grid
    {
        /// <summary>
        /// The AR counterpart of OrderTile: labels bind to the inherited BindingContext (the AR's
        /// cell model), whose ExtraDisplay carries the amount paid.
        /// </summary>
        public ARTile()
        {
            InitializeComponent();
        }
    }
}
