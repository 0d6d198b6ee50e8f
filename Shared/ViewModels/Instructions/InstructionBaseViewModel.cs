using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Base;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Instructions
{
    /// <summary>
    /// Base of the pages that answer one instruction of a header: its description, and Okay
    /// storing the answer in the instruction and saving the header. Unless kept alive, the page
    /// closes once the answer is stored.
    /// </summary>
    public abstract class InstructionBaseViewModel : BaseViewModel
    {
        protected Header header;
        protected Instruction instruction;
        private bool keepAliveOnDone;

        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }

        public string Description => instruction.Description;

        public TapCommand OkayCommand { get; set; }

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                var customer = header.Customers.FirstOrDefault();
                return customer != null ? customer.DisplayName : base.PrimaryHeaderDisplayString;
            }
        }

        public override string SecondaryHeaderDisplayString => "INSTRUCTION";

        protected InstructionBaseViewModel(INavigation navigation, Header header, Instruction instruction, bool keepAliveOnDone) : base(navigation)
        {
            this.header = header;
            this.instruction = instruction;
            this.keepAliveOnDone = keepAliveOnDone;

            OkayCommand = new TapCommand(okayMethod, 500);
        }

        /// <summary>
        /// Stores the page's answer or, when there is none yet, leaves the page open.
        /// </summary>
        protected abstract void okayMethod();

        /// <summary>
        /// A locked header keeps its answers; the page only closes.
        /// </summary>
        protected void complete(string value)
        {
            if (!header.Locked)
            {
                instruction.Value = value;
                header.Save(true);
            }

            OnDone?.Invoke(instruction);

            if (!keepAliveOnDone)
            {
                navigation.PopAsync(false);
            }
        }

        public override void BackMethod()
        {
            OnBack?.Invoke();
            base.BackMethod();
        }
    }
}
