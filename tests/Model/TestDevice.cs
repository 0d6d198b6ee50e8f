/*
 * Runs model code outside a phone. The static constructor installs headless Xamarin.Forms platform
 * services and registers a file system for DependencyService once per process. Each instance gives
 * the app's files folder a new temp directory through the static FileSystem.Root. Reset clears the
 * database, settings and order container held in memory, so the next access reads from that folder
 * again. Dispose resets and then deletes the folder, and tests that share this static state use
 * the "device" collection to run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Shared.Data;
using Shared.Ordering.Containers;
using Shared.ServiceInterfaces;
using Shared.Setup;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Test-only stand-in for the device: the headless Xamarin.Forms services DependencyService
    /// needs, and the app's files folder as a fresh temp folder per test.
    /// </summary>
    public class TestDevice : IDisposable
    {
        /// <summary>
        /// The minimum platform services Xamarin.Forms needs without a device: no UI thread, fixed
        /// theme and sizes, and no timers, tickers or web streams.
        /// </summary>
        class Platform : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => "Test";
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// Lists the Shared and test assemblies as the ones Xamarin.Forms can search.
            /// </summary>
            public System.Reflection.Assembly[] GetAssemblies() => new[] { typeof(Settings).Assembly, typeof(TestDevice).Assembly };
            /// <summary>
            /// Runs the action at once on the calling thread, so code posted to the main thread
            /// finishes before the call returns.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => input.GetHashCode().ToString();
            public string GetMD5Hash(string input) => GetHash(input);
            public Color GetNamedColor(string name) => Color.Default;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) { }
            public void QuitApplication() { }
            /// <summary>
            /// Callbacks are never run, so timer-driven work does not happen in these tests.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
        }

        /// <summary>
        /// Plain file access rooted at the shared temp folder. DependencyService creates its own
        /// instance, so the root is static and set by each TestDevice.
        /// </summary>
        public class FileSystem : IFileSystem
        {
            public static string Root;
            public string Path => Root;
            public bool FileExists(string file) => File.Exists(file);
            public string ReadAllText(string file) => File.ReadAllText(file);
            public void WriteAllText(string file, string text) => File.WriteAllText(file, text);
            public void Delete(string file) => File.Delete(file);
            /// <summary>
            /// Overwrites an existing destination.
            /// </summary>
            public void Copy(string source, string destination) => File.Copy(source, destination, true);
            public Stream GetStream(string file) => File.OpenRead(file);
            public IEnumerable<string> GetFiles(string folder) => Directory.GetFiles(folder);
            public void CreateFolder(string folder) => Directory.CreateDirectory(folder);
            public void DeleteFolder(string folder) => Directory.Delete(folder, true);
        }

        static TestDevice()
        {
            // Runs once per process, before the first TestDevice is created.
            Device.PlatformServices = new Platform();
            DependencyService.Register<IFileSystem, FileSystem>();
        }

        public TestDevice()
        {
            // Each device gets a new temp folder named with the "model" prefix, so tests never see
            // each other's files.
            FileSystem.Root = Directory.CreateTempSubdirectory("model").FullName;
            Reset();
        }

        /// <summary>
        /// Drops what the app keeps in memory, as a restart would.
        /// </summary>
        public void Reset()
        {
            // Clears the database, the loaded settings and the order container in this order; the
            // next access opens them from the files again.
            Database.Kill();
            Settings.Instance = null;
            HeaderContainer.Clear();
        }

        public void Dispose()
        {
            // Resets before deleting the folder, so nothing held in memory still refers to its
            // files.
            Reset();
            Directory.Delete(FileSystem.Root, true);
        }
    }

    /// <summary>
    /// The xUnit collection definition for "device": test classes in it never run in parallel with
    /// each other, which the static FileSystem.Root and Settings.Instance require.
    /// </summary>
    [CollectionDefinition("device")]
    public class DeviceCollection
    {
    }
}
