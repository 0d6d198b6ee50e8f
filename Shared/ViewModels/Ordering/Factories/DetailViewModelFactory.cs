using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Enums;
using Shared.Ordering.Headers;

namespace Shared.ViewModels.Ordering.Factories
{
    /// <summary>
    /// Picks the detail screen's view model from the order's header type: the two-count detail
    /// for the multiple-quantity types, the single-quantity detail for the others.
    /// </summary>
    public class DetailViewModelFactory
    {
        private Order order;

        public DetailViewModelFactory(Order order)
        {
            this.order = order;
        }

        public DetailViewModel Create(INavigation navigation, Item item, bool postLookupPopUp = false)
        {
            switch (new ParameterReader(order.Parameters).TypeOfHeader)
            {
                case TypeOfHeader.MultipleQty:
                case TypeOfHeader.ParMultipleQty:
                    return new MultipleQtyDetailViewModel(navigation, order, item, postLookupPopUp);
                default:
                    return new DetailViewModel(navigation, order, item, postLookupPopUp);
            }
        }
    }
}
