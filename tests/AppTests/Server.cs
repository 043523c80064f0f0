using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AppTests
{
    /// <summary>
    /// The server replacement, started on a free port of this machine with one seeded driver.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly Process process;
        public readonly string url;

        public Server()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string seed = Path.Combine(Directory.CreateTempSubdirectory("seed").FullName, "seed.json");
            File.WriteAllText(seed, "{ \"drivers\": [ { \"userName\": \"driver1\", \"password\": \"secret\", \"driverID\": \"D100\", \"driverCode\": \"100\", \"siteName\": \"Main Depot\" } ] }");
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CourierServer.dll") + " " + port + " " + seed)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            process = Process.Start(psi);
            process.StandardOutput.ReadLine();
            url = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            process.Kill();
        }
    }
}
