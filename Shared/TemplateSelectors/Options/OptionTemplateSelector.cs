using Xamarin.Forms;
using Shared.ViewCellModels.Options;
using Shared.ViewCells.Options;

namespace Shared.TemplateSelectors.Options
{
    /// <summary>
    /// An item's options: the substitute line only shows what the item replaced; every other
    /// option gets the cell that opens its editor.
    /// </summary>
    public class OptionTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate readOnlyTemplate = new DataTemplate(typeof(OptionReadOnlyViewCell));
        private readonly DataTemplate optionTemplate = new DataTemplate(typeof(OptionViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return (item as OptionViewCellModel)?.Option.Type == "substitute" ? readOnlyTemplate : optionTemplate;
        }
    }
}
