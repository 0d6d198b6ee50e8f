using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// The items of a category while an order starts; DONE hands the startup on to whoever
    /// opened the startup lists.
    /// </summary>
    public class StartupItemListViewModel : ItemListViewModel
    {
        private global::Shared.Ordering.Auxiliary.Startup startup;
        private Category category;

        public override string SecondaryHeaderDisplayString => category.Description ?? category.ID;

        public StartupItemListViewModel(INavigation navigation, global::Shared.Ordering.Auxiliary.Startup startup, Category category, Order order, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails) : base(navigation, order, itemSetDisplay, itemDetails)
        {
            this.startup = startup;
            this.category = category;
        }

        protected override void doneMethod()
        {
            commit();

            OnDone?.Invoke(startup);
        }
    }
}
