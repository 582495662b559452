// Stand-in for the Plugin.Permissions package (not served here): runtime permission checks. This stand-in
// phone has every permission the app asks for, so each answers Granted, except the location status,
// which a host or test may set (CrossPermissions.LocationStatus).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Location,
        Sms
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        static readonly Lazy<IPermissions> _current = new Lazy<IPermissions>(() => new GrantedPermissions());

        public static IPermissions Current => _current.Value;

        /// <summary>What the phone answers for Location; Granted unless set otherwise.</summary>
        public static PermissionStatus LocationStatus { get; set; } = PermissionStatus.Granted;
    }

    class GrantedPermissions : IPermissions
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            var status = permission == Permission.Location ? CrossPermissions.LocationStatus : PermissionStatus.Granted;
            Console.WriteLine("[permission] " + permission + " " + status);
            return Task.FromResult(status);
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            // Nothing was ever refused, so there is nothing to explain.
            return Task.FromResult(false);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            Console.WriteLine("[permission] request " + string.Join(", ", permissions ?? new Permission[0]));
            var results = (permissions ?? new Permission[0]).Distinct().ToDictionary(p => p, p => p == Permission.Location ? CrossPermissions.LocationStatus : PermissionStatus.Granted);
            return Task.FromResult(results);
        }
    }
}
