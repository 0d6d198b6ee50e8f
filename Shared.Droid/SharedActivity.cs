/*
 * Startup runs in one fixed order: set the static Instance, initialise Forms, register the
 * platform services, initialise both barcode readers, then build the brand's App from a factory
 * found by reflection. Services are registered before the factory's Create runs, so any
 * DependencyService lookup made while the App is built can find them. CipherLab decodes reach
 * OnDecodeComplete and are passed on the main thread to the current page. Permission results go to
 * the registered Permissions service before the base handler sees them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content.PM;
using Android.OS;
using Com.Cipherlab.Barcodebase;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Shared.Controls.Pages;
using Shared.Droid.Objects.Hardware;
using Shared.ServiceInterfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidPermission = Android.Content.PM.Permission;

namespace Shared.Droid
{
	/// <summary>
	/// The activity every brand's MainActivity derives from: it starts Forms, registers the
	/// platform services, sets up the Zebra and CipherLab readers and loads the brand's App.
	/// </summary>
	public class SharedActivity : FormsAppCompatActivity, IReaderCallback
	{
		public static SharedActivity Instance { get; private set; }

		protected override void OnCreate(Bundle bundle)
		{
			// Set first, so any code run during the rest of OnCreate can already reach this
			// activity.
			Instance = this;
			base.OnCreate(bundle);

			Forms.Init(this, bundle);
			RegisterServices();

			new ZebraScanner().Initialize(this);
			new CipherlabScanner().Initialize(this);

			LoadApplication(CreateApplicationFactory().Create());
		}

		static void RegisterServices()
		{
			DependencyService.Register<ILog, Services.Log>();
			DependencyService.Register<IFtpWebRequest, Services.FTP>();
			DependencyService.Register<IScanner, Services.Scanner>();
			DependencyService.Register<IStripePayment, Services.StripePayment>();
			DependencyService.Register<IFileSystem, Services.FileSystem>();
			DependencyService.Register<IEnvironment, Services.Environment>();
			DependencyService.Register<IAudio, Services.Audio>();
			DependencyService.Register<IDownloader, Services.Downloader>();
			DependencyService.Register<IBluetooth, Services.Bluetooth>();
			DependencyService.Register<IDevice, Services.Device>();
			DependencyService.Register<IMedia, Services.Media>();
			DependencyService.Register<IPermissions, Services.Permissions>();
		}

		/// <summary>
		/// The brand's IApplicationFactory: looked for in the loaded assemblies, then in the app's
		/// other assemblies beside this activity's that reference Shared.
		/// </summary>
		IApplicationFactory CreateApplicationFactory()
		{
			var type = FindFactory(AppDomain.CurrentDomain.GetAssemblies());
			if (type == null)
			{
				var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToList();
				var folder = Path.GetDirectoryName(GetType().Assembly.Location);
				// Where and Select are lazy, so LoadFrom runs only while FindFactory enumerates,
				// and FirstOrDefault stops at the first match; files after the one holding the
				// factory may never be loaded.
				var candidates = Directory.GetFiles(folder, "*.dll")
					.Where(file => !loaded.Contains(Path.GetFileNameWithoutExtension(file)))
					.Select(file => Assembly.LoadFrom(file))
					.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(IApplicationFactory).Assembly.GetName().Name));
				type = FindFactory(candidates);
			}
			if (type == null)
				throw new InvalidOperationException("No IApplicationFactory is found in the app's assemblies.");
			// The factory type needs a public parameterless constructor, or Activator throws here.
			return (IApplicationFactory)Activator.CreateInstance(type);
		}

		static Type FindFactory(System.Collections.Generic.IEnumerable<Assembly> assemblies)
		{
			// Dynamic assemblies are skipped. If GetTypes fails partway, the types that did load
			// are still searched. The first concrete class found wins, in assembly order.
			return assemblies.Where(a => !a.IsDynamic)
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => typeof(IApplicationFactory).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
		}

		/// <summary>
		/// Each page renderer asks again: phones stay upright, larger devices follow the sensor.
		/// </summary>
		public void RefreshOrientation()
		{
			RequestedOrientation = global::Xamarin.Forms.Device.Idiom == TargetIdiom.Phone ? ScreenOrientation.Portrait : ScreenOrientation.FullSensor;
		}

		/// <summary>
		/// A CipherLab decode goes to the top page's hooked input, as a Zebra scan does.
		/// </summary>
		public void OnDecodeComplete(string strDecodeResult)
		{
			// Empty or null decodes are dropped before any UI work is queued.
			if (string.IsNullOrEmpty(strDecodeResult))
				return;

			global::Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
			{
				// Every CR and LF is removed, not only trailing ones: "AB\r\nC\n" becomes "ABC".
				var data = strDecodeResult.Replace("\n", "").Replace("\r", "").Trim();
				// A scan is dropped unless MainPage is a NavigationPage whose top page is an
				// ELRANEXContentPage.
				var page = (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage as ELRANEXContentPage;
				if (page != null)
				{
					page.TryToFeedHookedInput(data, -1, true);
					page.TryToExecuteTheHooker();
				}
			});
		}

		/// <summary>
		/// Results are forwarded only when the registered IPermissions is this project's
		/// Services.Permissions; any other implementation gets nothing.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
		{
			(DependencyService.Get<IPermissions>() as Services.Permissions)?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}
	}
}
