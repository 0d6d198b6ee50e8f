using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    [Collection("server")]
    public class StartTests
    {
        readonly ServerFixture server;

        public StartTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void Start()
        {
            using (var phone = Phone.Start(server))
            {
                Assert.Contains("BRASALIX", phone.WaitFor("page: StartupSplashView"));
                phone.WaitFor("User ID");
            }
            using (var phone = Phone.StartActivated(server))
                Assert.Contains("TAP HERE TO START", phone.Show());
        }
    }
}
