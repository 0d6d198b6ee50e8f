/*
 * Startup tests for the Android app. They cover the first screens with and without activation,
 * safe mode on an unreadable database, a device the server reports as disabled, and theme
 * switching. Data folders come from Phone.ActivatedData, and Activated can rewrite their
 * settings.xml before the phone starts. For the disabled device, Server builds a separate server
 * from a temp copy of the test data with a chosen devices table. The test then swaps a disabling
 * server for an enabling one on the same URL while the phone keeps running.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Shares the one ServerFixture of the xUnit "server" collection and runs serially with the
    /// other classes in it.
    /// </summary>
    [Collection("server")]
    public class StartTests
    {
        readonly ServerFixture server;

        public StartTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>The activated data folder with its stored settings.xml edited.</summary>
        string Activated(Func<string, string> edit)
        {
            var data = Phone.ActivatedData(server);
            var file = Path.Combine(data, "settings.xml");
            // The edit function receives the whole file text and returns its replacement, so
            // callers edit it with string or regex replacements.
            File.WriteAllText(file, edit(File.ReadAllText(file)));
            return data;
        }

        [Fact]
        public void Start()
        {
            // With no data folder the phone starts unactivated: splash screen, then the sign-in
            // form asking for a User ID.
            using (var phone = Phone.Start(server))
            {
                Assert.Contains("BRASALIX", phone.WaitFor("page: StartupSplashView"));
                phone.WaitFor("User ID");
            }
            using (var phone = Phone.StartActivated(server))
                Assert.Contains("TAP HERE TO START", phone.Show());
            // Inserts a "home screen" = Dashboard entry at the start of the stored Parameters,
            // which makes the app open on GroupSelectView instead of the order list.
            var dashboard = Activated(s => s.Replace("<Parameters>", "<Parameters><Info><Key>home screen</Key><Value>Dashboard</Value></Info>"));
            using (var phone = Phone.Start(server, dashboard))
                phone.WaitFor("page: GroupSelectView", 30000);
        }

        [Fact]
        public void SafeMode()
        {
            var data = Phone.ActivatedData(server);
            // Overwrites the database with plain text so opening it fails and the app falls into
            // safe mode.
            File.WriteAllText(Path.Combine(data, "mobiair.db"), "not a database");
            using (var phone = Phone.Start(server, data))
            {
                var screen = phone.WaitFor("SAFE MODE", 30000);
                // Safe mode shows the SQLite error text and offers no BACK, so the user cannot
                // return to normal screens.
                Assert.Contains("file is not a database", screen);
                Assert.DoesNotContain("BACK", screen);
                phone.Send("tap SUBMIT REPORT");
                phone.WaitFor("Report Submitted");
                phone.Send("tap Okay");
                phone.Send("tap USER SETUP");
                // From safe mode the user setup page is reachable and offers REACTIVATE.
                phone.WaitFor("REACTIVATE");
            }
            using (var phone = Phone.StartActivated(server))
            {
                phone.Send("tap ☰");
                phone.Send("tap REPORT A PROBLEM");
                // On a normally started app the problem report page does not offer USER SETUP,
                // unlike safe mode.
                Assert.DoesNotContain("USER SETUP", phone.WaitFor("Having a problem?"));
                phone.Send("tap BACK");
                phone.WaitFor("TAP HERE TO START");
            }
        }

        /// <summary>A server of its own at url, from the data set with the devices table as given.</summary>
        static Microsoft.AspNetCore.Builder.WebApplication Server(string url, JArray devices)
        {
            // Copies every file of the test data folder, subfolders included, into a new temp
            // folder so the edit to sco3.json stays private to this server.
            var dir = Directory.CreateTempSubdirectory("sco3-").FullName;
            var source = Path.Combine(AppContext.BaseDirectory, "data");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var json = JObject.Parse(File.ReadAllText(Path.Combine(dir, "sco3.json")));
            // Replaces the whole devices table with the given array.
            json["devices"] = devices;
            File.WriteAllText(Path.Combine(dir, "sco3.json"), json.ToString());
            // "--urls" sets where the server listens. StartAsync is waited on synchronously, so it
            // is listening when this returns, and the caller must stop it.
            var app = global::Server.ServerApp.Build(new[] { "--urls", url }, dir);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        [Fact]
        public void DisabledDevice()
        {
            // Binds port 0 so the OS picks a free loopback port, reads it, then releases it for
            // the test's own servers to use.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Sets the stored device id to tablet-7, the id the disabling server lists with
            // disabled true.
            var data = Activated(s => System.Text.RegularExpressions.Regex.Replace(s, "<DeviceId>.*</DeviceId>", "<DeviceId>tablet-7</DeviceId>"));
            var disabling = Server(url, JArray.Parse("[{\"deviceid\": \"tablet-7\", \"disabled\": true}]"));
            string disabled;
            using (var phone = Phone.Start(server, data, o => o.ServerUrl = url))
            {
                phone.WaitFor("page: HeaderView", 30000);
                phone.Send("tap ☰");
                phone.Send("tap USER SETUP");
                phone.Send("tap REACTIVATE");
                phone.Send("tap Yes");
                // Reactivating against the disabling server ends with the disabled message instead
                // of a normal start.
                Phone.Activate(phone, "This device has been disabled.");
                phone.Send("scan 1001");
                // Scans an item and waits 4.5 seconds, then captures the screen, which must still
                // show the disabled message.
                phone.Send("wait 4500");
                disabled = phone.Show();
                Assert.Contains("This device has been disabled.", disabled);
            }
            // a cold start opens on the disabled screen, as the splash left it
            using (var phone = Phone.Start(server, data, o => o.ServerUrl = url))
            {
                // The restarted app must show exactly the same screen as before it was closed.
                Assert.Equal(disabled, phone.WaitFor("This device has been disabled.", 30000));
                disabling.StopAsync().GetAwaiter().GetResult();
                // Same URL, empty devices table, so the next check from the running phone finds
                // the device enabled.
                var enabling = Server(url, new JArray());
                try
                {
                    // The app leaves the disabled screen by itself, through the splash to the
                    // order list.
                    phone.WaitFor("page: StartupSplashView");
                    phone.WaitFor("page: HeaderView", 30000);
                }
                finally
                {
                    // Stops the enabling server even if a wait fails, so its port is freed.
                    enabling.StopAsync().GetAwaiter().GetResult();
                }
            }
            // The stored disabled flag is cleared once the device is enabled again.
            Assert.Contains("<IsDisabled>false</IsDisabled>", File.ReadAllText(Path.Combine(data, "settings.xml")));
        }

        [Fact]
        public void Theme()
        {
            // Starts with the dark theme, whose background reads as opaque black.
            using (var phone = Phone.StartActivated(server, o => o.Theme = "dark"))
            {
                Assert.Equal("background: #FF000000", phone.Send("background"));
                phone.Send("theme light");
                // Sleep and resume apply the theme change, which recreates the activity.
                phone.Send("sleep");
                phone.Send("resume");
                // the activity, which does not handle UiMode, is recreated: the app starts again
                phone.WaitFor("page: HeaderView", 30000);
                Assert.Equal("background: #FFFFFFFF", phone.Send("background"));
            }
        }
    }
}
