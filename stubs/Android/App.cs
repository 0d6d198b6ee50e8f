// Stand-in for Android.App and Android.Runtime (Mono.Android): activities with their lifecycle,
// the application context, the manifest attributes.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	/// <summary>
	/// The lifecycle calls arrive from the device in Android's order: create, start, resume; pause,
	/// stop; restart, start, resume; destroy.
	/// </summary>
	public class Activity : Context
	{
		internal bool IsFinishing;
		internal event Action Finished;

		public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }

		/// <summary>
		/// The system's permission dialog: the user allows what the manifest declares (Android
		/// denies anything else); the answer comes back to OnRequestPermissionsResult.
		/// </summary>
		public void RequestPermissions(string[] permissions, int requestCode)
		{
			new Handler(Looper.MainLooper).Post(() =>
			{
				var results = new Permission[permissions.Length];
				lock (GrantedPermissions)
				{
					for (int i = 0; i < permissions.Length; i++)
					{
						if (DeclaredPermissions.Contains(permissions[i])) GrantedPermissions.Add(permissions[i]);
						results[i] = GrantedPermissions.Contains(permissions[i]) ? Permission.Granted : Permission.Denied;
					}
					System.IO.File.WriteAllLines(GrantsFile, GrantedPermissions);
				}
				OnRequestPermissionsResult(requestCode, permissions, results);
			});
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

		/// <summary>With nothing else taking the back key, the activity finishes, as on Android.</summary>
		public virtual void OnBackPressed() => Finish();

		public virtual void Finish()
		{
			IsFinishing = true;
			Finished?.Invoke();
		}

		internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
		internal void PerformStart() => OnStart();
		internal void PerformRestart() => OnRestart();
		internal void PerformResume() => OnResume();
		internal void PerformPause() => OnPause();
		internal void PerformStop() => OnStop();
		internal void PerformDestroy()
		{
			OnDestroy();
			UnregisterAll();
		}
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>Library projects' resource ids would be renumbered here; the head has no library resources, so none change.</summary>
		public static void UpdateIdValues() { }
	}
}
