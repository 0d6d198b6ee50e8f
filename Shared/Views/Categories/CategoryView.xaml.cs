/*
 * Code-behind for a XAML page that, when a subclass constructs it, loads its markup and hides the
 * navigation bar.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Ordering.Headers;
using Shared.Ordering.Auxiliary;

using Shared.Controls.Buttons;
using Shared.Controls.Images;
using Shared.Controls.Panels;
using Shared.ViewCells.Categories;
using Shared.Controls.Pages;

namespace Shared.Views.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryView : ELRANEXContentPage
    {
        protected void Initialize() { }

        /// <summary>
        /// Being protected, this constructor can only be reached from derived page types.
        /// </summary>
        protected CategoryView(Order order,
                            CategorySet categorySet,
                            List<Category> categories,
                            List<Category> previous = null)
        {
            // Named elements from the paired XAML exist only after this call.
            InitializeComponent();
            // Takes effect when this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
