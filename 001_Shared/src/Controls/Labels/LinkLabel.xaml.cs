using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Labels
{
    public partial class Label : Xamarin.Forms.Label
    {
        /// <summary>
        /// Within this namespace, LinkLabel's base Label resolves to this class.
        /// </summary>
        public Label()
        {
        }
    }
}
