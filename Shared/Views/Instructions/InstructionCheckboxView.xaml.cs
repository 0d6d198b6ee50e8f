/*
 * Shows one instruction through an InstructionCheckBoxViewModel and forwards the view model's back
 * and done callbacks to the handlers a caller assigns to this page's OnBack and OnDone.
 */
using Shared.Delegates;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Instructions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionCheckBoxView : Controls.Pages.ELRANEXContentPage, Interfaces.IInstructionView
    {
        public Delegates.Delegates.OnDoneDelegate OnDone { get; set; }
        public Delegates.Delegates.OnBackDelegate OnBack { get; set; }

        public ContentPage Page => this;
        public InstructionCheckBoxView(Header header, Instruction instruction, bool keepAliveOnDone)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            InstructionCheckBoxViewModel vm = new InstructionCheckBoxViewModel(Navigation, header, instruction, keepAliveOnDone);
            BindingContext = vm;

            // These lambdas read OnBack and OnDone only when they run, so handlers set after
            // construction still fire; if a handler is unset, nothing happens.
            vm.OnBack = () =>
            {
                OnBack?.Invoke();
            };

            vm.OnDone = new Delegates.Delegates.OnDoneDelegate((obj) =>
            {
                OnDone?.Invoke(obj);
            });
        }
    }
}
