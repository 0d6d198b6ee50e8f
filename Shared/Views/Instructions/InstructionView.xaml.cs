using Shared.Controls.Pages;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Creation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Instructions
{
    /// <summary>
    /// Lists a header's instructions with their answers; a survey replaces the view model with a
    /// SurveyViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionView : ELRANEXContentPage
    {
        public OnDoneDelegate OnDone { get; set; }

        public InstructionView(Header header)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Read at call time, so a handler assigned after construction still runs.
            BindingContext = new InstructionViewModel(Navigation, header)
            {
                OnDone = (obj) => OnDone?.Invoke(obj)
            };
        }
    }
}
