using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Items;
using Shared.Views.Ordering.Details;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// The items of a category for browsing only (view history): a tap opens the item's detail,
    /// which a locked order keeps read-only.
    /// </summary>
    public class ReadOnlyCategoryItemListViewModel : ItemListViewModel
    {
        private Category category;

        public override bool ShowDoneButton => false;

        public override string SecondaryHeaderDisplayString => category.Description ?? category.ID;

        public ReadOnlyCategoryItemListViewModel(INavigation navigation, Order order, Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails) : base(navigation, order, itemSetDisplay, itemDetails)
        {
            this.category = category;
        }

        protected override async void itemTappedMethod(object obj)
        {
            var item = (obj as ItemViewCellModel)?.Item;

            if (item?.Details == null)
            {
                return;
            }

            await navigation.PushAsync(new DetailView(order, item), false);
        }
    }
}
