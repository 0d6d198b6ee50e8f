using Android.OS;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	public class Device : IDevice
	{
		public int SDK => (int)Build.VERSION.SdkInt;

		/// <summary>
		/// The screen's width in device-independent units, as Forms lays pages out.
		/// </summary>
		public double DisplayWidth
		{
			get
			{
				var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
				return metrics.WidthPixels / metrics.Density;
			}
		}
	}
}
