namespace Shared.WebApi.Objects
{
    /// <summary>
    /// Describes a level of groups, e.g. "Select a route".
    /// </summary>
    public class GroupSet
    {
        public string Description { get; set; }
    }
}
