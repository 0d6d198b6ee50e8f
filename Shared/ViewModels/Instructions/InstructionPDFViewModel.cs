using System;
using System.IO;
using Xamarin.Forms;
using Shared.Controls.Views;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Documents;
using Shared.Ordering.Headers.Base;
using Shared.ServiceInterfaces;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// A PDF document to read, named by the instruction parameter's Url; Complete records when it
    /// was read. Devices too old for the PDF viewer show it in a PDFWebView added to the grid.
    /// </summary>
    public class InstructionPDFViewModel : InstructionBaseViewModel
    {
        private DocumentViewer document;

        public Stream DocumentStream => document.Stream;

        public InstructionPDFViewModel(INavigation navigation, Header header, Instruction instruction, Grid grid, bool keepAliveOnDone) : base(navigation, header, instruction, keepAliveOnDone)
        {
            document = new DocumentViewer(instruction.InstructionParameter.Url);

            if (DependencyService.Get<IDevice>().SDK < 21)
            {
                // DocumentViewer keeps the document as local.pdf in the files folder. The view is
                // added once it is stored, as PDFWebView's renderer loads the Uri it starts with.
                document.OnLoadComplete += (s, e) =>
                {
                    var webView = new PDFWebView() { Uri = DependencyService.Get<IFileSystem>().Path + "/local.pdf" };
                    Grid.SetRow(webView, 1);
                    Grid.SetColumnSpan(webView, 2);
                    grid.Children.Add(webView);
                };
            }
            else
            {
                document.OnLoadComplete += (s, e) => NotifyPropertyChanged(nameof(DocumentStream));
            }
        }

        protected override void okayMethod()
        {
            complete(DateTime.Now.ToString());
        }
    }
}
