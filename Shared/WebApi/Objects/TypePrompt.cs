using System.Collections.Generic;

namespace Shared.WebApi.Objects
{
    /// <summary>
    /// One level of order type choice. A single item is taken without asking unless AlwaysShow.
    /// </summary>
    public class TypePrompt
    {
        public string Key { get; set; }

        public string Description { get; set; }

        public bool AlwaysShow { get; set; }

        public List<TypePromptItem> Items { get; set; } = new List<TypePromptItem>();
    }
}
