using Xamarin.Forms;

namespace Shared.Controls.Effects
{
    /// <summary>
    /// Tints an image with one colour; the platform effect "ELRANEX.TintImageEffect" draws it.
    /// </summary>
    public class TintImage : RoutingEffect
    {
        public Color TintColor { get; private set; }

        public TintImage(Color color) : base("ELRANEX.TintImageEffect")
        {
            TintColor = color;
        }
    }
}
