/*
 * Builds a page with no navigation bar whose bindings come from a TypeViewModel holding this
 * page's navigation, the architect, the prompt and the header-created callback.
 */
using Shared.Ordering.Headers.Architects;
using Shared.ViewModels.Creation;
using Shared.WebApi.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Creation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TypeSelectView : Controls.Pages.ELRANEXContentPage
    {
        public TypeSelectView(HeaderArchitect architect, TypePrompt prompt, Delegates.Delegates.OnHeaderCreatedDelegate onHeaderCreated)
        {
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);
            
            // The view model gets this page's Navigation, so any page it pushes or pops happens on
            // this page's stack.
            BindingContext = new TypeViewModel(Navigation, architect, prompt, onHeaderCreated);
        }
    }
}
