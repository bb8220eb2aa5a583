// Stand-in for Plugin.Permissions: the device's answers are the statuses it holds (Statuses, set by the host).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current => PermissionsImplementation.Current;
    }

    public partial class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The device side: what the user has granted, and answers when asked.</summary>
        public Dictionary<Permission, PermissionStatus> Statuses { get; } =
            new Dictionary<Permission, PermissionStatus> { [Permission.LocationWhenInUse] = PermissionStatus.Granted };

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(Statuses[permission]);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
            Task.FromResult(permissions.ToDictionary(p => p, p => Statuses[p]));
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { LocationWhenInUse }

    public enum PermissionStatus { Denied, Granted }
}
