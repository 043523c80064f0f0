/*
 * Runs the app against a three-stop manifest and checks the stop list's sorting, the stop detail's
 * tabs, acknowledging, resequencing, the map, order documents with BOL photos, and stop events
 * kept across a restart. Screens are driven through tap, which taps an element and waits for text
 * shown after it. Queued events are checked with waitReceived, which polls the server's received
 * text. Most tests share SEED; some alter it with string replacements before the server starts.
 */
using System;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// The stop list, the stop detail and acknowledging, resequencing, and the map, document and
    /// web page of a stop.
    /// </summary>
    public class StopTests
    {
        /// <summary>Acme has job 1001's pickup, Bolt job 1002's, City both deliveries; order O-1 has a
        /// document (a one-page PDF) and a web page, order O-2 a document; a BOL can be photographed.</summary>
        private const string SEED = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""city"": ""Springfield"", ""postalCode"": ""62704"", ""latitude"": 39.78, ""longitude"": -89.65 },
            { ""stopID"": ""S2"", ""name"": ""Bolt Hardware"", ""streetNumber"": ""5"", ""streetName"": ""Oak Ave"", ""city"": ""Springfield"", ""postalCode"": ""62701"", ""latitude"": 39.8, ""longitude"": -89.64 },
            { ""stopID"": ""S3"", ""name"": ""City Clinic"", ""streetNumber"": ""80"", ""streetName"": ""Elm St"", ""city"": ""Springfield"", ""postalCode"": ""62702"", ""latitude"": 39.7, ""longitude"": -89.6 } ],
          ""manifests"": [ { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
            { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""orderNumber"": ""O-1"", ""jobStops"": [
                { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1, ""scheduledTime"": ""09:00"", ""weight"": ""12.5"", ""note"": ""Ask for pharmacy"", ""pieces"": [ { ""pieceRef"": ""P100"" }, { ""pieceRef"": ""P101"" } ] },
                { ""jobStopID"": ""JS2"", ""stopID"": ""S3"", ""stopType"": ""D"", ""sequence"": 3, ""scheduledTime"": ""11:00"", ""note"": ""Side door"" } ],
              ""documents"": [ { ""orderFileID"": ""F1"", ""filename"": ""O-1.pdf"", ""description"": ""Bill of lading"", ""content"": ""%PDF-1.4\n1 0 obj << /Type /Page >> endobj\n%%EOF\n"" },
                               { ""orderFileID"": ""F2"", ""filename"": ""https://acme.example/dock.html"", ""description"": ""Dock hours"" } ] },
            { ""jobID"": ""J2"", ""jobNumber"": ""1002"", ""orderNumber"": ""O-2"", ""orderID"": ""OID2"", ""jobStops"": [
                { ""jobStopID"": ""JS3"", ""stopID"": ""S2"", ""stopType"": ""P"", ""sequence"": 2, ""scheduledTime"": ""10:00"" },
                { ""jobStopID"": ""JS4"", ""stopID"": ""S3"", ""stopType"": ""D"", ""sequence"": 4, ""scheduledTime"": ""12:00"", ""note"": ""Ring twice"" } ],
              ""documents"": [ { ""orderFileID"": ""F3"", ""filename"": ""O-2.pdf"", ""description"": ""Invoice"", ""content"": ""%PDF-1.4\n%%EOF\n"" } ] } ] } ],
          ""documentTypes"": { ""BOL"": ""BOL_{0}"" } }";

        /// <summary>Logs in and chooses manifest M1: the menu of a manifest.</summary>
        private static void start(AppHost app, Server server)
        {
            app.login(server.url, "secret");
            app.chooseManifest();
        }

        /// <summary>
        /// The element's number is read from the current output before the tap, so the element must
        /// be on screen already; shown is the text that proves the next state has been drawn.
        /// </summary>
        internal static void tap(AppHost app, string element, string shown)
        {
            app.Send("tap " + app.Number(element));
            app.WaitFor(shown);
        }

        /// <summary>Departs the stop, whose menu is shown, and opens the ad hoc pickup.</summary>
        internal static void openAdHocPickup(AppHost app)
        {
            tap(app, "row: Depart Location", "=== DepartLocationUI");
            tap(app, "button: Enter", "row: Ad Hoc Pickup/Delivery");
            tap(app, "row: Ad Hoc Pickup/Delivery", "=== AdHocMenuUI");
            tap(app, "row: Ad Hoc Pickup", "=== AdHocPickupUI");
        }

        private static void waitReceived(Server server, string request)
        {
            // Polls up to 100 times, 100 ms apart, about ten seconds, before the assertion reports
            // the whole received text.
            for (int i = 0; i < 100 && !server.Received.Contains(request); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains(request, server.Received);
        }

        /// <summary>The rows' order: the index of each text on the screen.</summary>
        private static void assertOrder(string screen, params string[] rows)
        {
            // Compares each neighbouring pair's first position in the screen text, so every row
            // must appear before the next one named.
            for (int i = 1; i < rows.Length; i++)
                Assert.True(screen.IndexOf(rows[i - 1]) < screen.IndexOf(rows[i]), rows[i - 1] + " before " + rows[i] + " in\n" + screen);
        }

        [Fact]
        public void TheStopListSortsByDistanceAndAStopChosenOpensItsDetailAndIsSelected()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                start(app, server);
                tap(app, "row: Stops", "=== StopListUI");
                // Before any distance sort, the rows follow the job stops' sequence: S1, then S2,
                // then S3.
                assertOrder(app.WaitFor("row: City Clinic"), "row: Acme", "row: Bolt", "row: City");
                // The GPS is put at S2's coordinates. By distance, S2 is 0 away, S1 is 0.02
                // latitude and 0.01 longitude away, and S3 is 0.1 and 0.04 away, hence the order
                // S2, S1, S3.
                app.Send("gps 39.8 -89.64");
                tap(app, "segment: Distance", "segment: Distance (selected)");
                assertOrder(app.WaitFor("row: City Clinic"), "row: Bolt", "row: Acme", "row: City");

                tap(app, "row: City Clinic", "=== StopDetailUI");
                // Two jobs, because both deliveries, JS2 and JS4, are at S3.
                app.WaitFor("label: City Clinic (2 jobs)");
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "=== MenuUI");
                // The stop chosen from the list becomes the menu's selected stop.
                app.WaitFor("row: Stop Detail: City Clinic");
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void TheStopDetailsTabsShowTheStopAndAcknowledgingQueuesItsEvent()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                start(app, server);
                // Next Stop picks the first stop in sequence, S1, and the menu then offers Ack
                // Stop.
                tap(app, "row: Next Stop: Acme Supply", "row: Ack Stop");
                tap(app, "row: Stop Detail: Acme Supply", "=== StopDetailUI");
                string info = app.WaitFor("button: Complete Job");
                // 2 pcs counts JS1's two pieces, and the weight comes from JS1's weight field.
                Assert.Contains("label: 2 pcs", info);
                Assert.Contains("label: 12.5 lbs", info);
                // A Jobs row lists the type, time, stop name, street, city, postal code and
                // status, separated by " | ".
                tap(app, "segment: Jobs", "row: Pickup | 09:00 | Acme Supply | 12 Main St | Springfield | 62704 | Open | <- See");
                tap(app, "segment: More", "label: PICKUP");
                tap(app, "segment: Notes", "label: 1001: ");
                app.WaitFor("label: Ask for pharmacy");
                tap(app, "segment: Info", "button: Acknowledge Job");
                // The button shows as disabled once the job has been acknowledged.
                tap(app, "button: Acknowledge Job", "button: Acknowledge Job (disabled)");
                waitReceived(server, "|M1|JS1|ACKNOWLEDGE_JOB|");
                tap(app, "button: Complete Job", "=== ChooseStopCompleteUI");

                // the menu's Ack Stop acknowledges the open job stops of the stop selected
                tap(app, "bar button: Back", "=== MenuUI");
                tap(app, "row: Stops", "row: City Clinic");
                tap(app, "row: City Clinic", "button: Acknowledge Stop");
                // a job chosen on the Jobs tab shows on the Info tab's on-demand form
                tap(app, "segment: Jobs", "12:00 | City Clinic");
                // The element right after the 11:00 row is the 12:00 row of job 1002, which the
                // wait for label 12:00 then confirms on the Info tab.
                app.Send("tap " + (app.Number("11:00 | City Clinic") + 1));
                app.WaitFor("label: Due:");
                app.WaitFor("label: 12:00");
                // the Notes tab follows the job picked in its job box
                tap(app, "segment: Notes", "label: Ring twice");
                // After the Jobs tab choice, the Notes box starts on job 1002; picking job 1001
                // shows its own note for S3.
                tap(app, "text field: : \"Job #1002", "picker row: Job #1001");
                tap(app, "picker row: Job #1001", "Job #1001 (selected)");
                tap(app, "bar button: OK", "label: 1001: ");
                app.WaitFor("label: Side door");
                // the More tab shows the job picked in its box as it shows a job on opening
                tap(app, "segment: More", "text field: : \"Job #1001");
                // The More tab starts on job 1001 as left by Notes, and picking 1002 redraws
                // StopDetailUI with its fields.
                tap(app, "text field: : \"Job #1001", "picker row: Job #1002");
                tap(app, "picker row: Job #1002", "Job #1002: 1002 (selected)");
                tap(app, "bar button: OK", "=== StopDetailUI");
                app.WaitFor("label: Driver Pay: ");
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "row: Ack Stop");
                // Ack Stop on the menu acknowledges both open job stops at S3, JS2 and JS4, and is
                // then no longer offered.
                tap(app, "row: Ack Stop", "row: Arrive Location");
                waitReceived(server, "|M1|JS2|ACKNOWLEDGE_JOB|");
                waitReceived(server, "|M1|JS4|ACKNOWLEDGE_JOB|");
                // LastIndexOf("=== ") limits the check to the newest screen.
                Assert.DoesNotContain("row: Ack Stop", app.Output.Substring(app.Output.LastIndexOf("=== ")));
                // a field emptied by that job shows on a later stop that has a value for it
                tap(app, "row: Stops", "row: Acme Supply");
                tap(app, "row: Acme Supply", "button: Complete Job");
                // S1's More tab still shows its weight after a job without a weight was shown.
                tap(app, "segment: More", "label: 12.5 lbs");
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void AJobChosenOnTheJobsTabShowsItsOwnBlankTimeOnTheOnDemandForm()
        {
            // City Clinic's delivery of job 1001 has no time
            using (Server server = new Server(SEED.Replace("\"scheduledTime\": \"11:00\", ", "")))
            using (AppHost app = new AppHost())
            {
                start(app, server);
                tap(app, "row: Stops", "row: City Clinic");
                tap(app, "row: City Clinic", "button: Acknowledge Stop");
                tap(app, "segment: Jobs", "row: Delivery | 12:00");
                tap(app, "row: Delivery | 12:00", "label: Due:");
                app.WaitFor("label: 12:00");
                tap(app, "segment: Jobs", "row: Delivery | City Clinic");
                tap(app, "row: Delivery | City Clinic", "label: Due:");
                // Only the newest screen is checked: after the 12:00 job, the untimed job's Due
                // field must not keep 12:00.
                Assert.DoesNotContain("label: 12:00", app.Output.Substring(app.Output.LastIndexOf("=== ")));
            }
        }

        [Fact]
        public void ResequencedStopsAreSentAndListedAndCancelKeepsTheOldOrder()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                start(app, server);
                tap(app, "row: Next Stop: Acme Supply", "row: Ack Stop");
                tap(app, "row: Ack Stop", "row: Arrive Location");
                // JS1 is acknowledged before resequencing, so the stops reloaded later can show
                // that it was kept.
                waitReceived(server, "|M1|JS1|ACKNOWLEDGE_JOB|");
                // Save stays disabled until a row has been moved.
                tap(app, "row: Resequence Stops", "button: Save (disabled)");
                app.Send("move " + app.Number("row: City Clinic") + " " + app.Number("row: Acme Supply"));
                tap(app, "button: Save", "Send the new order of the stops?");
                tap(app, "button: Yes", "=== StopListUI");
                assertOrder(app.WaitFor("row: Bolt"), "row: City", "row: Acme", "row: Bolt");
                Assert.Contains("received: resequenceStops|", server.Received);
                // The new order is sent as job stop IDs joined by '!': S3's JS2 and JS4 first,
                // then S1's JS1, then S2's JS3.
                Assert.Contains("|M1|JS2!JS4!JS1!JS3", server.Received);

                // the stops come again from the server: Acme stays selected, and acknowledged
                tap(app, "bar button: Back", "row: Stop Detail: Acme Supply");
                // After the reload, S1 stays selected and, being acknowledged, gets no Ack Stop
                // row.
                Assert.DoesNotContain("row: Ack Stop", app.Output.Substring(app.Output.LastIndexOf("=== ")));
                tap(app, "row: Resequence Stops", "button: Save (disabled)");
                app.Send("move " + app.Number("row: Bolt") + " " + app.Number("row: City Clinic"));
                // The line ending right after "button: Save" shows Save is enabled once a move has
                // been made.
                app.WaitFor("button: Save\n");
                tap(app, "button: Cancel", "Leave the stops in their old order?");
                tap(app, "button: Yes", "=== StopListUI");
                assertOrder(app.WaitFor("row: Bolt"), "row: City", "row: Acme", "row: Bolt");
                // Splitting on the request name gives one more piece than there are occurrences,
                // so exactly one resequence was sent and Cancel sent nothing.
                Assert.Equal(1, server.Received.Split("resequenceStops|").Length - 1);
            }
        }

        [Fact]
        public void TheMapDocumentAndWebPageOfTheSelectedStop()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                start(app, server);
                // With no stop selected yet, the map shows every stop's marker.
                tap(app, "row: Maps", "marker: City Clinic at 39.7, -89.6");
                // the stops 0.1 degrees of latitude and 0.05 of longitude apart: the camera zooms out from 13.4
                Assert.Contains(", zoom 13.287499\n", app.Output.Substring(app.Output.LastIndexOf("=== ")));
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "=== MenuUI");
                // Selecting S1 puts its order's document on the menu.
                tap(app, "row: Next Stop: Acme Supply", "row: Document: Bill of lading");
                tap(app, "row: Maps", "marker: Acme Supply at 39.78, -89.65");
                // With a stop selected, the map shows that stop only.
                Assert.DoesNotContain("marker: Bolt", app.Output.Substring(app.Output.LastIndexOf("=== ")));
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "=== MenuUI");
                // Opening the document fetches it with getOrderDoc, and the viewer counts its
                // single page.
                tap(app, "row: Document: Bill of lading", "document: O-1.pdf, 1 page(s)");
                Assert.Contains("received: getOrderDoc|", server.Received);
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "=== MenuUI");
                // F2's filename is a web address, so it is listed as a web page instead of a
                // document.
                tap(app, "row: Web Page: Dock hours", "web page: https://acme.example/dock.html");
                tap(app, "bar button: Forward", "=== MenuUI");

                // signing over City Clinic's invoice is for the stop: its Info shows both jobs, and a BOL
                // photographed goes with the invoice's order O-2, once though a capture before it was
                // cancelled; another BOL over O-1's document keeps its own picture (both sent once a job
                // stop there is completed)
                tap(app, "row: Stops", "=== StopListUI");
                tap(app, "row: City Clinic", "=== StopDetailUI");
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "row: Document: Invoice");
                tap(app, "row: Document: Invoice", "document: O-2.pdf");
                app.Send("tap " + (app.Number("bar button: Back") + 1)); // the edit button, which has no title
                app.WaitFor("tab: Sign (selected)");
                tap(app, "tab: Info", "label: Jobs: 1001, 1002");
                tap(app, "tab: Docs", "row: BOL | image confirmdoc_unchecked");
                // The camera is pointed at a file that is never written, so that capture yields
                // nothing and the BOL stays unchecked.
                app.Send("camera " + System.IO.Path.Combine(app.home, "none.jpg"));
                tap(app, "row: BOL", "drawing: 0 lines");
                tap(app, "tab: Docs", "row: BOL | image confirmdoc_unchecked");
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(app.home, "bol.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                app.Send("camera " + System.IO.Path.Combine(app.home, "bol.jpg"));
                tap(app, "row: BOL", "row: BOL | image confirmdoc_checked");
                tap(app, "bar button: Back", "=== PdfUI");
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "row: Document: Bill of lading");
                tap(app, "row: Document: Bill of lading", "document: O-1.pdf");
                app.Send("tap " + (app.Number("bar button: Back") + 1));
                tap(app, "tab: Docs", "row: BOL");
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(app.home, "bol.jpg"), new byte[] { 0xFF, 0xD8, 0, 0xFF, 0xD9 });
                app.Send("camera " + System.IO.Path.Combine(app.home, "bol.jpg"));
                tap(app, "row: BOL", "row: BOL | image confirmdoc_checked");
                tap(app, "bar button: Back", "=== PdfUI");
                tap(app, "bar button: Back", "=== StopListUI");
                tap(app, "bar button: Back", "row: Stop Complete");
                tap(app, "row: Stop Complete", "button: Select");
                // Completing job 1001 at the stop sends both waiting BOL photos.
                tap(app, "row: 1001", "(checked)");
                tap(app, "button: Select", "=== MenuUI");
                // The BOL taken over the invoice carries order O-2 and its orderID OID2.
                waitReceived(server, "/BOL_100.jpg\t\tBOL\tO-2\tOID2|/9j/2Q==");
                // The one taken over O-1's document carries O-1 and an empty orderID, since J1 has
                // none.
                waitReceived(server, "\t\tBOL\tO-1\t|/9gA/9k=");
                // Exactly two orderDoc uploads, so the capture that yielded nothing sent nothing.
                Assert.Equal(2, server.Received.Split("orderDoc|").Length - 1);
                // the documents' photos are not an ad hoc pickup's: one without its own asks first
                openAdHocPickup(app);
                app.Send("type " + app.Number("Pickup reference") + " PU-19");
                app.WaitFor("\"PU-19\"");
                tap(app, "button: Enter", "label: 3004");
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void TheStopsAndTheirEventsAreKeptAcrossARestart()
        {
            string home;
            // This server is not in a using block, because it is stopped halfway through the test
            // while the app keeps running.
            Server first = new Server(SEED);
            using (AppHost app = new AppHost())
            {
                start(app, first);
                home = app.home;
                tap(app, "row: Next Stop: Acme Supply", "row: Ack Stop");
                // the server is gone when the stop is acknowledged: its event waits
                first.Dispose();
                // With no server, the acknowledgement's event stays queued in the app's home.
                tap(app, "row: Ack Stop", "row: Arrive Location");
                // The app must end with exit code 0 before a second app is started on the same
                // home.
                Assert.Equal(0, app.Exit());
            }
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost(home))
            {
                app.login(server.url, "secret");
                // The second app, on the same home, shows the job as acknowledged already and
                // sends the queued event to the new server.
                tap(app, "row: Stop Detail: Acme Supply", "button: Acknowledge Job (disabled)");
                waitReceived(server, "|M1|JS1|ACKNOWLEDGE_JOB|");
            }
        }
    }
}
