using Android.Content.PM;
using Plugin.Media.Abstractions;

namespace Shared.Droid.Services
{
	/// <summary>
	/// Plugin.Media's Android answer: a camera is there when the device has a back or front one.
	/// </summary>
	public class Media : IMedia
	{
		public bool IsCameraAvailable
		{
			get
			{
				var packageManager = Android.App.Application.Context.PackageManager;
				return packageManager.HasSystemFeature(PackageManager.FeatureCamera) || packageManager.HasSystemFeature(PackageManager.FeatureCameraFront);
			}
		}

		public bool IsTakePhotoSupported => true;
	}
}
