/*
 * Covers first activation on a new data folder, a refused PIN, the USER SETUP screen, reactivation
 * with and without a configuration answer, the help pages and the update check. Enter is the
 * common step for a prompt: wait for it, type, capture the screen, then press enter. One test puts
 * a relay between the phone and the server that fails only the configuration call, then restarts
 * the phone on the same data to see that it is still activated.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Shared.Helpers.Devices;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    [Collection("server")]
    public class ActivationTests
    {
        readonly ServerFixture server;

        public ActivationTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// The screen is captured before enter, so callers see the field as displayed, such as the
        /// PIN masked as **** or the phone number formatted.
        /// </summary>
        static string Enter(AndroidDevice.Driver phone, string page, string field, string text)
        {
            phone.WaitFor(page);
            phone.Send("type " + field + " " + text);
            var screen = phone.Show();
            phone.Send("enter");
            return screen;
        }

        [Fact]
        public void Activate()
        {
            // The data folder outlives the phone, so settings.xml can still be read after the
            // using block.
            var data = Phone.NewData();
            using (var phone = Phone.Start(server, data))
            {
                Enter(phone, "User ID", "\"\"", "1001");
                Assert.Contains("entry: \"\" = ****", Enter(phone, "PIN", "\"\"", "1234"));
                phone.WaitFor("row: South");
                phone.Send("tap North");
                Enter(phone, "Email", "\"\"", "ana@example.com");
                // Back on an answered prompt, its answer is still there.
                phone.WaitFor("label: Phone");
                phone.Send("back");
                phone.WaitFor("entry: \"\" = ana@example.com");
                phone.Send("wait 1000"); // NEXT takes one tap a second
                phone.Send("tap NEXT");
                Assert.Contains("= (555)123-4567", Enter(phone, "Phone", "\"\"", "5551234567"));
                Enter(phone, "Helper IDs", "id", "1002");
                Assert.Contains("row: 1002 | Bruno Lima", phone.WaitFor("Bruno Lima"));
                phone.Send("tap NEXT");
                phone.WaitFor("Print receipts");
                // Tapping the empty circle turns it into circle_done.png, which is why
                // settings.xml ends with PrintReceipts set to 1.
                phone.Send("tap circle_empty.png");
                phone.WaitFor("circle_done.png");
                phone.Send("tap NEXT");
                // Activation gets up to 30 s; the header then shows logo.png from the data folder
                // with tint #FF2F4858.
                phone.WaitFor("page: HeaderView", 30000);
                Assert.Contains(Path.Combine(data, "logo.png"), phone.WaitFor("tint #FF2F4858"));
            }
            Assert.Matches(@"PrintReceipts</Key>\s*<Value>1<", File.ReadAllText(Path.Combine(data, "settings.xml")));
        }

        [Fact]
        public void RefusedAnswerStaysOnThePage()
        {
            using (var phone = Phone.Start(server))
            {
                Enter(phone, "User ID", "\"\"", "1001");
                // A wrong PIN raises an alert while the PIN prompt stays up. After Okay and a
                // one-second wait, typing into the field that shows 9999 replaces it with 1234,
                // and activation goes on to the routes.
                Enter(phone, "PIN", "\"\"", "9999");
                var screen = phone.WaitFor("alert:");
                Assert.Contains("Sorry, that PIN is not correct.", screen);
                Assert.Contains("label: PIN", screen);
                phone.Send("tap Okay");
                phone.Send("wait 1000");
                phone.Send("type 9999 1234");
                phone.Send("enter");
                phone.WaitFor("row: North");
            }
        }

        [Fact]
        public void UserSetup()
        {
            using (var phone = Phone.StartActivated(server))
            {
                phone.Send("tap ☰");
                phone.Send("tap USER SETUP");
                var setup = phone.WaitFor("CURRENT SETUP");
                Assert.Contains("row: PIN | ••••", setup);
                Assert.Matches("row: InstallId \\| [0-9a-f-]{36}", setup);
                // DeviceId is a 36-character GUID. It is captured so it can be compared after
                // reactivating on route South, which shows as Route S.
                var deviceId = Regex.Match(setup, "row: DeviceId \\| ([0-9a-f-]{36})").Groups[1].Value;
                Assert.NotEmpty(deviceId);

                Reactivate(phone);
                phone.WaitFor("page: HeaderView", 30000);
                phone.Send("tap ☰");
                phone.Send("tap USER SETUP");
                setup = phone.WaitFor("CURRENT SETUP");
                Assert.Contains("row: Route | S", setup);
                Assert.Contains("row: DeviceId | " + deviceId, setup);
            }
        }

        /// <summary>From USER SETUP's REACTIVATE through every prompt, taking route South.</summary>
        static void Reactivate(AndroidDevice.Driver phone)
        {
            phone.Send("tap REACTIVATE");
            phone.WaitFor("alert: Proceed?");
            phone.Send("tap Yes");
            // Each entry is text to wait for on the next prompt. The first checks that User ID is
            // still filled with 1001, row: South picks that route, and every other prompt is
            // passed with NEXT.
            foreach (var page in new[] { "entry: \"\" = 1001", "label: PIN", "row: South", "Email", "Phone", "Bruno Lima", "Print receipts" })
            {
                phone.WaitFor(page);
                phone.Send(page == "row: South" ? "tap South" : "tap NEXT");
            }
        }

        /// <summary>A reactivation whose configuration does not come keeps what the device had: it starts activated again.</summary>
        [Fact]
        public void ReactivationWithoutConfigurationKeepsTheDevice()
        {
            // An already activated data folder, used by both phone runs below.
            var data = Phone.ActivatedData(server);
            // The server stand-in, but for its configuration, which does not answer.
            var relay = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            var client = new HttpClient();
            relay.Run(async c =>
            {
                if (c.Request.Path == "/user/configuration")
                {
                    c.Response.StatusCode = 503;
                    return;
                }
                var content = new StreamContent(c.Request.Body);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var answer = await client.PostAsync(server.Url + c.Request.Path, content);
                c.Response.StatusCode = (int)answer.StatusCode;
                await answer.Content.CopyToAsync(c.Response.Body);
            });
            relay.StartAsync().Wait();
            using (var phone = Phone.Start(server, data, o => o.ServerUrl = relay.Urls.First()))
            {
                phone.WaitFor("page: HeaderView", 30000);
                phone.Send("tap ☰");
                phone.Send("tap USER SETUP");
                phone.WaitFor("CURRENT SETUP");
                Reactivate(phone);
                phone.WaitFor("We were unable to receive a response from the activation services.", 30000);
            }
            // With the relay stopped, the phone restarts on the same data and the normal server.
            // Reaching HeaderView shows that the failed reactivation left the device activated.
            relay.StopAsync().Wait();
            using (var phone = Phone.Start(server, data))
                phone.WaitFor("page: HeaderView", 30000);
        }

        [Fact]
        public void Help()
        {
            using (var phone = Phone.StartActivated(server))
            {
                phone.Send("tap ☰");
                phone.Send("tap HELP");
                Assert.Contains("page: SlideoutHelpView", phone.WaitFor("Start an order from the home screen"));
                phone.Send("back");
                phone.WaitFor("page: HeaderView");
                phone.Send("tap ?");
                Assert.Contains("ORDER LIST HELP", phone.WaitFor("Tap an order to open it"));
            }
        }

        [Fact]
        public void CheckForUpdate()
        {
            using (var phone = Phone.StartActivated(server))
            {
                phone.Send("tap ☰");
                phone.Send("tap CHECK FOR UPDATE");
                Assert.Contains("An updated version 1.1.0 is available.", phone.WaitFor("New Version Available"));
            }
        }

        [Theory]
        [InlineData("1.0", true)]
        [InlineData("1.1", false)]
        [InlineData("1.2.0", false)]
        public async Task UpdateIsNewerThanTheRunningVersion(string running, bool newer)
        {
            // Only Version differs between the cases: 1.0 must report an update, while 1.1 and
            // 1.2.0 must not, which fits the 1.1.0 offered in CheckForUpdate.
            var settings = ServerFixture.Online();
            settings.User.Version = running;
            Assert.Equal(newer, (await new DeviceVersion(settings).Check()).IsNewVersionAvailable);
        }
    }
}
