// Stand-in for Syncfusion's SfCarousel: Xamarin.Forms' CarouselView showing its items.
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    public class SfCarousel : CarouselView
    {
    }
}
