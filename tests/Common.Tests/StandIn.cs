using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Server;

namespace Common.Tests
{
    /// <summary>The ERP server stand-in, started in-process on a free loopback port with stubs/Server/seed.json.</summary>
    static class StandIn
    {
        public static ErpServer Start(params string[] without)
        {
            // The seed is read from the test output folder. The without names go to the server
            // unchanged.
            var server = new ErpServer(FreeUrl(), Seed.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")), without);
            server.Start();
            return server;
        }

        /// <summary>A loopback address where nothing listens.</summary>
        public static string FreeUrl()
        {
            // Port 0 lets the system pick a free port. The listener is stopped right away so the
            // port is left unbound.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }
    }
}
