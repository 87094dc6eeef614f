using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Server;
using Xunit;

namespace Tests.App
{
    /// <summary>The back-office server stand-in, in this process on a free port.</summary>
    public class ServerFixture : IAsyncLifetime
    {
        private WebApplication app;

        public BackOffice BackOffice { get; private set; }
        public string Url { get; private set; }

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            (app, BackOffice) = await BackOffice.StartAsync(port);
            Url = "http://127.0.0.1:" + port + BackOffice.Path;
        }

        public async Task DisposeAsync() => await app.StopAsync();

        /// <summary>A new phone pointed at this server: first start, Settings URL set, database cleared, replicated.</summary>
        public (DeviceRun Phone, Transcript FirstStart) NewPhone(string terminalId = "P0032")
        {
            var phone = new DeviceRun();
            Transcript t = phone.Run("type url " + Url, "type terminalId " + terminalId, "back", "dialog positive");
            return (phone, t);
        }
    }
}
