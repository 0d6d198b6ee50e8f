/*
 * Builds an InstructionDateViewModel from the header and instruction, binds it to the page, and
 * relays the view model's back and done callbacks to handlers the host sets on the page.
 */
using Shared.Controls.Buttons;
using Shared.Controls.Pages;
using static Shared.Delegates.Delegates;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Instructions;
using Shared.Views.Instructions.Interfaces;
using Shared.Controls.Panels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionDateView : ELRANEXContentPage, IInstructionView
    {
        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }
        /// <summary>
        /// Returns the page itself, so holders of IInstructionView can use it as a ContentPage.
        /// </summary>
        public ContentPage Page => this;

        public InstructionDateView(Header header, Instruction instruction, bool keepAliveOnDone)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // The lambdas read OnBack and OnDone only when invoked, so handlers assigned after
            // construction still fire; if none is set, the call does nothing.
            var viewModel = new InstructionDateViewModel(Navigation, header, instruction, keepAliveOnDone)
            {
                OnBack = () => OnBack?.Invoke(),
                OnDone = obj => OnDone?.Invoke(obj)
            };
            BindingContext = viewModel;
        }
    }
}
