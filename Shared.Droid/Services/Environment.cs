using System.Threading.Tasks;
using Android.Content.Res;
using Android.OS;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	/// <summary>
	/// The system's night mode; before Froyo (API 8) there is none and the theme is light.
	/// </summary>
	public class Environment : IEnvironment
	{
		public Task<Theme> GetOperatingSystemTheme()
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Froyo)
			{
				var uiModeFlags = Android.App.Application.Context.Resources.Configuration.UiMode & UiMode.NightMask;
				return Task.FromResult(uiModeFlags == UiMode.NightYes ? Theme.Dark : Theme.Light);
			}
			return Task.FromResult(Theme.Light);
		}
	}
}
