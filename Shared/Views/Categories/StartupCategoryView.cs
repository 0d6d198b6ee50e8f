/*
 * Builds a StartupCategoryViewModel from the same order, category set, categories and path given
 * to CategoryView, and binds it after the base constructor has run, so it is the page's final
 * binding context.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewModels.Categories;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Categories
{
    /// <summary>
    /// The category tree an order type opens when an order starts, with DONE to go on.
    /// </summary>
    public class StartupCategoryView : CategoryView
    {
        private StartupCategoryViewModel viewModel;

        /// <summary>
        /// Stores nothing itself: reads and writes go straight to the view model's OnDone.
        /// </summary>
        public OnDoneDelegate OnDone
        {
            get { return viewModel.OnDone; }
            set { viewModel.OnDone = value; }
        }

        public StartupCategoryView(global::Shared.Ordering.Auxiliary.Startup startup, Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(order, categorySet, categories, previous)
        {
            viewModel = new StartupCategoryViewModel(Navigation, startup, order, categorySet, categories, previous);
            BindingContext = viewModel;
        }
    }
}
