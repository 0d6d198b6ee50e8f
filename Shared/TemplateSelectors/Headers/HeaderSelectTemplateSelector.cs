using Xamarin.Forms;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Headers;
using Shared.ViewCells.Headers;

namespace Shared.TemplateSelectors.Headers
{
    /// <summary>
    /// Cell for each row of the send selection list: the AR cell for an AR, the order cell for any other header.
    /// </summary>
    public class HeaderSelectTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate arTemplate = new DataTemplate(typeof(ARSelectViewCell));
        private readonly DataTemplate orderTemplate = new DataTemplate(typeof(OrderSelectViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return (item as HeaderViewCellModel)?.Header is AR ? arTemplate : orderTemplate;
        }
    }
}
