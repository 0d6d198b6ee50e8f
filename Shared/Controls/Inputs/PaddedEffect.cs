using Xamarin.Forms;

namespace Shared.Controls.Inputs
{
    /// <summary>
    /// Inner padding for an Entry, in device-independent units; the Android entry renderer
    /// applies it.
    /// </summary>
    public class PaddedEffect : RoutingEffect
    {
        public double PaddingLeft { get; set; }
        public double PaddingTop { get; set; }
        public double PaddingRight { get; set; }
        public double PaddingBottom { get; set; }

        public PaddedEffect() : base("ELRANEX.PaddedEffect")
        {
        }
    }
}
