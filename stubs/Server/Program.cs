// Stands in for the game's servers: starts the stand-in on 127.0.0.1:<port>, serving from a data folder.
//   dotnet run --project stubs/Server -- <port> [data folder]
using System;
using System.IO;

namespace StandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Server <port> [data folder]");
                return 2;
            }
            var data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            using (var server = new StandInServer(int.Parse(args[0]), data))
            {
                server.Start();
                Console.WriteLine("listening on " + server.Address + ", data in " + Path.GetFullPath(data));
                // Runs until standard input closes or says "quit".
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                }
            }
            return 0;
        }
    }
}
