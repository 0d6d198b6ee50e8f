using System.Threading.Tasks;

namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// The device's light or dark theme.
    /// </summary>
    public interface IEnvironment
    {
        Task<Theme> GetOperatingSystemTheme();
    }
}
