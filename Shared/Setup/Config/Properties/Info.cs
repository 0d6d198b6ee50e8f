namespace Shared.Setup.Config.Properties
{
    /// <summary>
    /// A key and value the configuration gives back for the user.
    /// </summary>
    public class Info
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
