using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// The items of one category (or a substitute), added to the order as they are tapped.
    /// Without allowAdd the list only shows them; returnOnDone drops every list page on Done.
    /// </summary>
    public class CategoryItemListViewModel : ItemListViewModel
    {
        private Category category;
        private bool allowAdd;

        public override string SecondaryHeaderDisplayString => category?.Description ?? category?.ID;

        public CategoryItemListViewModel(INavigation navigation, Order order, Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails, bool allowAdd, bool returnOnDone) : base(navigation, order, itemSetDisplay, itemDetails)
        {
            this.category = category;
            this.allowAdd = allowAdd;
            this.returnOnDone = returnOnDone;
        }

        protected override void itemTappedMethod(object obj)
        {
            if (allowAdd)
            {
                base.itemTappedMethod(obj);
            }
        }
    }
}
