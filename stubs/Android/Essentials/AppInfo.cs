// Stand-in for Xamarin.Essentials.AppInfo (Android build): the package name, label and version name
// from the app's manifest, read through the application context as Essentials does on Android.
namespace Xamarin.Essentials
{
	public static class AppInfo
	{
		public static string PackageName => Android.App.Application.Context.PackageName;

		public static string VersionString => Android.App.Application.Context.PackageManager.GetPackageInfo(PackageName, (Android.Content.PM.PackageInfoFlags)0).VersionName;

		public static string Name => Android.App.Application.Context.ApplicationInfo.LoadLabel(Android.App.Application.Context.PackageManager);
	}
}
