/*
 * Shows an instruction on a page without a navigation bar. The constructor builds a view model
 * from the header, the instruction and the grid, and binds it to the page. It then relays the view
 * model's back and done callbacks to this page's own delegates.
 */
using static Shared.Delegates.Delegates;
using Shared.ServiceInterfaces;
using Shared.ViewModels.Instructions;
using Shared.Views.Instructions.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Views.Instructions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionPDFView : Shared.Controls.Pages.ELRANEXContentPage, IInstructionView
    {
        #region Delegates
        
        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }

        #endregion
        public Xamarin.Forms.ContentPage Page => this;
        
        public InstructionPDFView(Shared.Ordering.Headers.Base.Header header, Shared.Ordering.Auxiliary.Instruction instruction, bool keepAliveOnDone)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // If the device doesn't support the SDK for displaying pdfs, remove the viewer from the view
            if(DependencyService.Get<IDevice>().SDK < 21)
            {
                // The view model gets gridView only after this removal, so on these devices it
                // sees a grid without the viewer.
                gridView.Children.Remove(pdfViewerControl);
            }

            var viewModel = new InstructionPDFViewModel(Navigation, header, instruction, gridView, keepAliveOnDone);
            BindingContext = viewModel;

            // The lambdas read OnBack and OnDone when they run, so handlers assigned after
            // construction are still called, and null handlers are skipped.
            viewModel.OnBack = new OnBackDelegate( () => 
            {
                OnBack ?.Invoke();
            });

            viewModel.OnDone = new OnDoneDelegate((obj) =>
            {
                OnDone ?.Invoke(obj);
            });
        }   
    }
}
