/*
 * Starts the web server once for the xUnit collection named "server" and loads its data folder
 * from the test output directory. It exposes the address the server bound and publishes it in the
 * SERVICE_URL environment variable. User builds users with the supplier code and any given
 * properties, and ActivatedUser fills in every activation answer. Down gives a loopback address
 * with no listener, for failure-path tests.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Shared.Setup;
using Shared.Setup.Config;
using Xunit;

namespace Tests.WebApi
{
    /// <summary>
    /// Starts the server stand-in on 127.0.0.1 at a free port and points SERVICE_URL at it.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly WebApplication app;

        public string Url { get; }

        public ServerFixture()
        {
            // Port 0 lets the operating system pick a free port.
            app = Server.ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" }, Path.Combine(AppContext.BaseDirectory, "data"));
            app.StartAsync().GetAwaiter().GetResult();
            // The real bound address, including the chosen port, is known only after StartAsync.
            Url = app.Urls.First();
            Environment.SetEnvironmentVariable("SERVICE_URL", Url);
        }

        public static User User(params (string Key, string Value)[] properties)
        {
            var user = new User() { SupplierCode = "sco3" };
            foreach (var p in properties)
                user.SetProperty(p.Key, p.Key, p.Value);
            return user;
        }

        public static User ActivatedUser()
        {
            // Supplies every answer that activation asks for, so the server treats this user as
            // fully activated.
            return User(("UserId", "1001"), ("UserPin", "1234"), ("Route", "N"), ("Email", "ana@example.com"), ("Phone", "(555)123-4567"), ("Helpers", "1002"), ("PrintReceipts", "0"));
        }

        public static Settings Online()
        {
            return new Settings() { User = ActivatedUser() };
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Every test class marked [Collection("server")] shares this one fixture instance and runs one
    /// after another, so state changed on the server carries over between them.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// An address where nothing listens (a free port, taken and let go), for the clients'
    /// failure paths.
    /// </summary>
    public static class Down
    {
        /// <summary>
        /// Worked out once, when the class is first used, so every client in the run sees the same
        /// dead address.
        /// </summary>
        public static readonly string Url = free();

        static string free()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener frees the port again. Unless something else takes it,
            // connections to it are refused.
            listener.Stop();
            return "http://127.0.0.1:" + port;
        }
    }
}
