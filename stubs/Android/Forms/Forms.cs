// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init installs a headless platform on the main
// looper (platform services, device info, system resources, renderer/effect/dependency registration).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms.Internals;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AndroidDevice")]

namespace Xamarin.Forms.Platform.Android
{
	public static class Forms
	{
		public static bool IsInitialized { get; private set; }

		[Obsolete("Context is obsolete: use a local context.")]
		public static Context Context { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
#pragma warning disable CS0618
			Context = activity;
#pragma warning restore CS0618
			Device.PlatformServices = new AndroidPlatformServices(activity);
			Device.Info = new AndroidDeviceInfo(activity);
			// Always a phone here, whereas Xamarin.Forms picks tablet when the screen's smallest
			// width is 600 dp or more.
			Device.SetIdiom(TargetIdiom.Phone);
			Ticker.SetDefault(null);
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			IsInitialized = true;
		}
	}

	sealed class SystemResourcesProvider : ISystemResourcesProvider
	{
		/// <summary>
		/// An empty dictionary, so the Device.Styles keys (BodyStyle, TitleStyle and the rest) find
		/// nothing, whereas Xamarin.Forms fills them from the Android theme.
		/// </summary>
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	sealed class AndroidDeviceInfo : DeviceInfo
	{
		readonly global::Android.Util.DisplayMetrics metrics;

		public AndroidDeviceInfo(Context context) { metrics = context.Resources.DisplayMetrics; }

		public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
		public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
		public override double ScalingFactor => metrics.Density;
	}

	/// <summary>The device runs with animations off (animator scale 0), so animations end at once.</summary>
	sealed class AndroidTicker : Ticker
	{
		public override bool SystemEnabled => false;
		protected override void EnableTimer() { }
		protected override void DisableTimer() { }
	}

	sealed class AndroidPlatformServices : IPlatformServices
	{
		static readonly HttpClient http = new HttpClient();
		readonly Context context;

		public AndroidPlatformServices(Context context) { this.context = context; }

		public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;
		public string RuntimePlatform => Device.Android;

		public OSAppTheme RequestedTheme
		{
			get
			{
				switch (context.Resources.Configuration.UiMode & UiMode.NightMask)
				{
					case UiMode.NightYes: return OSAppTheme.Dark;
					case UiMode.NightNo: return OSAppTheme.Light;
					default: return OSAppTheme.Unspecified;
				}
			}
		}

		public void BeginInvokeOnMainThread(Action action) => new Handler(Looper.MainLooper).Post(action);

		public Ticker CreateTicker() => new AndroidTicker();

		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 14;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				case NamedSize.Subtitle: return 16;
				case NamedSize.Caption: return 12;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
		{
			var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
			return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
		}

		/// <summary>The app's isolated storage, which Mono keeps under the files folder (UriImageSource caches there).</summary>
		public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore(Path.Combine(context.FilesDir.Path, ".config", ".isolated-storage"));

		sealed class IsolatedStore : IIsolatedStorageFile
		{
			readonly string root;

			public IsolatedStore(string root) { Directory.CreateDirectory(this.root = root); }

			string Full(string path) => Path.Combine(root, path);

			public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
			public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
			public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
		}

		/// <summary>Android starts the viewer for the address (a browser), outside the app.</summary>
		public void OpenUriAction(Uri uri) => global::Android.Util.Log.Write('I', "ActivityManager", "START {act=android.intent.action.VIEW dat=" + uri + "}");

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			new Handler(Looper.MainLooper).PostDelayed(() =>
			{
				if (callback()) StartTimer(interval, callback);
			}, (long)interval.TotalMilliseconds);
		}

		public void QuitApplication() => (context as global::Android.App.Activity)?.Finish();

		/// <summary>
		/// Always zero here, whereas Xamarin.Forms measures the element's native view against the
		/// constraints.
		/// </summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
	}
}
