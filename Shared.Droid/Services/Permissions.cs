/*
 * Maps plugin permissions to Android manifest names, checks them with CheckSelfPermission and asks
 * for them through the shared activity. RequestPermissionsAsync stores a pending task and the
 * requested list. The activity's result callback must be passed to OnRequestPermissionsResult,
 * which builds one status per requested permission and completes that task. Only one request is
 * tracked at a time, and a new request replaces the pending one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Shared.Droid.Services
{
	/// <summary>
	/// Plugin.Permissions' Android part: checks the app's manifest permissions and asks the user
	/// through the activity, which hands the answer back to OnRequestPermissionsResult.
	/// </summary>
	public class Permissions : IPermissions
	{
		const int RequestCode = 25;
		TaskCompletionSource<Dictionary<Permission, PermissionStatus>> pending;
		Permission[] requested;

		static string[] ManifestNames(Permission permission)
		{
			switch (permission)
			{
				case Permission.Camera: return new[] { Manifest.Permission.Camera };
				case Permission.Storage: return new[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };
				// An unmapped permission has no manifest names, so All over the empty list reports
				// it as Granted.
				default: return new string[0];
			}
		}

		public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
		{
			var context = Android.App.Application.Context;
			var granted = ManifestNames(permission).All(name => context.CheckSelfPermission(name) == AndroidPermission.Granted);
			return Task.FromResult(granted ? PermissionStatus.Granted : PermissionStatus.Denied);
		}

		public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
		{
			pending = new TaskCompletionSource<Dictionary<Permission, PermissionStatus>>();
			requested = permissions;
			SharedActivity.Instance.RequestPermissions(permissions.SelectMany(ManifestNames).Distinct().ToArray(), RequestCode);
			return pending.Task;
		}

		public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
		{
			if (requestCode != RequestCode || pending == null)
				return;

			bool granted(string name)
			{
				var index = Array.IndexOf(permissions, name);
				// A name that is missing from the callback's arrays counts as not granted.
				return index >= 0 && grantResults[index] == AndroidPermission.Granted;
			}

			// Storage maps to two names, so it is Granted only when read and write were both
			// granted.
			var results = requested.Distinct().ToDictionary(p => p, p => ManifestNames(p).All(granted) ? PermissionStatus.Granted : PermissionStatus.Denied);
			// Cleared before SetResult, so a continuation that starts a new request at once does
			// not have its pending task wiped afterwards.
			var done = pending;
			pending = null;
			done.SetResult(results);
		}
	}
}
