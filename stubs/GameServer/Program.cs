// A plain stand-in of the game's Rails and Pomelo servers: starts the server and feeds it the
// lines typed on standard input (push ROUTE JSON, state TEXT, version N).
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int http = 3001, gate = 3014, connector = 3010;
            string address = "127.0.0.1";
            int? seed = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                int value;
                if (args[i] == "--address")
                {
                    address = args[i + 1];
                    continue;
                }
                if (!int.TryParse(args[i + 1], out value))
                {
                    Console.Error.WriteLine("usage: GameServer [--address 127.0.0.N] [--http N] [--gate N] [--connector N] [--seed N]");
                    return 2;
                }
                switch (args[i])
                {
                    case "--http": http = value; break;
                    case "--gate": gate = value; break;
                    case "--connector": connector = value; break;
                    case "--seed": seed = value; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            Server server = new Server(http, gate, connector);
            server.Address = address;
            if (seed.HasValue)
            {
                server.Rng = new Random(seed.Value);
            }
            server.Log = line => Console.WriteLine(line);
            server.Start();
            Console.WriteLine("listening http=" + server.HttpPort + " gate=" + server.GatePort + " connector=" + server.ConnectorPort);
            Console.CancelKeyPress += (s, e) => server.Stop();
            string input;
            while ((input = Console.ReadLine()) != null)
            {
                if (input.Trim().Length > 0)
                {
                    Console.WriteLine(server.Command(input));
                }
            }
            // Without a terminal the server keeps running until it is stopped.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
