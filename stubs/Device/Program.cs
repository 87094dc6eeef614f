// The phone's start: `dotnet run --project stubs/Device -- [--data DIR] [--script FILE] [--server [PORT]]`
// boots the app, then reads one command a line (from standard input or the script) and prints what
// changed. --server also starts the stand-in servers in this process (back office on PORT, default 8090;
// the Adyen terminal on port 8443 of 127.0.0.1, or of the loopback address --terminal gives, put before --server).
using System;
using System.IO;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Path.GetTempPath(), "pos-device");
            TextReader input = Console.In;
            string terminal = "127.0.0.1";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--script") input = new StreamReader(args[++i]);
                else if (args[i] == "--terminal") terminal = args[++i];
                else if (args[i] == "--server")
                {
                    int port = i + 1 < args.Length && int.TryParse(args[i + 1], out int p) ? int.Parse(args[++i]) : 8090;
                    Server.BackOffice.StartAsync(port).Wait();
                    try { Server.AdyenTerminal.StartAsync(8443, terminal).Wait(); }
                    catch (AggregateException e) { Console.WriteLine("Adyen terminal stand-in not started: " + e.InnerException?.Message); }
                    Console.WriteLine("Servers: http://127.0.0.1:" + port + Server.BackOffice.Path + " and https://" + terminal + ":8443/nexo/");
                }
            }

            var phone = new Phone(data);
            Console.WriteLine("Device data folder: " + phone.DataDir + " (files shared to the phone's mail app: " + phone.DataDir + "-shared)");
            phone.Boot();
            Console.Write(phone.Execute("screen"));
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.Write(phone.Execute(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }
            phone.Hide();
            return 0;
        }
    }
}
