using Shared.Legacy.Objects;
using Shared.Setup.Config;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// Answer to the activation calls: the supplier, the next prompt (null after the last), the
    /// result of the answers sent, the configuration, or a staff ID's description.
    /// </summary>
    public class ActivateResponseRev : Response
    {
        public ActivateResult Result { get; set; }

        public ActivatePrompt Prompt { get; set; }

        public SupplierConfiguration Supplier { get; set; }

        public ActivateConfiguration Configuration { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Stands for an answer that never came.
        /// </summary>
        public static ActivateResponseRev NullResponse()
        {
            return new ActivateResponseRev()
            {
                Status = 0,
                Message = "We were unable to receive a response from the activation services."
            };
        }
    }
}
