/*
 * A CategoryView bound to a ReadOnlyCategoryViewModel. The page's OnDone and OnBack forward
 * straight to that view model, so a handler set on the page is the one the view model invokes.
 */
using System.Collections.Generic;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewModels.Categories;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Categories
{
    /// <summary>
    /// The category tree for browsing only (view history); its item lists are read-only.
    /// </summary>
    public class ReadOnlyCategoryView : CategoryView
    {
        private ReadOnlyCategoryViewModel viewModel;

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
        /// viewModel stays null until after the base constructor returns, so the delegate
        /// properties only work once construction is done.
        /// </summary>
        public ReadOnlyCategoryView(Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(order, categorySet, categories, previous)
        {
            viewModel = new ReadOnlyCategoryViewModel(Navigation, order, categorySet, categories, previous);
            BindingContext = viewModel;
        }
    }
}
