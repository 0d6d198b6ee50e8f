using Shared.Ordering.Auxiliary;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Instrucitons
{
    /// <summary>
    /// One instruction of a header: its answer and, while unanswered, its alert (required) or
    /// warning mark. It wraps the header's own instruction, so answers land on the header.
    /// </summary>
    public class InstructionViewCellModel : BaseViewCellModel
    {
        public Instruction Instruction { get; private set; }

        public InstructionViewCellModel(Instruction instruction)
        {
            Instruction = instruction;
        }

        private bool isCheckbox => (Instruction.Type ?? "").ToLower() == "checkbox";

        public string Description => Instruction.Description;

        public string Value
        {
            get
            {
                if (isCheckbox)
                {
                    return Instruction.Value == "1" ? "Yes" : "No";
                }

                return Instruction.Value ?? "";
            }
        }

        /// <summary>
        /// An unticked checkbox counts as unanswered.
        /// </summary>
        private bool answered => Instruction.Answered;

        public bool AlertVisible => Instruction.Required && !answered;

        public bool WarningVisible => !AlertVisible && Instruction.Warning && !answered;

        public ImageSource Icon
        {
            get
            {
                if (isCheckbox)
                {
                    return ImageSource.FromResource(answered ? "Shared.Resources.Images.circle_done.png" : "Shared.Resources.Images.circle_empty.png");
                }

                return ImageSource.FromResource("Shared.Resources.Images.circle_next.png");
            }
        }
    }
}
