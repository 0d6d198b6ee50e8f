/*
 * Device appearance returned by IEnvironment.GetOperatingSystemTheme, either light or dark.
 */
namespace Shared.ServiceInterfaces
{
    public enum Theme
    {
        Light,
        Dark
    }
}
