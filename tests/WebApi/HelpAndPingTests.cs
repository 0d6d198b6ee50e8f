/*
 * Tests the help client, which returns help text by screen name. Also tests the ping client, which
 * asks whether the user's device is disabled. Help for an unknown screen, or with the server down,
 * gives null text. Ping falls back to the IsDisabled flag stored in settings when the server
 * cannot be reached.
 */
using System.Threading.Tasks;
using Shared.WebApi;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class HelpAndPingTests
    {
        class DownHelp : WebApiHelp { public DownHelp() { url = Down.Url; } }

        /// <summary>
        /// Ping takes settings, so the subclass passes them to the base constructor before
        /// redirecting the url.
        /// </summary>
        class DownPing : WebApiPing { public DownPing(Shared.Setup.Settings settings) : base(settings) { url = Down.Url; } }

        [Fact]
        public async Task HelpTextOfAScreen()
        {
            var api = new WebApiHelp();
            Assert.StartsWith("Tap an item", (await api.Get(ServerFixture.ActivatedUser(), "orders")).Text);
            var none = await api.Get(ServerFixture.ActivatedUser(), "nowhere");
            Assert.Null(none.Text);
            Assert.Equal(0, none.Status);
            Assert.Null((await new DownHelp().Get(ServerFixture.ActivatedUser(), "orders")).Text);
        }

        [Fact]
        public async Task PingReportsTheServersDisabledDevices()
        {
            var settings = ServerFixture.Online();
            var enabled = await new WebApiPing(settings).Disabled(settings.User);
            Assert.False(enabled.Disabled);
            Assert.False(enabled.LocallySet);

            // Changing the device ID on the same settings makes the server report that device as
            // disabled.
            settings.User.DeviceId = "blocked-device";
            Assert.True((await new WebApiPing(settings).Disabled(settings.User)).Disabled);
        }

        [Fact]
        public async Task ServerDownGivesTheLocalFlag()
        {
            var settings = ServerFixture.Online();
            settings.IsDisabled = true;
            // With nothing listening, the answer comes from settings.IsDisabled, and LocallySet
            // marks it as a local value.
            var response = await new DownPing(settings).Disabled(settings.User);
            Assert.True(response.LocallySet);
            Assert.True(response.Disabled);
        }
    }
}
