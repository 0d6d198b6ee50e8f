// Stand-in for FFImageLoading's CachedImage: Xamarin.Forms' Image showing its Source; CacheType None
// turns off the caching of a downloaded source.
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Cache
{
    public enum CacheType { Memory, Disk, All, None }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }

        private CacheType? cacheType;

        public CacheType? CacheType
        {
            get => cacheType;
            set { cacheType = value; ApplyCacheType(); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
                ApplyCacheType();
        }

        private void ApplyCacheType()
        {
            if (Source is UriImageSource uriSource && cacheType == Cache.CacheType.None)
                uriSource.CachingEnabled = false;
        }
    }
}
