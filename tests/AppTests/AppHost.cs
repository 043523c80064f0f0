using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace AppTests
{
    /// <summary>
    /// Runs the app as the README starts it, in its own Library folder (HOME), and drives the
    /// text-mode host by its commands.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        public readonly string home;

        public AppHost(string home = null)
        {
            this.home = home ?? Directory.CreateTempSubdirectory("lorralor").FullName;
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "comalmevanmobile.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.Environment["HOME"] = this.home;
            process = Process.Start(psi);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
            process.ErrorDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.Append(e.Data).Append('\n'); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public string Output { get { lock (output) return output.ToString(); } }

        private readonly StringBuilder errors = new StringBuilder();

        /// <summary>What the app wrote to standard error (the host's unhandled exceptions among it).</summary>
        public string Errors { get { lock (errors) return errors.ToString(); } }

        /// <summary>Waits until the output since the last mark holds the text; returns that part.</summary>
        public string WaitFor(string text, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                string o = Output.Substring(mark);
                int i = o.IndexOf(text, StringComparison.Ordinal);
                if (i >= 0) { mark += i + text.Length; return o; }
                if (process.HasExited) break;
                Thread.Sleep(50);
            }
            throw new Exception("'" + text + "' not shown; output was:\n" + Output);
        }

        private int mark;

        public void Send(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
        }

        /// <summary>The number the host gives the element whose line holds the text, on the last screen shown
        /// (waiting a little while the screen is still being printed); a text ending in a line break matches the
        /// line's end, as "button: \n" a button with no title.</summary>
        public int Number(string text)
        {
            for (int tries = 0; ; tries++)
            {
                string o = Output;
                int screen = o.LastIndexOf("=== ", StringComparison.Ordinal);
                foreach (string line in o.Substring(screen).Split('\n'))
                    if (line.StartsWith("[") && (line + "\n").Contains(text))
                        return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
                if (tries == 40) throw new Exception("no element '" + text + "' on screen:\n" + o.Substring(screen));
                Thread.Sleep(50);
            }
        }

        /// <summary>Points Setup at the server and logs in; returns the screen shown after Login.</summary>
        public string login(string url, string password, string shown = "row: Log Off")
        {
            if (!Output.Contains("=== LoginUI")) agree();
            WaitFor("tab: Setup");
            Send("tap " + Number("tab: Setup"));
            WaitFor("text field: Server");
            Send("type " + Number("text field: Server") + " " + url);
            WaitFor(url);
            Send("tap " + Number("tab: Login"));
            WaitFor("text field: Password");
            Send("type " + Number("User name") + " driver1");
            WaitFor("\"driver1\"");
            Send("type " + Number("Password") + " " + password);
            WaitFor("\"" + new string('*', password.Length) + "\"");
            Send("tap " + Number("button: Login"));
            return password == "secret" ? WaitFor(shown) : WaitFor("alert button: OK");
        }

        /// <summary>Choose Manifest for driver D100, then manifest M1: the manifest's menu.</summary>
        public void chooseManifest()
        {
            Send("tap " + Number("row: Choose Manifest"));
            WaitFor("driver code or route name");
            Send("type " + Number("driver code or route name") + " D100");
            WaitFor("\"D100\"");
            Send("tap " + Number("button: Enter"));
            WaitFor("row: M1");
            Send("tap " + Number("row: M1"));
            WaitFor("row: Close Manifest");
        }

        /// <summary>Taps Agree on the licence agreement the app opens on.</summary>
        public void agree()
        {
            WaitFor("button: Agree");
            Send("tap " + Number("button: Agree"));
        }

        public int Exit(int seconds = 20)
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(seconds * 1000)) { process.Kill(); throw new Exception("app did not exit:\n" + Output); }
            return process.ExitCode;
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
        }
    }
}
