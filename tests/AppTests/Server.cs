using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AppTests
{
    /// <summary>
    /// The server replacement, started on a free port of this machine, seeded with one driver or
    /// with the JSON given.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly Process process;
        public readonly string url;
        private readonly System.Text.StringBuilder received = new System.Text.StringBuilder();

        /// <summary>The requests the server printed, a "received: " line each.</summary>
        public string Received { get { lock (received) return received.ToString(); } }

        public const string DRIVER = "\"drivers\": [ { \"userName\": \"driver1\", \"password\": \"secret\", \"driverID\": \"D100\", \"driverCode\": \"100\", \"siteName\": \"Main Depot\" } ]";

        /// <summary>A port given starts the server there, as when it comes back after being down.</summary>
        public Server(string seedJson = "{ " + DRIVER + " }", int port = 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, port);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string seed = Path.Combine(Directory.CreateTempSubdirectory("seed").FullName, "seed.json");
            File.WriteAllText(seed, seedJson);
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CourierServer.dll") + " " + port + " " + seed)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            process = Process.Start(psi);
            ManualResetEventSlim started = new ManualResetEventSlim();
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (received) received.Append(e.Data).Append('\n'); started.Set(); };
            process.BeginOutputReadLine();
            started.Wait(20000);
            url = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
