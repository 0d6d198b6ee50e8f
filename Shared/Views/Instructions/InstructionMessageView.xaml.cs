/*
 * Creates a page without a navigation bar and binds it to an InstructionMessageViewModel built
 * from the header, instruction and keep-alive flag. The model's back and done callbacks are
 * relayed to the page's own OnBack and OnDone delegates.
 */
using Shared.Controls.Pages;
using Shared.Delegates;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Instructions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Shared.Views.Instructions.Interfaces;
using static Shared.Delegates.Delegates;

namespace Shared.Views.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionMessageView : ELRANEXContentPage, IInstructionView
    {
        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }
        /// <summary>
        /// Returns the view itself typed as a ContentPage.
        /// </summary>
        public ContentPage Page 
        {   get 
            {
                return this;
            }
        }

        public InstructionMessageView(Header header, Instruction instruction, bool keepAliveOnDone)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            var vm = new InstructionMessageViewModel(Navigation, header, instruction, keepAliveOnDone);
            BindingContext = vm;
            // These lambdas read OnBack and OnDone only when the model fires, so handlers assigned
            // after construction still receive the events. If no handler is set, the
            // null-conditional call does nothing.
            vm.OnBack = () => OnBack?.Invoke();
            vm.OnDone = (obj) => OnDone?.Invoke(obj);
        }
    }
}
