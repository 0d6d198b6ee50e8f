/*
 * Builds an instruction page that hides the navigation bar and binds to a view model made from the
 * page's navigation, the header, the instruction and the keep-alive flag, then relays the view
 * model's back and done callbacks to this page's own handlers.
 */
using Shared.Delegates;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.Views.Instructions.Interfaces;
using Shared.ViewModels.Instructions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionButtonView : IInstructionView
    {

        public Shared.Delegates.Delegates.OnDoneDelegate OnDone { get; set; }
        public Shared.Delegates.Delegates.OnBackDelegate OnBack { get; set; }

        /// <summary>
        /// Returns the view itself as the page to display.
        /// </summary>
        public ContentPage Page { get { return this; } }

        public InstructionButtonView(Header header, Instruction instruction, bool keepAliveOnDone)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The lambdas read OnBack and OnDone only when called, so callers may assign them
            // after construction; while unset, a callback does nothing.
            var vm = new InstructionButtonViewModel(Navigation, header, instruction, keepAliveOnDone)
            {
                OnBack = () => { OnBack?.Invoke(); },
                OnDone = (obj) => { OnDone?.Invoke(obj); }
            };

            BindingContext = vm;
        }
    }
}
