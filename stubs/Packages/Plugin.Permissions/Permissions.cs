// Stand-in for Plugin.Permissions: every permission asked for is granted.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
	public enum Permission { Location, LocationWhenInUse, Notifications, Storage }

	public enum PermissionStatus { Granted }

	public interface IPermissions
	{
		Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
	}
}

namespace Plugin.Permissions
{
	public static class CrossPermissions
	{
		public static IPermissions Current => PermissionsImplementation.Current;
	}

	public class PermissionsImplementation : IPermissions
	{
		public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

		/// <summary>
		/// Grants all without asking, unlike the plugin, which prompts the user.
		/// </summary>
		public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
			Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));

		public void OnRequestPermissionsResult(int requestCode, string[] permissions, Array grantResults) { }
	}
}
