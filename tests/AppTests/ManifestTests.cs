/*
 * Checks listing, choosing, creating, closing and optimizing manifests against a Server seeded
 * with three manifests, two for driver D100 and one for D200. The list helper drives the Choose
 * Manifest screen: it types a value, picks a search kind by index and submits, and choose uses it
 * to open one manifest by driver ID. Assertions match the order and fields of the lines in
 * server.Received; restart tests reuse the app's home directory to show what the app kept locally.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace AppTests
{
    public class ManifestTests
    {
        /// <summary>Acme and Bolt have pickups, City two deliveries; optimizing puts Bolt (62701) before Acme (62704).</summary>
        private const string SEED = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""postalCode"": ""62704"" },
            { ""stopID"": ""S2"", ""name"": ""Bolt Hardware"", ""streetNumber"": ""5"", ""streetName"": ""Oak Ave"", ""postalCode"": ""62701"" },
            { ""stopID"": ""S3"", ""name"": ""City Clinic"", ""streetNumber"": ""80"", ""streetName"": ""Elm St"", ""postalCode"": ""62702"" } ],
          ""manifests"": [
            { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
              { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""jobStops"": [
                { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1, ""pieces"": [ { ""pieceRef"": ""P100"" } ] },
                { ""jobStopID"": ""JS2"", ""stopID"": ""S3"", ""stopType"": ""D"", ""sequence"": 3 } ] },
              { ""jobID"": ""J2"", ""jobNumber"": ""1002"", ""jobStops"": [
                { ""jobStopID"": ""JS3"", ""stopID"": ""S2"", ""stopType"": ""P"", ""sequence"": 2 },
                { ""jobStopID"": ""JS4"", ""stopID"": ""S3"", ""stopType"": ""D"", ""sequence"": 4 } ] } ] },
            { ""manifestID"": ""M2"", ""date"": ""2026-12-15"", ""type"": ""Pickup"", ""route"": ""R9"", ""driverID"": ""D100"" },
            { ""manifestID"": ""M3"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D200"" } ] }";

        /// <summary>
        /// These are the picker rows in index order; list sends an index and checks that
        /// KINDS[index] shows as selected.
        /// </summary>
        private static readonly string[] KINDS = { "Driver ID", "Driver code", "Route name" };

        /// <summary>Choose Manifest, a value, its kind rolled to in the box, Enter: the manifest list.</summary>
        private static void list(AppHost app, int kind, string value)
        {
            app.Send("tap " + app.Number("row: Choose Manifest"));
            app.WaitFor("=== GetManifestsForUI");
            app.Send("type " + app.Number("driver code or route name") + " " + value);
            app.WaitFor("\"" + value + "\"");
            app.Send("tap " + app.Number("text field: Manifests for"));
            app.WaitFor("bar button: OK");
            // The pick command takes the row index, so kind 2 selects "Route name".
            app.Send("pick " + app.Number("picker row: Driver ID") + " " + kind);
            app.WaitFor("picker row: " + KINDS[kind] + " (selected)");
            app.Send("tap " + app.Number("button: Enter"));
            app.WaitFor("=== ManifestListUI");
        }

        private static void choose(AppHost app, string manifest)
        {
            // Manifests are always looked up by driver ID D100, which lists M1 and M2.
            list(app, 0, "D100");
            app.WaitFor("row: " + manifest);
            app.Send("tap " + app.Number("row: " + manifest));
            app.WaitFor("row: Close Manifest");
        }

        [Fact]
        public void MenuRowsWhoseScreensComeLaterLeaveTheMenuAsItIs()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: Choose Manifest"));
                app.WaitFor("=== GetManifestsForUI");
                // Backing out of the manifest search must return to the menu without errors.
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== MenuUI");
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void ManifestsForADriverCodeOrARouteAreListedAndSorted()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                // a kind picked while the value is empty sends nothing; picked with one, it sends
                app.Send("tap " + app.Number("row: Choose Manifest"));
                app.WaitFor("=== GetManifestsForUI");
                app.Send("tap " + app.Number("text field: Manifests for"));
                app.WaitFor("bar button: OK");
                // With the value still empty, choosing Driver code and pressing OK must send no
                // request.
                app.Send("tap " + app.Number("picker row: Driver code"));
                app.Send("tap " + app.Number("bar button: OK"));
                // The Enter button's element number, 4, is part of the awaited text, which
                // confirms the screen printed again with no change.
                app.WaitFor("[4] button: Enter");
                app.Send("type " + app.Number("driver code or route name") + " 100");
                app.WaitFor("\"100\"");
                app.Send("tap " + app.Number("text field: Manifests for"));
                app.WaitFor("bar button: OK");
                // With "100" typed, OK sends the search at once as kind 1, and only M2 is listed.
                app.Send("tap " + app.Number("bar button: OK"));
                app.WaitFor("row: M2 2026-12-15 Pickup R9");
                app.Send("tap " + app.Number("bar button: Back"));
                // M3 belongs to driver D200 and must not appear in the D100 search.
                Assert.DoesNotContain("row: M3", app.WaitFor("=== MenuUI"));

                list(app, 2, "R7");
                app.WaitFor("row: M3");
                app.Send("tap " + app.Number("segment: Stop"));
                // After sorting by Stop, route R7 lists M1 and M3 but not M2, whose route is R9.
                string sorted = app.WaitFor("segment: Stop (selected)") + app.WaitFor("row: M1");
                Assert.DoesNotContain("row: M2", sorted);
                Assert.Contains("row: M3", sorted);
                // The requests are in order: kind 1 with "100", then kind 2 with "R7".
                Assert.Matches("manifests\\|[^|]+\\|1\\|100\n(.|\n)*manifests\\|[^|]+\\|2\\|R7\n", server.Received);
                // No request may carry kind 1 with an empty value.
                Assert.DoesNotContain("|1|\n", server.Received);
            }
        }

        [Fact]
        public void AChosenManifestAndItsStopsAreKeptAcrossARestart()
        {
            using (Server server = new Server(SEED))
            {
                string home;
                using (AppHost app = new AppHost())
                {
                    home = app.home;
                    app.login(server.url, "secret");
                    choose(app, "M1");
                    // S1 is the next stop because JS1 has the lowest sequence.
                    Assert.Contains("row: Next Stop: Acme Supply", app.Output);
                    app.Send("quit");
                    app.Exit();
                }
                using (AppHost app = new AppHost(home))
                {
                    // After the restart, login shows the same chosen manifest and next stop as
                    // before.
                    Assert.Contains("row: Next Stop: Acme Supply", app.login(server.url, "secret"));
                    app.Send("tap " + app.Number("row: Next Stop"));
                    string stop = app.WaitFor("row: Log Off");
                    Assert.Contains("row: Stop Detail: Acme Supply", stop);
                    // S1's job stop is a pickup with piece P100, so only Pickup Pieces is offered.
                    Assert.Contains("row: Pickup Pieces", stop);
                    Assert.DoesNotContain("row: Deliver Pieces", stop);
                }
                // Stops were downloaded once in total, so the second run read them from what the
                // app had kept.
                Assert.Single(Regex.Matches(server.Received, "received: jobStops"));
            }
        }

        [Fact]
        public void CreateManifestRefusesAMileageThatIsNoNumberThenMakesTheNewOneCurrent()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                list(app, 0, "D100");
                app.Send("tap " + app.Number("row: --New--"));
                app.WaitFor("=== CreateManifestUI");
                app.Send("type " + app.Number("Start zone") + " North");
                app.WaitFor("\"North\"");
                // A non-number, an empty value and an eleven-digit number are each refused with
                // the same message.
                foreach (string mileage in new[] { "12a", "", "99999999999" })
                {
                    app.Send("type " + app.Number("Start mileage") + " " + mileage);
                    app.Send("tap " + app.Number("button: Enter"));
                    app.WaitFor("message: Mileage number not entered in correct format.");
                    app.Send("tap " + app.Number("alert button: OK"));
                }
                app.Send("type " + app.Number("Start mileage") + " 1200");
                app.Send("type " + app.Number("Start ZIP") + " 62701");
                app.WaitFor("\"62701\"");
                app.Send("tap " + app.Number("button: Enter"));
                // The new manifest is numbered M4, after the three seeded ones, and becomes the
                // chosen one.
                Assert.Contains("label: Manifest M4", app.WaitFor("row: Close Manifest"));
                // The request carries D100, the start zone, the ZIP, mileage 1200 and "100", and
                // it is sent exactly once even though three attempts were refused.
                Assert.Single(Regex.Matches(server.Received, "createManifest\\|[^|]+\\|D100\\|North\\|62701\\|1200\\|100\n"));
            }
        }

        [Fact]
        public void CloseManifestRefusesNoMileageThenTheServerClosesItAndTheAppDropsIt()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                choose(app, "M1");
                app.Send("tap " + app.Number("row: Close Manifest"));
                app.WaitFor("=== CloseManifestUI");
                // Enter with no end mileage is refused before any request is made.
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("message: Mileage number not entered.");
                app.Send("tap " + app.Number("alert button: OK"));
                // no out time given: now
                app.Send("type " + app.Number("End mileage") + " 1288");
                app.WaitFor("\"1288\"");
                app.Send("tap " + app.Number("button: Enter"));
                // Once closed, M1 is dropped from the list while M2 is still listed.
                Assert.DoesNotContain("row: M1", app.WaitFor("=== ManifestListUI") + app.WaitFor("row: M2"));
                // The field between M1 and the mileage is all digits, the out time the app filled
                // in.
                Assert.Matches("closeManifest\\|[^|]+\\|M1\\|\\d+\\|1288\n", server.Received);
                // M2 with the out time set
                app.Send("tap " + app.Number("row: M2"));
                app.WaitFor("row: Close Manifest");
                app.Send("tap " + app.Number("row: Close Manifest"));
                app.WaitFor("=== CloseManifestUI");
                app.Send("tap " + app.Number("Out date and time"));
                app.WaitFor("alert action: Set");
                // Set in the date alert fills in the out time; the request still carries a numeric
                // time.
                app.Send("tap " + app.Number("alert action: Set"));
                app.Send("type " + app.Number("End mileage") + " 1300");
                app.WaitFor("\"1300\"");
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("=== ManifestListUI");
                Assert.Matches("closeManifest\\|[^|]+\\|M2\\|\\d+\\|1300\n", server.Received);
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("row: Choose Manifest");
            }
        }

        [Fact]
        public void OptimizeShowsTheAnswerAndTheNewStopOrderAndAlertDispatchShowsItsAnswer()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                choose(app, "M1");
                app.Send("tap " + app.Number("row: Optimize Manifest"));
                // Optimizing puts S2 (postal code 62701) before S1 (62704), so S2 becomes the next
                // stop.
                Assert.Contains("row: Next Stop: Bolt Hardware", app.WaitFor("prompt: Manifest optimization started") + app.WaitFor("row: Log Off"));
                app.Send("tap " + app.Number("row: Alert Dispatch"));
                app.WaitFor("prompt: Dispatch alerted: 2 jobs ready to leave");
                // readyToLeave lists both jobs of M1, J1 and J2, after the optimize request.
                Assert.Matches("optimizeManifest\\|[^|]+\\|M1\n(.|\n)*readyToLeave\\|[^|]+\\|J1\\|J2\n", server.Received);
                // dispatch puts City first on the server; Refresh downloads the stops again
                using (System.Net.Http.HttpClient dispatch = new System.Net.Http.HttpClient())
                {
                    // A second client logs in as DISPATCH; the fourth field of the pipe-separated
                    // reply is its session.
                    string session = dispatch.PostAsync(server.url, new System.Net.Http.StringContent("login|driver1|secret|DISPATCH")).Result.Content.ReadAsStringAsync().Result.Split('|')[3];
                    // resequenceStops with JS2 puts S3 first on the server; the app does not see
                    // this until it refreshes.
                    dispatch.PostAsync(server.url, new System.Net.Http.StringContent("resequenceStops|" + session + "|M1|JS2")).Result.Dispose();
                }
                app.Send("tap " + app.Number("bar button: Refresh"));
                Assert.Contains("row: Next Stop: City Clinic", app.WaitFor("=== HttpUI") + app.WaitFor("row: Log Off"));
                // With the server disposed of, both Alert Dispatch and Refresh fail.
                server.Dispose();
                app.Send("tap " + app.Number("row: Alert Dispatch"));
                app.WaitFor("prompt: Could not alert dispatch: Failed to connect to server.");
                // a Refresh that fails keeps the manifest and its stops
                app.Send("tap " + app.Number("bar button: Refresh"));
                app.WaitFor("message: Failed to connect to server.");
                app.Send("tap " + app.Number("alert button: OK"));
                // The failed Refresh keeps the chosen manifest, so the next stop is still S3 and
                // Close Manifest is still shown.
                Assert.Contains("row: Next Stop: City Clinic", app.WaitFor("row: Log Off"));
                app.Number("row: Close Manifest");
            }
        }

        [Fact]
        public void StopsThatCannotBeHadDropTheChosenManifest()
        {
            using (AppHost app = new AppHost())
            {
                using (Server server = new Server(SEED))
                {
                    app.login(server.url, "secret");
                    list(app, 0, "D100");
                    app.WaitFor("row: M1");
                }
                // M1 is tapped after the server has gone, so its stops cannot be fetched, and the
                // app goes back to the menu without a chosen manifest.
                app.Send("tap " + app.Number("row: M1"));
                app.WaitFor("Failed to connect to server.");
                app.WaitFor("row: Choose Manifest");
            }
        }
    }
}
