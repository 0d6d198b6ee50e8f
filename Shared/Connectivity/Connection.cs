using System.Threading.Tasks;
using Shared.Setup;
using Shared.WebApi;

namespace Shared.Connectivity
{
    /// <summary>
    /// Whether the supplier's server can be reached now, whatever the offline setting.
    /// </summary>
    public class Connection
    {
        public class ConnectionStatus
        {
            public bool HasELRANEXConnection { get; set; }
        }

        private Settings settings;

        public Connection(Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Asks the server's ping; only an answer from the server counts as a connection.
        /// </summary>
        public async Task<ConnectionStatus> Check()
        {
            var response = await new WebApiPing(settings).Disabled(settings.User);

            return new ConnectionStatus { HasELRANEXConnection = !response.LocallySet };
        }
    }
}
