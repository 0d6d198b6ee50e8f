/*
 * A CategoryView bound to an OrderCategoryViewModel built from the same arguments as the base
 * page. OnDone and OnBack only pass through to that view model, so callers can set them on the
 * page itself.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewModels.Categories;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Categories
{
    /// <summary>
    /// The category tree while editing an order: drill down, search, select several and add
    /// their items.
    /// </summary>
    public class OrderCategoryView : CategoryView
    {
        private OrderCategoryViewModel viewModel;

        public OnDoneDelegate OnDone
        {
            get { return viewModel.OnDone; }
            set { viewModel.OnDone = value; }
        }

        public OnBackDelegate OnBack
        {
            get { return viewModel.OnBack; }
            set { viewModel.OnBack = value; }
        }

        /// <summary>
        /// OnDone and OnBack read viewModel, so they cannot be used before this body assigns it.
        /// </summary>
        public OrderCategoryView(Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(order, categorySet, categories, previous)
        {
            viewModel = new OrderCategoryViewModel(Navigation, order, categorySet, categories, previous);
            BindingContext = viewModel;
        }
    }
}
