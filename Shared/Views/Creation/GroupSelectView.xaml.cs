/*
 * Code-behind for a page that loads its XAML layout, hides the navigation bar, and binds to a
 * GroupViewModel built from the caller's arguments and this page's Navigation.
 */
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Architects;
using Shared.ViewModels.Creation;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Creation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupSelectView
    {
        public GroupSelectView(HeaderArchitect architect, string title, List<Group> groups, OnHeaderCreatedDelegate onHeaderCreated)
        {
            // Runs first so the XAML elements exist before the binding context is assigned.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new GroupViewModel(Navigation, architect, title, groups, onHeaderCreated);
        }
    }
}
