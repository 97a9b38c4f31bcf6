// Stand-in for the Plugin.Permissions package: runtime permission checks answered by a settable device policy.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }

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
        public static IPermissions Current { get; set; } = new DevicePermissions();
    }

    public class DevicePermissions : IPermissions
    {
        private readonly Dictionary<Permission, PermissionStatus> _statuses = new Dictionary<Permission, PermissionStatus>();

        public static Func<Permission, PermissionStatus> Answer { get; set; } = permission => PermissionStatus.Granted;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (_statuses)
            {
                // A permission that has not been requested through this object reads as Unknown,
                // whatever the device allows. The real plugin asks the operating system instead.
                return Task.FromResult(_statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
            }
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                // The status comes from the static Answer delegate, which gives Granted unless
                // replaced, and no prompt is shown. The real plugin asks the operating system,
                // which may ask the user.
                var status = Answer(permission);
                lock (_statuses)
                {
                    _statuses[permission] = status;
                }
                results[permission] = status;
            }
            return Task.FromResult(results);
        }
    }
}
