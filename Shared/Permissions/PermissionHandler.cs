using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Shared.Permissions
{
    /// <summary>
    /// Asks once, before activation, for what scanning and offline data need: the camera and
    /// storage.
    /// </summary>
    public class PermissionHandler
    {
        private static readonly Permission[] required = { Permission.Camera, Permission.Storage };

        /// <summary>
        /// Only the permissions not yet granted are requested; a refusal is left as it is, and the
        /// features that need it check again when used.
        /// </summary>
        public async Task CheckAndPrompt()
        {
            var missing = new List<Permission>();

            foreach (var permission in required)
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);

                if (status != PermissionStatus.Granted)
                {
                    missing.Add(permission);
                }
            }

            if (missing.Count > 0)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(missing.ToArray());
            }
        }
    }
}
