/*
 * Code-behind for a page that hides its navigation bar and binds to a CustomerViewModel built from
 * the page's Navigation, the header architect, the customer list and the header-created callback.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Architects;

using Shared.ViewModels.Creation;
using Shared.Views.Creation;
using static Shared.Delegates.Delegates;


namespace Shared.Views.Creation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerSelectView : Shared.Controls.Pages.ELRANEXContentPage
	{     
        public CustomerSelectView(HeaderArchitect architect, List<Customer> customers, OnHeaderCreatedDelegate onHeaderCreated)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);     
            // The view model gets this page's Navigation object, not a global one.
            BindingContext = new CustomerViewModel(Navigation, architect, customers, onHeaderCreated);      
        }
	}
}
