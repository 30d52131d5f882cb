/*
 * Wraps the cross-platform permissions plugin in static helpers: each Check method reads one
 * permission's current status and, if it isn't granted, asks the user once, returning true only
 * when the final status is Granted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Keeps every member from being stripped by the Xamarin linker.
    /// </summary>
    [Preserve(AllMembers = true)]
	public class PermissionsService
    {
		/// <summary>
		/// The private constructor stops instances from being made, so callers use only the static
		/// methods.
		/// </summary>
		private PermissionsService()
		{
		}

		public static async Task<PermissionStatus> GetPermissionStatusAsync(Permission permission)
		{
            return await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
		}

		public static async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(Permission[] permissions)
		{
			return await CrossPermissions.Current.RequestPermissionsAsync(permissions);
		}

		public static async Task<bool> CheckForLocationPermissionsAsync()
		{
			return await CheckForPermissionsAsync(Permission.Location);
		}

		public static async Task<bool> CheckForStoragePermissionsAsync()
		{
			return await CheckForPermissionsAsync(Permission.Storage);
		}

		public static async Task<bool> CheckForPhotoPermissionsAsync()
		{
			return await CheckForPermissionsAsync(Permission.Photos);
		}

		private static async Task<bool> CheckForPermissionsAsync(Permission permission)
		{
			PermissionStatus status = await GetPermissionStatusAsync(permission);

			// Any status other than Granted, such as Denied or Unknown, leads to exactly one
			// request.
			if (status != PermissionStatus.Granted)
			{
				//User didn't grant permission on the first time, request again
				Dictionary<Permission, PermissionStatus> permissionStatusResults = await RequestPermissionsAsync(new Permission[] { permission });
				// If the result has no entry for this permission, status keeps its checked,
				// non-granted value, so the method returns false.
				if (permissionStatusResults.ContainsKey(permission))
					status = permissionStatusResults[permission];
			}

			return status == PermissionStatus.Granted;
		}
    }
}
