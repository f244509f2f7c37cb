/*
 * Asks Plugin.Permissions for the permission on every call and returns true only when the returned
 * status map holds Granted for it; an absent entry gives false.
 */
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace FenroRio.Services.NativeApiAccess
{
    public static class PermissionService
    {
        public static async Task<bool> CheckPermission(Permission permission, bool requestIfNeeded = false)
        {
            var result = await CrossPermissions.Current.RequestPermissionsAsync(permission);
            return result.TryGetValue(permission, out var status) && status == PermissionStatus.Granted;
        }
    }
}
