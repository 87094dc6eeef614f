// The stand-in servers, started together: `dotnet run --project stubs/Server -- [--port 8090]` runs
// the back-office server on http://127.0.0.1:PORT/OmniService/appjson.svc (with the licence server's
// answer) and the Adyen terminal on https://127.0.0.1:8443/nexo/.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace Server
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            int port = 8090;
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            var backOffice = await BackOffice.StartAsync(port);
            var terminal = await AdyenTerminal.StartAsync();
            Console.WriteLine("Back-office server stand-in on http://127.0.0.1:" + port + BackOffice.Path);
            Console.WriteLine("Adyen terminal stand-in on https://127.0.0.1:8443/nexo/");
            await backOffice.App.WaitForShutdownAsync();
        }
    }
}
