using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.Labels
{
    /// <summary>
    /// The XAML half of LinkLabel; its properties and constructor are in LinkLabel.cs.
    /// </summary>
    public partial class LinkLabel : Xamarin.Forms.Label
    {
    }
}
