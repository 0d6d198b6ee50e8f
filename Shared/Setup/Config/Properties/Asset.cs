namespace Shared.Setup.Config.Properties
{
    /// <summary>
    /// A file the configuration names (logo, sounds), downloaded into the files folder.
    /// </summary>
    public class Asset
    {
        public string Key { get; set; }

        public string FileName { get; set; }

        public string Url { get; set; }
    }
}
