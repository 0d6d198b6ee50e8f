using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// One of an item tile's flag buttons (history, prebook and the like). Everything binds to
    /// its TileFlagButtonModel: Text, BackColor, ForeColor, BorderColor and the Command a tap runs.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TileFlagButton : Frame
    {
        public TileFlagButton()
        {
            InitializeComponent();
        }
    }
}
