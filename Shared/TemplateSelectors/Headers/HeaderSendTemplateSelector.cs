using Xamarin.Forms;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Headers;
using Shared.ViewCells.Sending;

namespace Shared.TemplateSelectors.Headers
{
    /// <summary>
    /// Cell for each row of the multiple-send list: the AR cell for an AR, the order cell for any other header.
    /// </summary>
    public class HeaderSendTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate arTemplate = new DataTemplate(typeof(SendARViewCell));
        private readonly DataTemplate orderTemplate = new DataTemplate(typeof(SendOrderViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return (item as HeaderViewCellModel)?.Header is AR ? arTemplate : orderTemplate;
        }
    }
}
