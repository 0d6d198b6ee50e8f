namespace Shared.Legacy.Enums
{
    /// <summary>
    /// The configured offline mode as the legacy settings read it.
    /// </summary>
    public enum OfflineMode
    {
        ALWAYS,
        TOGGLE,
        NEVER
    }
}
