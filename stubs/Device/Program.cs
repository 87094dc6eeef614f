// The phone's start: `dotnet run --project stubs/Device -- [--data DIR] [--script FILE]` boots the
// app, then reads one command a line (from standard input or the script) and prints what changed.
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
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--script") input = new StreamReader(args[++i]);
            }

            var phone = new Phone(data);
            Console.WriteLine("Device data folder: " + phone.DataDir);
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
            return 0;
        }
    }
}
