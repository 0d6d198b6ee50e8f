// Stand-in for Plugin.Permissions: the device's answer comes from the platform part, which registers
// its IPermissions with DependencyService; without one, as in the plugin's portable build, it throws.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera, Storage }

    public enum PermissionStatus { Denied, Granted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current =>
            DependencyService.Get<IPermissions>() ?? throw new NotImplementedException("No platform IPermissions is registered.");
    }
}
