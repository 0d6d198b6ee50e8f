/*
 * A Grid-based tile whose layout is defined entirely in its compiled XAML, with no code-behind
 * logic.
 */
using System.ComponentModel;
using Shared.Controls.Panels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.HeaderTiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderTile : Grid, INotifyPropertyChanged
    {
        public OrderTile()
        {
            // Builds the XAML-declared children; any x:Name fields stay null until this returns.
            InitializeComponent();
        }
    }
}
