using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Instructions;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Instructions
{
    /// <summary>
    /// Displays the instruction
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionSignatureView : Shared.Controls.Pages.ELRANEXContentPage, Interfaces.IInstructionView
    {
        /// <summary>
        /// <see cref="IInstructionView.OnDone"/>
        /// </summary>
        public Shared.Delegates.Delegates.OnDoneDelegate OnDone { get; set; }

        /// <summary>
        /// <see cref="IInstructionView.OnBack"/>
        /// </summary>
        public Shared.Delegates.Delegates.OnBackDelegate OnBack { get; set; }

        /// <summary>
        /// <see cref="IInstructionView.Page"/>
        /// </summary>
        public Xamarin.Forms.ContentPage Page => this;

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="header">The current header instance</param>
        /// <param name="instruction">The instruction of which to display</param>
        /// <param name="keepAliveOnDone">If true, the call to OnDone() won't remove this instance from the stack</param>
        public InstructionSignatureView(Header header, Instruction instruction, bool keepAliveOnDone): base()
        {
            // Must run first; the named controls are null until it does.
            InitializeComponent();

            // The page draws its own header row, so the platform navigation bar is hidden.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // The view model receives the live signature pad, so it must be built after
            // InitializeComponent has created signatureView.
            var viewmodel = new InstructionSignatureViewModel(Navigation, header, instruction, signatureView, keepAliveOnDone);
            BindingContext = viewmodel;
            // The lambdas read this page's OnBack and OnDone when invoked, so handlers assigned
            // after construction are still reached.
            viewmodel.OnBack = () =>
            {
                // A null OnBack or OnDone makes the call a no-op.
                OnBack?.Invoke();
            };
            viewmodel.OnDone = (obj) =>
            {
                OnDone?.Invoke(obj);
            };
        }
    }
}
