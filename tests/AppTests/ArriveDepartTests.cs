/*
 * Two end-to-end tests drive the app through AppHost against a seeded Server and check the Arrive
 * and Depart events the server receives. Each test logs in, opens manifest M1 and moves through
 * stop menus by tapping numbered elements, typing codes, or sending scans and camera images. The
 * second test restarts the app on the same HOME to carry arrivals over a restart.
 */
using System.IO;
using Xunit;

namespace AppTests
{
    public class ArriveDepartTests
    {
        /// <summary>Acme Supply and Acme Annex share the location code ACME; Bolt Hardware has BOLT.</summary>
        private const string SEED = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""postalCode"": ""62704"", ""locationCode"": ""ACME"" },
            { ""stopID"": ""S2"", ""name"": ""Acme Annex"", ""streetNumber"": ""14"", ""streetName"": ""Main St"", ""postalCode"": ""62704"", ""locationCode"": ""ACME"" },
            { ""stopID"": ""S3"", ""name"": ""Bolt Hardware"", ""streetNumber"": ""5"", ""streetName"": ""Oak Ave"", ""postalCode"": ""62701"", ""locationCode"": ""BOLT"" } ],
          ""manifests"": [
            { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
              { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""jobStops"": [
                { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1 },
                { ""jobStopID"": ""JS2"", ""stopID"": ""S2"", ""stopType"": ""D"", ""sequence"": 2 },
                { ""jobStopID"": ""JS3"", ""stopID"": ""S3"", ""stopType"": ""D"", ""sequence"": 3 } ] } ] } ] }";

        /// <summary>The requests the server received, once the events matching the pattern are among them.</summary>
        private static string events(Server server, string pattern)
        {
            // Polls up to 100 times with 100 ms sleeps, about ten seconds, until the pattern
            // matches the received text.
            for (int i = 0; i < 100 && !System.Text.RegularExpressions.Regex.IsMatch(server.Received, pattern); i++)
                System.Threading.Thread.Sleep(100);
            // The log is returned even on timeout, so the caller's Assert.Matches fails showing
            // all that was received.
            return server.Received;
        }

        /// <summary>An unknown code shows the not-found dialog; a scanned code arrives at both stops of
        /// that location, whose events reach the server.</summary>
        [Fact]
        public void ArriveLocationArrivesAtTheStopsOfTheCodeAndKeepsTheirEvents()
        {
            using (Server server = new Server(SEED))
            {
                // (.|\n)* lets the match cross line breaks, since each request is its own line;
                // JS1's Arrive must precede JS2's.
                string home, pattern = "M1\\|JS1\\|Arrive\\|ACME\\|(.|\n)*M1\\|JS2\\|Arrive\\|ACME\\|";
                using (AppHost app = new AppHost())
                {
                    home = app.home;
                    app.login(server.url, "secret");
                    app.chooseManifest();
                    app.Send("tap " + app.Number("row: Next Stop: Acme Supply"));
                    app.WaitFor("row: Arrive Location");
                    app.Send("tap " + app.Number("row: Arrive Location"));
                    app.WaitFor("=== ArriveLocationUI");
                    app.Send("type " + app.Number("text field: Location code") + " DOCK9");
                    app.WaitFor("\"DOCK9\"");
                    app.Send("tap " + app.Number("button: Enter"));
                    // DOCK9 matches no seeded stop, so Enter must show the not-found message.
                    app.WaitFor("message: No stop has the location code DOCK9.");
                    app.Send("tap " + app.Number("alert button: OK"));
                    // A scanned ACME must arrive at both stops sharing the code, not only the stop
                    // opened.
                    app.Send("scan ACME");
                    app.WaitFor("row: Arrived at Stop");
                    Assert.Matches(pattern, events(server, pattern));
                    // all was sent: Log Off does not ask
                    app.Send("tap " + app.Number("row: Log Off"));
                    // WaitFor returns the output since its last match, so an Unsent data prompt
                    // before the login screen would appear here.
                    Assert.DoesNotContain("Unsent data", app.WaitFor("=== LoginUI"));
                    app.Send("quit");
                    app.Exit();
                }
                // Checked after exit: JS3 has another location code, so no event of it may have
                // reached the server.
                Assert.DoesNotContain("JS3", server.Received);
            }
        }

        /// <summary>No code arrives at the first stop; after a restart no code departs it, a scanned
        /// code departs both stops of that location.</summary>
        [Fact]
        public void DepartLocationDepartsTheStopsArrivedAtOrThoseOfTheCode()
        {
            using (Server server = new Server(SEED))
            {
                string home;
                using (AppHost app = new AppHost())
                {
                    home = app.home;
                    app.login(server.url, "secret");
                    app.chooseManifest();
                    // An empty code with Enter arrives at the first stop, JS1, and returns to the
                    // menu.
                    app.Send("tap " + app.Number("row: Arrived at Stop"));
                    app.WaitFor("=== ArriveLocationUI");
                    app.Send("tap " + app.Number("button: Enter"));
                    app.WaitFor("=== MenuUI");
                    app.Send("quit");
                    app.Exit();
                }
                // Same HOME as the first run, so the chosen manifest is still stored and login
                // lands on the menu without choosing it again.
                using (AppHost app = new AppHost(home))
                {
                    app.login(server.url, "secret");
                    app.Send("tap " + app.Number("row: Next Stop: Acme Supply"));
                    app.WaitFor("row: Depart Location");
                    app.Send("tap " + app.Number("row: Depart Location"));
                    app.WaitFor("=== DepartLocationUI");
                    // With no code, Enter departs the stops arrived at, here JS1.
                    app.Send("tap " + app.Number("button: Enter"));
                    app.WaitFor("row: Next Stop: Acme Annex");
                    app.Send("tap " + app.Number("row: Next Stop: Acme Annex"));
                    app.WaitFor("row: Depart Location");
                    app.Send("tap " + app.Number("row: Depart Location"));
                    app.WaitFor("=== DepartLocationUI");
                    // Scanning ACME departs both ACME stops, which is why the pattern expects
                    // JS1's Depart twice.
                    app.Send("scan ACME");
                    app.WaitFor("row: Next Stop: Bolt Hardware");
                    // the camera's scan departs too
                    app.Send("tap " + app.Number("row: Next Stop: Bolt Hardware"));
                    app.WaitFor("row: Depart Location");
                    app.Send("tap " + app.Number("row: Depart Location"));
                    app.WaitFor("=== DepartLocationUI");
                    // The camera command names the image file the scanner decodes when Scan
                    // Barcode is tapped, departing JS3.
                    app.Send("camera " + BarcodeTests.picture(app, "bolt", "BOLT"));
                    app.Send("tap " + app.Number("button: Scan Barcode"));
                    app.WaitFor("=== MenuUI");
                }
                string pattern = "JS1\\|Arrive(.|\n)*JS1\\|Depart(.|\n)*JS1\\|Depart(.|\n)*JS2\\|Depart(.|\n)*JS3\\|Depart";
                Assert.Matches(pattern, events(server, pattern));
            }
        }
    }
}
