// The stand-in servers, started together: the Adyen terminal (127.0.0.1:8443/nexo/).
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace Server
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var terminal = await AdyenTerminal.StartAsync();
            Console.WriteLine("Adyen terminal stand-in on https://127.0.0.1:8443/nexo/");
            await terminal.App.WaitForShutdownAsync();
        }
    }
}
