using System;
using System.IO;
using SignaturePad.Forms;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// A signature, kept with the instruction as base64 PNG text. Complete with an empty pad
    /// asks for the signature and stays open.
    /// </summary>
    public class InstructionSignatureViewModel : InstructionBaseViewModel
    {
        private SignaturePadView signaturePad;

        public InstructionSignatureViewModel(INavigation navigation, Header header, Instruction instruction, SignaturePadView signaturePad, bool keepAliveOnDone) : base(navigation, header, instruction, keepAliveOnDone)
        {
            this.signaturePad = signaturePad;
        }

        protected override async void okayMethod()
        {
            if (signaturePad.IsBlank)
            {
                await DisplayAlert("Signature", "Please sign before completing.", "Okay");
                return;
            }

            using (var image = await signaturePad.GetImageStreamAsync(SignatureImageFormat.Png))
            using (var bytes = new MemoryStream())
            {
                image.CopyTo(bytes);
                complete(Convert.ToBase64String(bytes.ToArray()));
            }
        }
    }
}
