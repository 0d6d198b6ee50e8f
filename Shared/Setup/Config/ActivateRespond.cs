namespace Shared.Setup.Config
{
    /// <summary>
    /// The answer being given to the current activation prompt.
    /// </summary>
    public class ActivateRespond
    {
        /// <summary>
        /// The acknowledgement box of a checkbox prompt is ticked.
        /// </summary>
        public bool Acknowledged { get; set; }
    }
}
