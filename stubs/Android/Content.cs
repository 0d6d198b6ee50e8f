// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android): contexts,
// intents and broadcasts, permissions, system services, the configuration the app reads.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
	public abstract class Context
	{
		/// <summary>Receivers registered at runtime, as the activity manager keeps them for the process.</summary>
		internal static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
		internal static string Package = "";
		internal static string Label = "";
		internal static string VersionName = "";
		internal static string FilesPath = "";
		internal static readonly Res.Resources SystemResources = new Res.Resources();
		/// <summary>The manifest's uses-permission entries, and those of them granted.</summary>
		internal static readonly HashSet<string> DeclaredPermissions = new HashSet<string>(), GrantedPermissions = new HashSet<string>();
		/// <summary>Where the device keeps the grants across starts, as Android keeps them.</summary>
		internal static string GrantsFile => System.IO.Path.Combine(FilesPath, "granted-permissions");

		public const string AudioService = "audio";

		public virtual string PackageName => Package;
		public virtual Res.Resources Resources => SystemResources;
		public virtual Java.IO.File FilesDir => new Java.IO.File(FilesPath);
		public virtual PM.ApplicationInfo ApplicationInfo { get; } = new PM.ApplicationInfo();
		public virtual PM.PackageManager PackageManager { get; } = new PM.PackageManager();

		public virtual Java.Lang.Object GetSystemService(string name) => name == AudioService ? new Media.AudioManager() : null;

		public virtual PM.Permission CheckSelfPermission(string permission)
		{
			lock (GrantedPermissions) return GrantedPermissions.Contains(permission) ? PM.Permission.Granted : PM.Permission.Denied;
		}

		/// <summary>No other app is installed: the activity manager logs the start, as for a link opened outside.</summary>
		public virtual void StartActivity(Intent intent) => Android.Util.Log.Write('I', "ActivityManager", "START {act=" + intent.Action + "}");

		/// <summary>A destroyed activity's receivers go with it.</summary>
		internal void UnregisterAll()
		{
			lock (Receivers) Receivers.RemoveAll(r => r.context == this);
		}

		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (Receivers) Receivers.Add((receiver, filter, this));
			return null;
		}

		/// <summary>Delivers the intent on the main thread to each receiver whose filter names its action.</summary>
		public virtual void SendBroadcast(Intent intent)
		{
			Android.Util.Log.Write('I', "ActivityManager", "broadcast " + intent.Action);
			List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> targets;
			lock (Receivers) targets = Receivers.Where(r => r.filter.Matches(intent.Action)).ToList();
			var handler = new Handler(Looper.MainLooper);
			foreach (var target in targets)
				handler.Post(() => target.receiver.OnReceive(target.context, intent));
		}
	}

	public abstract class BroadcastReceiver
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000 }

	public class IntentFilter
	{
		readonly List<string> actions = new List<string>();

		public IntentFilter() { }
		public IntentFilter(string action) { actions.Add(action); }

		public void AddAction(string action) => actions.Add(action);

		internal bool Matches(string action) => actions.Contains(action);
	}

	public class Intent
	{
		readonly Bundle extras = new Bundle();

		public Intent() { }
		public Intent(string action) { Action = action; }

		public string Action { get; set; }

		public ActivityFlags Flags { get; private set; }

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
		public Intent PutExtra(string name, Bundle value) { extras.PutBundle(name, value); return this; }
		public string GetStringExtra(string name) => extras.GetString(name);
		public Bundle GetBundleExtra(string name) => extras.GetBundle(name);
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, UiMode = 0x200, ScreenSize = 0x400 }

	public enum Permission { Denied = -1, Granted = 0 }

	[Flags]
	public enum PackageInfoFlags { MetaData = 0x80 }

	public class PackageInfo
	{
		public string PackageName { get; internal set; }
		public string VersionName { get; internal set; }
	}

	/// <summary>Knows the one package installed: the app's, from its manifest.</summary>
	public class PackageManager
	{
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureCameraFront = "android.hardware.camera.front";

		/// <summary>The device's hardware: a back camera and Bluetooth.</summary>
		public bool HasSystemFeature(string name) => name == FeatureCamera || name == "android.hardware.bluetooth";

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
			=> packageName == Context.Package ? new PackageInfo { PackageName = packageName, VersionName = Context.VersionName } : throw new InvalidOperationException("NameNotFoundException: " + packageName);
	}

	/// <summary>The manifest's application entry.</summary>
	public class ApplicationInfo
	{
		public string LoadLabel(PackageManager pm) => Context.Label;
	}

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Sensor = 4, SensorLandscape = 6, SensorPortrait = 7, FullSensor = 10 }
}

namespace Android.Content.Res
{
	[Flags]
	public enum UiMode { NightUndefined = 0, NightNo = 0x10, NightYes = 0x20, NightMask = 0x30 }

	public class Configuration
	{
		/// <summary>Night mode bits follow the device's theme (its --theme option and theme command).</summary>
		public UiMode UiMode { get; set; } = UiMode.NightNo;
	}

	public class Resources
	{
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
		public Configuration Configuration { get; } = new Configuration();
	}
}
