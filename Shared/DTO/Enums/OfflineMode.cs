namespace AirServices.DTO.Enums
{
    /// <summary>
    /// The configured offline mode: never offline, always offline, or switched by the user.
    /// </summary>
    public enum OfflineMode
    {
        False,
        True,
        Toggle
    }
}
