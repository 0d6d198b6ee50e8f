namespace Shared.Legacy.Objects
{
    /// <summary>
    /// One choice of a list prompt.
    /// </summary>
    public class ActivatePromptItem
    {
        public string Abbrev { get; set; }

        public string Description { get; set; }
    }
}
