// Stand-in for Plugin.Media: the device's camera is described by the platform part, which registers
// its IMedia with DependencyService; without one, as in the plugin's portable build, it throws.
using System;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current =>
            DependencyService.Get<IMedia>() ?? throw new NotImplementedException("No platform IMedia is registered.");
    }
}
