/*
 * Exercises the activation client in four areas: supplier-code lookup, step-by-step activation,
 * naming user IDs, and fetching configuration once activation is complete. Activation keeps
 * prompting for the next missing answer until all are given. Status 1 marks success and 0 marks
 * failure in every response checked here. The last test points a subclass at a dead address. It
 * expects each call to fall back to the null response, except configuration, which gives null.
 */
using System.Linq;
using System.Threading.Tasks;
using AirServices.DTO.Responses;
using Shared.WebApi;
using Xunit;

namespace Tests.WebApi
{
    [Collection("server")]
    public class ActivationTests
    {
        /// <summary>
        /// The activation client takes no settings, so only the url field is redirected to the dead
        /// port.
        /// </summary>
        class DownActivate : WebApiActivate { public DownActivate() { url = Down.Url; } }

        [Fact]
        public async Task SupplierCodeIsChecked()
        {
            var api = new WebApiActivate();
            var found = await api.Supplier(ServerFixture.User());
            Assert.Equal(1, found.Status);
            Assert.Equal("Brasalix Supply", found.Supplier.Name);

            var user = ServerFixture.User();
            user.SupplierCode = "nope";
            var unknown = await api.Supplier(user);
            Assert.Equal(0, unknown.Status);
            Assert.Equal("Unknown supplier code.", unknown.Message);
        }

        [Fact]
        public async Task ActivatePromptsUntilEveryAnswerIsValid()
        {
            var api = new WebApiActivate();
            // With only the supplier code set, the first prompt asks for UserId.
            var first = await api.Activate(ServerFixture.User());
            Assert.Equal("UserId", first.Prompt.Key);

            // A valid ID and PIN move on to a list prompt whose choices are N and S.
            var route = await api.Activate(ServerFixture.User(("UserId", "1001"), ("UserPin", "1234")));
            Assert.Equal("list", route.Prompt.Type);
            Assert.Equal(new[] { "N", "S" }, route.Prompt.PromptItems.Select(x => x.Abbrev));

            // A wrong PIN ends the exchange with a failed result and no further prompt, rather
            // than asking again.
            var wrongPin = await api.Activate(ServerFixture.User(("UserId", "1001"), ("UserPin", "0000")));
            Assert.False(wrongPin.Result.IsSuccessful);
            Assert.Null(wrongPin.Prompt);

            // ActivatedUser carries every answer, so activation succeeds and nothing is left to
            // ask.
            var done = await api.Activate(ServerFixture.ActivatedUser());
            Assert.Equal(1, done.Status);
            Assert.True(done.Result.IsSuccessful);
            Assert.Null(done.Prompt);
        }

        [Fact]
        public async Task IdDescriptionNamesKnownIds()
        {
            var api = new WebApiActivate();
            Assert.Equal("Bruno Lima", (await api.GetIDDescription(ServerFixture.User(), "1002")).Description);
            // An unknown ID gets an empty or null description and a message that names the ID.
            var unknown = await api.GetIDDescription(ServerFixture.User(), "999");
            Assert.True(string.IsNullOrEmpty(unknown.Description));
            Assert.Contains("999", unknown.Message);
        }

        [Fact]
        public async Task ConfigurationNeedsCompleteActivation()
        {
            var api = new WebApiActivate();
            var response = await api.Configuration(ServerFixture.ActivatedUser());
            Assert.Equal(1, response.Status);
            Assert.Equal("BRASALIX", response.Configuration.GetString("client name"));
            Assert.Contains(response.Configuration.UserInfo, x => x.Key == "name" && x.Value == "Ana Souza");
            Assert.Contains(response.Configuration.Assets, x => x.Url.EndsWith("/assets/logo.png"));

            // A user with only UserId is not fully activated, so configuration is refused with
            // status 0.
            var incomplete = await api.Configuration(ServerFixture.User(("UserId", "1001")));
            Assert.Equal(0, incomplete.Status);
        }

        [Fact]
        public async Task ServerDownGivesNullResponse()
        {
            var api = new DownActivate();
            // Supplier, Activate and GetIDDescription each fall back to status 0 with the message
            // of ActivateResponseRev.NullResponse(). Configuration returns null instead.
            var expected = ActivateResponseRev.NullResponse();
            foreach (var response in new[] { await api.Supplier(ServerFixture.User()), await api.Activate(ServerFixture.User()), await api.GetIDDescription(ServerFixture.User(), "1001") })
            {
                Assert.Equal(0, response.Status);
                Assert.Equal(expected.Message, response.Message);
            }
            Assert.Null(await api.Configuration(ServerFixture.User()));
        }
    }
}
