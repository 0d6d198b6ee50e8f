/*
 * Tests offline data for a user with ID 1002. The data is unavailable and download is refused
 * until Request prepares it. After that, Status reports it available along with a data time. Also
 * checks the asset sets and the published version.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.WebApi;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class OfflineAndAssetTests
    {
        class DownOffline : WebApiOffline { public DownOffline() { url = Down.Url; } }

        [Fact]
        public async Task OfflineDataIsPreparedOnRequest()
        {
            var api = new WebApiOffline();
            var user = ServerFixture.User(("UserId", "1002"));
            Assert.False((await api.Status(user)).Available);
            var refused = await api.Download(user);
            Assert.Equal(0, refused.Status);
            Assert.NotNull(refused.Message);

            // Request names the user IDs to prepare, and afterwards the same user's Status turns
            // available.
            Assert.Equal(1, (await api.Request(user, new List<string>() { "1002" })).Status);
            var status = await api.Status(user);
            Assert.True(status.Available);
            Assert.NotNull(status.DataDateTime);
            Assert.Equal(0, (await new DownOffline().Status(user)).Status);
        }

        [Fact]
        public async Task AssetSetsAndVersion()
        {
            var user = ServerFixture.ActivatedUser();
            var logo = (await new WebApiAsset().Sets(user)).Sets.Single().Assets.Single(x => x.FileName == "logo.png");
            Assert.Equal("logo.png", logo.FileName);
            // Downloads the logo from its URL and checks that the byte count matches the Size
            // given in the set.
            Assert.Equal(logo.Size, (await new System.Net.Http.HttpClient().GetByteArrayAsync(logo.Url)).Length);
            Assert.Equal("1.1.0", (await new WebApiVersion().Published(user)).Version);
        }
    }
}
