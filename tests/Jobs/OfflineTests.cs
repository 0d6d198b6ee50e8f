/*
 * Tests offline work: requesting and downloading offline data, switching the app offline and
 * online, automatic and asset downloads, losing the server mid-order, and sending queued orders
 * once back online. Most tests run the phone against a separate server that OwnServer starts on a
 * free local port, and StartOn points the phone at it. The shared fixture still supplies the
 * activated data folder. A data folder outlives each phone, so WorkOffline passes one folder
 * through three server-and-phone sessions to show an order queued offline being sent and staying
 * sent.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Each test has a server of its own (the server keeps which users' offline data it prepared),
    /// which the working-offline test stops.
    /// </summary>
    [Collection("server")]
    public class OfflineTests
    {
        readonly ServerFixture server;

        public OfflineTests(ServerFixture server)
        {
            this.server = server;
        }

        static WebApplication OwnServer()
        {
            // Port 0 lets the operating system pick a free port; the server is started before
            // returning so its Urls list holds the bound address that StartOn and the HTTP request
            // read.
            var app = Server.ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" }, Path.Combine(AppContext.BaseDirectory, "data"));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        AndroidDevice.Driver StartOn(WebApplication app, string data)
        {
            // The options callback points this phone at the test's own server instead of the
            // shared one.
            var phone = Phone.Start(server, data, o => o.ServerUrl = app.Urls.First());
            phone.WaitFor("page: HeaderView", 30000);
            return phone;
        }

        static void OpenOfflineScreen(AndroidDevice.Driver phone)
        {
            phone.Send("tap ☰");
            phone.Send("tap OFFLINE");
            phone.WaitFor("page: OfflineViewV2");
        }

        /// <summary>Refresh asks the server to prepare the data; the next refresh downloads it.</summary>
        static void RequestAndDownload(AndroidDevice.Driver phone)
        {
            phone.Send("tap REFRESH OFFLINE DATA");
            phone.WaitFor("Offline Data Requested");
            phone.Send("tap Okay");
            phone.Send("wait 1000"); // the screen takes one tap a second
            phone.Send("tap REFRESH OFFLINE DATA");
            phone.WaitFor("Offline Data Downloaded");
            phone.Send("tap Okay");
            phone.Send("wait 1000");
        }

        [Fact]
        public void OfflineScreen()
        {
            // The phone is disposed before the app, so the phone session ends before its server
            // stops.
            using (var app = OwnServer())
            using (var phone = StartOn(app, Phone.ActivatedData(server)))
            {
                OpenOfflineScreen(phone);
                // Before any download the screen says there is none; going offline then offers a
                // download, which finds nothing because no data was requested yet.
                Assert.Contains("NO OFFLINE DATA DOWNLOADED", phone.Show());
                phone.Send("tap GO OFFLINE");
                phone.WaitFor("Download it now?");
                phone.Send("tap Yes");
                phone.WaitFor("currently no offline data");
                phone.Send("tap Okay");
                Assert.Contains("GO OFFLINE", phone.Show());
                RequestAndDownload(phone);
                phone.Send("tap GO OFFLINE");
                // Once data is downloaded, GO OFFLINE succeeds: the button turns to GO ONLINE and
                // an OFFLINE label shows.
                var screen = phone.WaitFor("GO ONLINE");
                Assert.Contains("label: OFFLINE", screen);
                phone.Send("tap GO ONLINE");
                phone.WaitFor("GO OFFLINE");
            }
        }

        [Fact]
        public void DownloadOfflineData()
        {
            var data = Phone.ActivatedData(server);
            using (var app = OwnServer())
            using (var phone = StartOn(app, data))
            {
                OpenOfflineScreen(phone);
                RequestAndDownload(phone);
                Assert.Contains("LAST DOWNLOADED", phone.Show());
                // The downloaded items land in Offline/items.json inside the phone's data folder,
                // so the file is read directly.
                Assert.Contains("Orange Juice", File.ReadAllText(Path.Combine(data, "Offline", "items.json")));
                phone.Send("tap REFRESH OFFLINE DATA");
                // A further refresh with nothing new reports the data already up to date.
                phone.WaitFor("already up to date");
            }
        }

        /// <summary>With "offline auto" and its prompt configured, new data is offered on arrival.</summary>
        [Fact]
        public void AutoPullOfflineData()
        {
            var data = Phone.ActivatedData(server);
            // Both settings are written into the data folder before the phone starts, so they
            // apply from the first screen.
            Phone.Configure(data, "offline auto");
            Phone.Configure(data, "offline auto prompt");
            using (var app = OwnServer())
            {
                // Asks the server to prepare data before the phone starts, so the phone finds
                // newer data on arrival; Result blocks, and EnsureSuccessStatusCode throws on a
                // non-success status and fails the test there.
                using (var http = new System.Net.Http.HttpClient())
                    http.PostAsync(app.Urls.First() + "/offline/request", new System.Net.Http.StringContent("{\"User\":{\"SupplierCode\":\"sco3\"},\"UserNumbers\":[\"1001\"]}", System.Text.Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                using (var phone = StartOn(app, data))
                {
                    phone.WaitFor("Newer offline data is available");
                    phone.Send("tap Yes");
                    phone.WaitFor("Offline Data Downloaded");
                }
            }
            // Checked after the phone and server are disposed, so the download outlasts the
            // session.
            Assert.True(File.Exists(Path.Combine(data, "Offline", "items.json")));
        }

        /// <summary>With "offline assets" configured, the offline entry opens the screen that downloads the asset sets.</summary>
        [Fact]
        public void DownloadOfflineAssets()
        {
            var data = Phone.ActivatedData(server);
            Phone.Configure(data, "offline assets");
            var logo = Path.Combine(data, "logo.png");
            // Removing the logo first makes its appearance proof of the download; File.Delete does
            // not throw when the file is absent.
            File.Delete(logo);
            using (var phone = Phone.Start(server, data))
            {
                phone.WaitFor("page: HeaderView", 30000);
                phone.Send("tap ☰");
                phone.Send("tap OFFLINE");
                phone.WaitFor("page: OfflineAlertView");
                phone.Send("tap OFFLINE ASSETS");
                // Polls every 100 ms for at most 100 rounds, about ten seconds, and then the
                // assert decides.
                for (var i = 0; i < 100 && !File.Exists(logo); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(logo));
                phone.WaitFor("page: OfflineAlertView"); // the download popup has closed
                // Switching to offline from this screen with no offline data offers a download, as
                // on the plain offline screen.
                phone.Send("tap TAP HERE TO SWITCH TO");
                phone.WaitFor("Download it now?");
            }
        }

        /// <summary>With the server gone after the routes came, a later step of creation offers what the first one does.</summary>
        [Fact]
        public void CreationProblem()
        {
            using (var app = OwnServer())
            using (var phone = StartOn(app, Phone.ActivatedData(server)))
            {
                phone.Send("tap START");
                phone.WaitFor("North Route");
                // Stopping the server after the route list arrived makes the customer step fail
                // and show the connection prompt.
                app.StopAsync().GetAwaiter().GetResult();
                phone.Send("tap North Route");
                phone.WaitFor("Please check your connection and try again.", 30000);
            }
        }

        [Fact]
        public void WorkOffline()
        {
            var data = Phone.ActivatedData(server);
            using (var app = OwnServer())
            using (var phone = StartOn(app, data))
            {
                OpenOfflineScreen(phone);
                RequestAndDownload(phone);
                phone.Send("tap GO OFFLINE");
                phone.WaitFor("GO ONLINE");
                // From here the server is gone, so every later step, including scanning, lists and
                // sending, runs on the downloaded data.
                app.StopAsync().GetAwaiter().GetResult();

                phone.Send("tap BACK");
                phone.WaitFor("TAP HERE TO START");
                phone.Send("tap START");
                phone.WaitFor("North Route");
                phone.Send("tap North Route");
                phone.WaitFor("Corner Market");
                phone.Send("tap Corner Market");
                phone.WaitFor("Delivery Check-In");
                phone.Send("tap Accounts Receivable");
                phone.WaitFor("Balance | 350.00");
                phone.Send("tap DONE");
                phone.WaitFor("Delivery Check-In");
                phone.Send("wait 1000");
                phone.Send("tap Order");
                phone.WaitFor("ORDER - STANDARD ORDER");
                phone.Send("scan 1001");
                phone.WaitFor("Orange Juice");
                phone.Send("tap Lists");
                phone.WaitFor("Beverages");
                phone.Send("back");
                phone.WaitFor("page: OrderView");
                phone.Send("tap SEND");
                phone.WaitFor("SEND SELECTED");
                phone.Send("tap SEND SELECTED");
                // Sending while offline queues the order instead of failing it.
                phone.WaitFor("OFFLINE - SEND WHEN ONLINE");
                phone.Send("tap DONE");
                phone.WaitFor("page: OrderView");
            }

            // A new server on a new port with the same data folder; the phone stays offline until
            // GO ONLINE is tapped.
            using (var app = OwnServer())
            using (var phone = StartOn(app, data))
            {
                OpenOfflineScreen(phone);
                phone.Send("tap GO ONLINE");
                phone.WaitFor("GO OFFLINE");
                phone.Send("tap BACK");
                phone.WaitFor("Corner Market");
                phone.Send("tap SEND");
                phone.WaitFor("SEND SELECTED");
                phone.Send("tap SEND SELECTED");
                phone.WaitFor("SENT");
                // the sync queued at start, offline, runs again within five seconds
                phone.Send("wait 6000");
            }

            // A third session on the same data reads the order as SENT, so the sent state was
            // saved and not only shown.
            using (var app = OwnServer())
            using (var phone = StartOn(app, data))
                Assert.Contains("| SENT", phone.Show());
        }
    }
}
