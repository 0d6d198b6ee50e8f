using System;
using Xamarin.Forms;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// A message to read; Okay records when it was acknowledged.
    /// </summary>
    public class InstructionMessageViewModel : InstructionBaseViewModel
    {
        public InstructionMessageViewModel(INavigation navigation, Header header, Instruction instruction, bool keepAliveOnDone) : base(navigation, header, instruction, keepAliveOnDone)
        {
        }

        protected override void okayMethod()
        {
            complete(DateTime.Now.ToString());
        }
    }
}
