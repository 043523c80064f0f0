/*
 * Drives the app through AppHost against a Server seeded from JSON, covering offered jobs,
 * rejected job stops, added stops, ad hoc pickups and deliveries, and self-assigned work orders.
 * Every step sends a command aimed at an element number that app.Number looks up in the printed
 * screen, then blocks in WaitFor until the expected text appears. Assertions read server.Received,
 * the server's log of requests, where a change that alters the stops shows up as its own line
 * followed by a "received: jobStops" line. Tests that restart the app pass the first AppHost's
 * home directory to the second one, so files the app saved carry over.
 */
using System.IO;
using Xunit;

namespace AppTests
{
    /// <summary>Offered jobs, rejected jobs, added stops, ad hoc pickups and deliveries.</summary>
    public class JobTests
    {
        /// <summary>Acme's pickup (job 1001), and Bolt's delivery (job 1002) offered to the
        /// driver; the customer C300 is City Clinic.</summary>
        private const string SEED = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""postalCode"": ""62704"" },
            { ""stopID"": ""S2"", ""name"": ""Bolt Hardware"", ""streetNumber"": ""5"", ""streetName"": ""Oak Ave"", ""postalCode"": ""62701"" },
            { ""stopID"": ""S3"", ""name"": ""City Clinic"", ""streetNumber"": ""80"", ""streetName"": ""Elm St"", ""postalCode"": ""62702"" } ],
          ""customers"": [ { ""shipToCode"": ""C300"", ""stopID"": ""S3"", ""name"": ""City Clinic"" } ],
          ""manifests"": [ { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
              { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""jobStops"": [ { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1 } ] },
              { ""jobID"": ""J2"", ""jobNumber"": ""1002"", ""jobStops"": [ { ""jobStopID"": ""JS2"", ""stopID"": ""S2"", ""stopType"": ""D"", ""sequence"": 2, ""status"": ""Offered"" } ] } ] } ] }";

        /// <summary>Logs in and chooses M1: its menu.</summary>
        private static void chooseManifest(AppHost app, Server server)
        {
            // Login starts the message poll, and job JS2 is seeded with status Offered, so an
            // alert always follows login in this file.
            app.login(server.url, "secret");
            // the message poll, started at login, finds the job offered: the app beeps
            app.WaitFor("message: Please look for an alert");
            // The alert has to be dismissed before app.chooseManifest, or that step's taps would
            // land behind the alert.
            app.Send("tap " + app.Number("alert button: OK"));
            app.chooseManifest();
        }

        /// <summary>From the ad hoc menu: a delivery of the reference scanned, by the POD name if one
        /// is given, with the photo if one is given, signed with one stroke and completed.</summary>
        private static void adHocDelivery(AppHost app, string reference, string podName, string photo = null)
        {
            // The caller must already be on the ad hoc menu, and this method leaves the app there
            // again at the end, so calls can be chained.
            app.Send("tap " + app.Number("row: Ad Hoc Delivery"));
            // The Signature tab shows that the delivery screen is up; the Delivery tab, which
            // holds the reference fields, is opened after it.
            app.WaitFor("tab: Signature");
            app.Send("tap " + app.Number("tab: Delivery"));
            app.Send("tap " + app.Number("button: Scan"));
            // Scan turning disabled shows the tap was handled, so the reference typed next goes to
            // a screen that has settled.
            app.WaitFor("button: Scan (disabled)");
            app.Send("type " + app.Number("Delivery reference") + " " + reference);
            // The quoted value in the output confirms that the field holds the whole reference
            // before anything depends on it.
            app.WaitFor("\"" + reference + "\"");
            if (podName != null)
            {
                app.Send("type " + app.Number("POD name") + " " + podName);
                app.WaitFor("\"" + podName + "\"");
            }
            if (photo != null)
            {
                // The camera command gives the app the photo path first, so the Photo tap that
                // follows picks up that file.
                app.Send("camera " + photo);
                app.Send("tap " + app.Number("button: Photo"));
            }
            app.Send("tap " + app.Number("button: Enter"));
            // Enter turning disabled marks the reference as taken; only then is the Signature tab
            // opened.
            app.WaitFor("button: Enter (disabled)");
            app.Send("tap " + app.Number("tab: Signature"));
            app.WaitFor("button: Complete Delivery");
            // Draws one stroke from (10, 10) to (100, 100); the label changing from "0 lines" to
            // "1 lines" proves the stroke was recorded.
            app.Send("touch " + app.Number("drawing: 0 lines") + " 10 10 100 100");
            app.WaitFor("drawing: 1 lines");
            app.Send("tap " + app.Number("button: Complete Delivery"));
            // The return to AdHocMenuUI marks the delivery as complete, which later calls and
            // asserts rely on.
            app.WaitFor("=== AdHocMenuUI");
        }

        [Fact]
        public void JobsOfferedAfterAPushAreAccepted()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                chooseManifest(app, server);
                // The simulated push makes the app show the offered job again, this time as the
                // accept/reject list.
                app.Send("push new job");
                string offered = app.WaitFor("button: Reject All");
                Assert.Contains("=== AcceptRejectJobsUI", offered);
                // Rows read job number, stop type, then stop name: job 1002 is a delivery (D) at
                // stop S2.
                Assert.Contains("row: 1002 D Bolt Hardware", offered);
                // a row opens the detail of its job's stop, which is selected; Back leads to the list
                app.Send("tap " + app.Number("row: 1002 D Bolt Hardware"));
                app.WaitFor("label: Bolt Hardware (1 job)");
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== AcceptRejectJobsUI");
                // Accept All sends the acceptance and shows HttpUI while it waits; the next stop
                // becomes S2's detail.
                app.Send("tap " + app.Number("button: Accept All"));
                app.WaitFor("=== HttpUI");
                app.WaitFor("row: Stop Detail: Bolt Hardware");
                // The regex requires ACCEPT_JOBS with any session, manifest M1 and the single job
                // stop JS2, followed directly by a fresh stops download.
                Assert.Matches("ACCEPT_JOBS\\|[^|]+\\|M1\\|jobStopIDs=JS2\nreceived: jobStops\\|", server.Received);
                // Screens that run without throwing must leave no unhandled exception in the error
                // output.
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void TickedJobStopsAreRejectedOnceConfirmedAndNoneTickedIsRefused()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                chooseManifest(app, server);
                // The first stop by sequence is S1, the pickup of job 1001; its detail screen
                // offers Reject Job.
                app.Send("tap " + app.Number("row: Next Stop: Acme Supply"));
                app.WaitFor("row: Reject Job");
                app.Send("tap " + app.Number("row: Reject Job"));
                app.WaitFor("row: 1001 P Acme Supply");
                // Select with no row selected does nothing
                app.Send("tap " + app.Number("button: Select"));
                // Reject with nothing ticked must give a message rather than fail; the assert also
                // rules out a null-reference error in that message.
                app.Send("tap " + app.Number("button: Reject"));
                Assert.DoesNotContain("Object reference", app.WaitFor("message: No job stops selected"));
                app.Send("tap " + app.Number("alert button: OK"));
                // A tap on the row ticks it, and the row is then printed with "(checked)".
                app.Send("tap " + app.Number("row: 1001"));
                app.WaitFor("row: 1001 P Acme Supply | (checked)");
                app.Send("tap " + app.Number("button: Reject"));
                app.WaitFor("Reject the selected job stops?");
                // Only the Yes in the confirmation sends the rejection.
                app.Send("tap " + app.Number("button: Yes"));
                app.WaitFor("=== HttpUI");
                // With JS1 rejected, S2 becomes the next stop.
                Assert.Contains("row: Next Stop: Bolt Hardware", app.WaitFor("row: Close Manifest"));
                // rejectJob carries the session and JS1, and a stops download follows it.
                Assert.Matches("rejectJob\\|[^|]+\\|JS1\nreceived: jobStops\\|", server.Received);
                // Bolt, selected, holds only the job offered: once that is rejected, no stop is selected
                app.Send("tap " + app.Number("row: Next Stop: Bolt Hardware"));
                app.WaitFor("row: Stop Detail: Bolt Hardware");
                // A second push shows the offer list again, now opened over S2's stop detail.
                app.Send("push new job");
                app.WaitFor("button: Reject All");
                app.Send("tap " + app.Number("button: Reject All"));
                app.WaitFor("=== HttpUI");
                app.WaitFor("row: Close Manifest");
                // After Reject All the app goes through HttpUI back to the menu, and the server
                // logs a REJECT_JOBS request.
                Assert.Contains("REJECT_JOBS|", server.Received);
            }
        }

        [Fact]
        public void AStopIsAddedByShipToCodeAndAnUnknownCodeIsRefused()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                chooseManifest(app, server);
                app.Send("tap " + app.Number("row: Add Stops"));
                app.WaitFor("=== AddStopsUI");
                // C300 is the one ship-to code in the seed's customers list.
                app.Send("type " + app.Number("Ship-to code") + " C300");
                app.WaitFor("\"C300\"");
                app.Send("tap " + app.Number("button: Enter"));
                // The added stop shows in the field as its new ID "AS1" followed by the code.
                app.WaitFor("text field: Stops added: \"AS1 - C300\"");
                app.Send("type " + app.Number("Ship-to code") + " C999");
                app.WaitFor("\"C999\"");
                app.Send("tap " + app.Number("button: Enter"));
                // C999 matches no customer, so the app shows a refusal instead of adding a stop.
                app.WaitFor("message: No customer has the ship-to code C999");
                Assert.Contains("ADD_STOPS|", server.Received);
                // once added, the stops come again
                Assert.Matches("\\|M1\\|shipToCode=C300\nreceived: jobStops\\|", server.Received);
            }
        }

        [Fact]
        public void AdHocPickupsAndDeliveriesAreKeptAndSentAndAnEmptyReferenceIsRefused()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                chooseManifest(app, server);
                app.Send("tap " + app.Number("row: Ad Hoc Pickup/Delivery"));
                app.WaitFor("row: Ad Hoc Delivery");
                adHocDelivery(app, "D-76", "Jane Doe");
                app.Send("tap " + app.Number("row: Ad Hoc Pickup"));
                app.WaitFor("=== AdHocPickupUI");
                // Enter with an empty pickup reference must be refused with a message.
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("message: Enter or scan a reference");
                app.Send("tap " + app.Number("alert button: OK"));
                string photo = Path.Combine(app.home, "photo.jpg");
                // The photo file goes in the app's home directory, which the camera command then
                // points at.
                File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                app.Send("camera " + photo);
                app.Send("tap " + app.Number("button: Photo"));
                // The Photo tap prints nothing else to wait for, so the echo of the tap command
                // serves as the sync point.
                app.WaitFor("> tap");
                app.Send("type " + app.Number("Pickup reference") + " R-56");
                app.WaitFor("\"R-56\"");
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("text field: Last scanned: \"R-56\"");
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== AdHocMenuUI");
                // opened again, the pickup offers its Photo button
                app.Send("tap " + app.Number("row: Ad Hoc Pickup"));
                app.WaitFor("=== AdHocPickupUI");
                // Number is called here only to look up the Photo button on the reopened screen;
                // nothing is sent.
                app.Number("button: Photo");
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== AdHocMenuUI");
                string podPhoto = Path.Combine(app.home, "pod.jpg");
                File.WriteAllBytes(podPhoto, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0xFF, 0xD9 });
                adHocDelivery(app, "D-77", "Jane Doe", podPhoto);
                // Ad hoc records reach the server some time after the screen returns, so this
                // polls up to 50 times, 100 ms apart (about 5 s), for the D-77 record.
                for (int i = 0; i < 50 && !server.Received.Contains("|D-77|M1"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Matches("adHoc\\|[^|]+\\|P\\|[^|]+\\|R-56\\|M1\\|\\|\\|\\|file://[^\n]+\\.jpg\n", server.Received);
                // D-76 was made without a photo: its record has the POD name, a date-time, a field
                // of digits, commas and spaces, and an empty last field.
                Assert.Matches("adHoc\\|[^|]+\\|D\\|[^|]+\\|D-76\\|M1\\|Jane Doe\\|[0-9-]+ [0-9:]+\\|[0-9, ]+\\|\n", server.Received);
                // each delivery carries the photo taken on its own Delivery tab, or none
                Assert.Matches("photo\\|[^|]+\\|True\\|5\\|D-77\\|1\\|file://[^|]+\\|False\\|/9j/4P/Z\n", server.Received);
                Assert.Matches("adHoc\\|[^|]+\\|D\\|[^|]+\\|D-77\\|M1\\|Jane Doe\\|[^\n]+\\|file://[^\n]+\\.jpg\n", server.Received);
            }
        }

        [Fact]
        public void AnAdHocPickupAndDeliveryMadeWhileTheServerIsAwayAreKeptAndSentAfterARestart()
        {
            string home;
            // This server is not in a using block because the test disposes of it partway through,
            // once the manifest has been chosen.
            Server away = new Server(SEED);
            using (AppHost app = new AppHost())
            {
                chooseManifest(app, away);
                // From here on the server is gone, so every record has to be kept by the app.
                away.Dispose();
                app.Send("tap " + app.Number("row: Ad Hoc Pickup/Delivery"));
                app.WaitFor("row: Ad Hoc Delivery");
                app.Send("tap " + app.Number("row: Ad Hoc Pickup"));
                app.WaitFor("=== AdHocPickupUI");
                app.Send("type " + app.Number("Pickup reference") + " R-57");
                app.WaitFor("\"R-57\"");
                app.Send("tap " + app.Number("button: Enter"));
                // With no server, Enter brings up a Cancel/OK dialog; OK keeps the pickup, and the
                // field then shows it as last scanned.
                app.WaitFor("button: Cancel");
                app.Send("tap " + app.Number("button: OK"));
                app.WaitFor("text field: Last scanned: \"R-57\"");
                // the delivery completes with the customer data kept since login
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== AdHocMenuUI");
                // A null POD name skips that field; the delivery still completes with the customer
                // data kept since login.
                adHocDelivery(app, "D-78", null);
                app.Exit();
                // The home directory is saved so a second AppHost can start on the same stored
                // files.
                home = app.home;
            }
            // adHoc.txt holds the pending records in the order they were made: a P line, then a D
            // line.
            Assert.Matches("^P\\|[^\n]+\nD\\|", File.ReadAllText(Path.Combine(home, "Library", "AppDir", "adHoc.txt")));
            using (Server server = new Server(SEED))
            using (AppHost again = new AppHost(home))
            {
                // M1 is still chosen: the poll made at login may show its job offered over the menu
                again.login(server.url, "secret", "Connection successful");
                // Polls up to about 5 s until the D-78 record arrives, showing the kept records
                // are sent after the restart.
                for (int i = 0; i < 50 && !server.Received.Contains("|D-78|"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Matches("adHoc\\|[^|]+\\|P\\|[^|]+\\|R-57\\|M1\\|", server.Received);
                Assert.Matches("adHoc\\|[^|]+\\|D\\|[^|]+\\|D-78\\|M1\\|", server.Received);
            }
        }
    
        [Fact]
        public void AWorkOrderOfTheBoardIsSelfAssignedAndItsStopFollows()
        {
            // Drops SEED's last brace and appends an event type and a board job J9 whose pickup is
            // at S3, a stop not yet on M1.
            string seed = SEED.Substring(0, SEED.Length - 1) + @", ""eventTypes"": [ { ""eventTypeID"": ""E1"", ""eventType"": ""Work Order"" } ],
              ""board"": [ { ""jobID"": ""J9"", ""jobNumber"": ""2001"", ""jobStops"": [ { ""jobStopID"": ""JS9"", ""stopID"": ""S3"", ""stopType"": ""P"", ""sequence"": 5 } ] } ] }";
            using (Server server = new Server(seed))
            using (AppHost app = new AppHost())
            {
                chooseManifest(app, server);
                app.Send("tap " + app.Number("row: Self Assign"));
                app.WaitFor("title: Create Event");
                // The same picker steps run for the Location field, then for the Event type field.
                foreach (string[] pick in new[] { new[] { "Location", "Acme Supply" }, new[] { "Event type", "Work Order" } })
                {
                    app.Send("tap " + app.Number("text field: " + pick[0]));
                    app.WaitFor("picker row: " + pick[1]);
                    app.Send("tap " + app.Number("picker row: " + pick[1]));
                    app.WaitFor(pick[1] + " (selected)");
                    app.Send("tap " + app.Number("bar button: OK"));
                    // the picker's screen may be printed again (the poll's badge): the closed one follows the tap
                    app.WaitFor("> tap");
                    app.WaitFor(pick[0] + ": \"" + pick[1] + "\"");
                }
                app.Send("type " + app.Number("text field: Reference") + " 2001");
                app.WaitFor("\"2001\"");
                // Return in the Reference field submits the self-assign request; no separate
                // button is used.
                app.Send("return " + app.Number("text field: Reference"));
                app.WaitFor("message: Self-assign request sent");
                // The request carries M1, the event type, the location, an empty field, reference
                // 2001, the word "typed", and one more field, then a stops download.
                Assert.Matches("selfAssign\\|[^|]+\\|M1\\|Work Order\\|Acme Supply\\|\\|2001\\|typed\\|[^\n]+\nreceived: jobStops\\|", server.Received);
                app.Send("tap " + app.Number("back: Main Menu"));
                app.WaitFor("row: Stops");
                app.Send("tap " + app.Number("row: Stops"));
                app.WaitFor("=== StopListUI");
                // The stop list now includes S3, the stop brought in by board job J9.
                app.WaitFor("City Clinic");
            }
        }
}
}
