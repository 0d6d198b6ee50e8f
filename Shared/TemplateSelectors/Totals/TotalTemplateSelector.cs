using Xamarin.Forms;
using Shared.ViewCellModels.Totals;
using Shared.ViewCells.Totals;

namespace Shared.TemplateSelectors.Totals
{
    /// <summary>
    /// Section headings get the heading cell, every other total the label and value cell.
    /// </summary>
    public class TotalTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate headerTemplate = new DataTemplate(typeof(TotalHeaderViewCell));
        private readonly DataTemplate entryTemplate = new DataTemplate(typeof(TotalEntryViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is TotalHeaderViewCellModel ? headerTemplate : entryTemplate;
        }
    }
}
