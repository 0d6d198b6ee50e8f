/*
 * Maps an instruction's type text, ignoring case, to the view that asks it, and hands the header,
 * the instruction and keepAliveOnDone to that view unchanged. Any other type gives null, so
 * callers must check the result before showing it.
 */
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Base;
using Shared.Views.Instructions;
using Shared.Views.Instructions.Interfaces;

namespace Shared.Ordering.Factories
{
    /// <summary>
    /// Makes the page that asks an instruction, by its type; null for a type with no page.
    /// </summary>
    public class InstructionViewFactory
    {
        public IInstructionView Create(Header header, Instruction instruction, bool keepAliveOnDone = true)
        {
            // A null Type becomes empty text, which matches no case and falls through to the null
            // return instead of throwing; "Date" and "DATE" both match "date".
            switch ((instruction.Type ?? "").ToLower())
            {
                case "button":
                    return new InstructionButtonView(header, instruction, keepAliveOnDone);
                case "checkbox":
                    return new InstructionCheckBoxView(header, instruction, keepAliveOnDone);
                case "date":
                    return new InstructionDateView(header, instruction, keepAliveOnDone);
                case "message":
                    return new InstructionMessageView(header, instruction, keepAliveOnDone);
                case "pdf":
                    return new InstructionPDFView(header, instruction, keepAliveOnDone);
                case "signature":
                    return new InstructionSignatureView(header, instruction, keepAliveOnDone);
            }
            return null;
        }
    }
}
