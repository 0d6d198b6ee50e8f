using System.Collections.Generic;

namespace Shared.Legacy.Objects
{
    /// <summary>
    /// A question activation asks: its answer is kept as the user property with this Key; a list
    /// prompt offers PromptItems.
    /// </summary>
    public class ActivatePrompt
    {
        public string Key { get; set; }

        /// <summary>
        /// "text", "pass", "list", "checkbox" or "user".
        /// </summary>
        public string Type { get; set; }

        public string Description { get; set; }

        public List<ActivatePromptItem> PromptItems { get; set; } = new List<ActivatePromptItem>();
    }
}
