// Stand-in for the ERP server (see README.md): `dotnet run --project stubs/Server -- URL [SEED]`.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Server URL [SEED]   e.g. Server http://127.0.0.1:5080/ stubs/Server/seed.json");
                return 2;
            }
            using (var server = new ErpServer(args[0], args.Length > 1 ? Seed.Load(args[1]) : new Seed()))
            {
                server.Start();
                Console.WriteLine("ERP server stand-in listening on " + server.Url + " (Ctrl+C stops it)");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
