/*
 * Runs the app against seeded manifests and checks piece handling at a stop: matching typed,
 * scanned and container references; loading and delivering; undoing the last scan when completion
 * is declined; the grouped piece list; adding pieces on Create Pieces; and queuing a photo. atStop
 * brings the app to the stop's menu, and detail enters a reference and returns the piece detail's
 * output. Results are checked in three places: the screen output, the requests the server
 * received, and the app's stops.txt under its home folder. Several checks poll, because requests
 * and file writes land after the screen moves on.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace AppTests
{
    /// <summary>Pieces, scanning and photos at a stop of the server replacement.</summary>
    public class PieceTests
    {
        /// <summary>Acme has one pickup job stop with two pieces, one of them in a container.</summary>
        private const string SEED = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""postalCode"": ""62704"" } ],
          ""manifests"": [ { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
              { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""jobStops"": [
                { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1,
                  ""pieces"": [ { ""pieceRef"": ""P100"" }, { ""pieceRef"": ""P101"", ""containerRef"": ""C7"" } ] } ] } ] } ] }";

        /// <summary>The same stop with a delivery job stop of job J2 too, whose piece is P300.</summary>
        private const string SEED2 = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""postalCode"": ""62704"" } ],
          ""manifests"": [ { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
              { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""jobStops"": [
                { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1,
                  ""pieces"": [ { ""pieceRef"": ""P100"" }, { ""pieceRef"": ""P101"", ""containerRef"": ""C7"" } ] } ] },
              { ""jobID"": ""J2"", ""jobNumber"": ""1002"", ""jobStops"": [
                { ""jobStopID"": ""JS2"", ""stopID"": ""S1"", ""stopType"": ""D"", ""sequence"": 2, ""pieces"": [ { ""pieceRef"": ""P300"" } ] } ] } ] } ] }";

        /// <summary>
        /// Reads a file from the app's data folder under the test's home; stops.txt there holds the
        /// pieces, with the fields separated by the two characters backslash and t, as the verbatim
        /// strings below show.
        /// </summary>
        private static string file(AppHost app, string name)
        {
            return File.ReadAllText(Path.Combine(app.home, "Library", "AppDir", name));
        }

        /// <summary>Waits until the server received a request holding the text.</summary>
        private static void received(Server server, string text)
        {
            // Polls up to 100 times, 100 ms apart, about ten seconds in all, before the final
            // assertion fails with the full received text.
            for (int i = 0; i < 100 && !server.Received.Contains(text); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains(text, server.Received);
        }

        /// <summary>Enters the reference (typed, else scanned) on the scan screen and opens its detail.</summary>
        private static string detail(AppHost app, string reference, bool bScanned)
        {
            // A scan goes straight through the camera command; a typed reference needs its field
            // filled, the echo waited for, and then Enter.
            if (bScanned)
                app.Send("scan " + reference);
            else
            {
                app.Send("type " + app.Number("Piece or container reference") + " " + reference);
                app.WaitFor("\"" + reference + "\"");
                app.Send("tap " + app.Number("button: Enter"));
            }
            // The two waits are joined so the caller sees the labels between the detail's header
            // and its first button line.
            return app.WaitFor("--- PieceDetailUI ---") + app.WaitFor("] button: ");
        }

        /// <summary>On Create Pieces, enters a reference not on the manifest and agrees to add it: the tracking number's prompt.</summary>
        private static void addNewPiece(AppHost app, string reference)
        {
            app.Send("type " + app.Number("Piece reference") + " " + reference);
            app.WaitFor("\"" + reference + "\"");
            app.Send("tap " + app.Number("button: Enter"));
            app.WaitFor("label: Add the piece?");
            app.Send("tap " + app.Number("alert action: Yes"));
            app.WaitFor("text field: Tracking number");
        }

        /// <summary>Logs in, chooses M1 and selects its stop: the stop's menu.</summary>
        private static void atStop(AppHost app, Server server)
        {
            // Waiting for both Create Pieces and Log Off makes sure the whole stop menu is drawn
            // before the caller reads element numbers from it.
            app.login(server.url, "secret");
            app.chooseManifest();
            app.Send("tap " + app.Number("row: Next Stop"));
            app.WaitFor("row: Create Pieces");
            app.WaitFor("row: Log Off");
        }

        [Fact]
        public void PiecesAreMatchedAndRecordedLoadedOrDeliveredAndUnknownOnesOfferedToAdd()
        {
            // SEED2 puts the pickup JS1 (with P100, and P101 in container C7) and the delivery JS2
            // (with P300) at the same stop S1.
            using (Server server = new Server(SEED2))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Pickup Pieces"));
                app.WaitFor("=== ScanOnOffUI");
                // a container reference finds its piece; loading it lists it scanned, the other missing
                Assert.Contains("label: P101", detail(app, "C7", false));
                app.Send("tap " + app.Number("button: Load"));
                app.WaitFor("Scanned: \"P101\"");
                app.WaitFor("Missing pieces: \"P100\"");
                // a reference not on the stop shows as the reference, its description says so
                Assert.Contains("label: X9\n    label: X9: not on this stop\n", detail(app, "X9", false));
                app.Send("tap " + app.Number("button: Match"));
                // Matching an unknown reference raises the not-found alert, which is dismissed
                // before going back.
                app.WaitFor("message: Code ' X9 ' not found");
                app.Send("tap " + app.Number("alert button: OK"));
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("row: Deliver Pieces");
                app.Send("tap " + app.Number("row: Deliver Pieces"));
                app.WaitFor("=== ScanOnOffUI");
                // delivering scans with the camera too
                app.WaitFor("] button: Scan");
                // P300 comes in through the camera's scan command, not the typed field.
                detail(app, "P300", true);
                app.Send("tap " + app.Number("button: Deliver"));
                app.WaitFor("Scanned: \"P101\"");
                received(server, "|M1|JS1|Piece Loaded|||P101|");
                // Each event names the manifest, the job stop and the event: P101's load goes with
                // the pickup JS1, and P300's delivery with the delivery JS2.
                received(server, "|M1|JS2|Piece Delivered|||P300|");
                // Scan On Add offers an unknown reference and refuses one already scanned
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("row: Scan On Add");
                app.Send("tap " + app.Number("row: Scan On Add"));
                app.WaitFor("=== ScanOnOffUI");
                // On Scan On Add, an unknown reference leads to an Add question instead of the
                // not-found alert.
                Assert.Contains("NEW1: not on this stop", detail(app, "NEW1", false));
                app.Send("tap " + app.Number("button: Match"));
                app.WaitFor("label: Add NEW1?");
                app.Send("tap " + app.Number("button: Yes"));
                app.WaitFor("=== ScanOnOffUI");
                detail(app, "P101", false);
                app.Send("tap " + app.Number("button: Load"));
                // P101 was loaded earlier in this test, so loading it again is refused.
                app.WaitFor("message: Code ' P101 ' already scanned");
                // The added piece is written to stops.txt as a piece row with its reference.
                Assert.Contains(@"P\tNEW1\t", file(app, "stops.txt"));
                received(server, "|M1|JS1|Piece Added|||NEW1|");
            }
        }

        [Fact]
        public void DecliningToCompleteAJobWhosePiecesAreAllScannedUnscansTheLast()
        {
            // Removing P101 leaves the pickup with P100 alone, so loading P100 scans every piece
            // and the completion question comes.
            using (Server server = new Server(SEED.Replace(@", { ""pieceRef"": ""P101"", ""containerRef"": ""C7"" }", "")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Pickup Pieces"));
                app.WaitFor("=== ScanOnOffUI");
                detail(app, "P100", true);
                app.Send("tap " + app.Number("button: Load"));
                app.WaitFor("All of the pieces have been scanned.");
                // Cancel on the question undoes the last scan, and the piece's row goes back to
                // empty fields after its reference.
                app.Send("tap " + app.Number("button: Cancel"));
                // The file is written after the screen changes, so it is polled up to 50 times,
                // 100 ms apart.
                for (int i = 0; i < 50 && !file(app, "stops.txt").Contains(@"P\tP100\t\t\t\t"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains(@"P\tP100\t\t\t\t", file(app, "stops.txt"));
                // loaded again, the question comes again, once: an unknown code after it asks nothing
                detail(app, "P100", true);
                app.Send("tap " + app.Number("button: Load"));
                app.WaitFor("All of the pieces have been scanned.");
                app.Send("tap " + app.Number("button: OK"));
                detail(app, "X9", false);
                app.Send("tap " + app.Number("button: Match"));
                // After that, an unknown code raises only its not-found alert: the output up to
                // that alert holds no second completion question.
                Assert.DoesNotContain("All of the pieces", app.WaitFor("message: Code ' X9 ' not found"));
            }
        }

        [Fact]
        public void DecliningToCompleteADeliveryWhosePiecesAreAllDeliveredUndeliversTheLast()
        {
            // The same single piece, with the stop made a delivery, so Deliver Pieces applies.
            using (Server server = new Server(SEED.Replace(@", { ""pieceRef"": ""P101"", ""containerRef"": ""C7"" }", "").Replace(@"""stopType"": ""P""", @"""stopType"": ""D""")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Deliver Pieces"));
                app.WaitFor("=== ScanOnOffUI");
                detail(app, "P100", true);
                app.Send("tap " + app.Number("button: Deliver"));
                app.WaitFor("All of the pieces have been scanned.");
                app.Send("tap " + app.Number("button: Cancel"));
                // Declining the completion undelivers P100, so it is listed as missing again.
                app.WaitFor("Missing pieces: \"P100\"");
                for (int i = 0; i < 50 && !file(app, "stops.txt").Contains(@"P\tP100\t\t\t\t"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains(@"P\tP100\t\t\t\t", file(app, "stops.txt"));
            }
        }

        [Fact]
        public void ThePieceListGroupsAndFiltersThePiecesAndOpensThoseWhoseLoadTimeHasCome()
        {
            // The Replace matches only JS1's "sequence": 1, so only the pickup gets a scheduled
            // date and time, and P100 and P101 take a load time. P300's delivery gets none.
            using (Server server = new Server(SEED2.Replace(@"""sequence"": 1,", @"""sequence"": 1, ""scheduledDate"": ""2099-01-02"", ""scheduledTime"": ""09:00"",")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Pieces"));
                // The list groups pieces under a header line of job number, stop type and stop
                // name. A piece in a container shows the container after its reference; the
                // regex's dots stand for the characters around C7.
                Assert.Matches("row: 1001 Pickup Acme Supply\n.*row: P100 \n.*row: P101 .C7. \n.*row: 1002 Delivery Acme Supply\n.*row: P300", app.WaitFor("row: P300"));
                app.Send("tap " + app.Number("row: P100"));
                // P100's load time has not come, so tapping it gives an alert and does not open
                // the detail.
                app.WaitFor("Wait until the load time - 01/02/2099");
                app.Send("tap " + app.Number("alert button: OK"));
                // P300's job stop has no scheduled time, so its detail opens and it can be
                // delivered.
                app.Send("tap " + app.Number("row: P300"));
                app.WaitFor("--- PieceDetailUI ---");
                app.Send("tap " + app.Number("button: Deliver"));
                app.WaitFor("Scanned: \"P300\"");
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("row: Pieces Missing");
                app.Send("tap " + app.Number("row: Pieces Missing"));
                string list = app.WaitFor("row: P101");
                // Pieces Missing leaves out P300, which has just been delivered.
                Assert.DoesNotContain("P300", list);
                app.Send("tap " + app.Number("row: 1001 Pickup"));
                // Tapping the job's header shows its pieces with their state; P101 was never
                // scanned.
                Assert.Contains("row: Not scanned", app.WaitFor("row: P101"));
                app.Send("tap " + app.Number("bar button: Back"));
                // One Back from the missing list leads straight to MenuUI.
                Assert.Contains("=== MenuUI", app.WaitFor("row: Pieces Missing"));
            }
        }

        [Fact]
        public void APieceNotOnTheManifestIsAddedWithItsPackageTypeAndJobStops()
        {
            // Adds one package type, so the package type box starts on it. It also inserts job J3,
            // with a pickup JS3 and a delivery JS4 at S1 and no pieces, ahead of J2.
            using (Server server = new Server(SEED2.Replace(@"""manifests"":", @"""packageTypes"": { ""BOX"": ""Box"" }, ""manifests"":")
                .Replace(@"{ ""jobID"": ""J2""", @"{ ""jobID"": ""J3"", ""jobNumber"": ""1003"", ""jobStops"": [ { ""jobStopID"": ""JS3"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 3 }, { ""jobStopID"": ""JS4"", ""stopID"": ""S1"", ""stopType"": ""D"", ""sequence"": 4 } ] }, { ""jobID"": ""J2""")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Create Pieces"));
                app.WaitFor("Package type: \"Box\"");
                // the second pickup job stop chosen
                app.Send("tap " + app.Number("Pickup job stop"));
                app.WaitFor("picker row: 1003");
                app.Send("tap " + app.Number("picker row: 1003"));
                app.Send("tap " + app.Number("bar button: OK"));
                // The wait for the delivery box by element number [6] makes sure the screen has
                // been laid out again after the pickup choice.
                app.WaitFor("[6] text field: Delivery job stop");
                // and its own delivery
                app.Send("tap " + app.Number("Delivery job stop"));
                app.WaitFor("picker row: 1003");
                app.Send("tap " + app.Number("picker row: 1003"));
                app.Send("tap " + app.Number("bar button: OK"));
                app.WaitFor("Delivery job stop: \"1003");
                app.Send("type " + app.Number("Piece reference") + " P100");
                app.WaitFor("\"P100\"");
                app.Send("tap " + app.Number("button: Enter"));
                // the service type is asked once; a piece on the manifest is there already
                app.WaitFor("--- Service type ---");
                app.Send("tap " + app.Number("alert action: This service type"));
                app.WaitFor("message: Code ' P100 ' already scanned");
                app.Send("tap " + app.Number("alert button: OK"));
                addNewPiece(app, "NEW5");
                app.Send("type " + app.Number("text field: Tracking number") + " NEW5");
                app.WaitFor("Tracking number: \"NEW5\"");
                app.Send("tap " + app.Number("alert action: Enter"));
                app.WaitFor("Piece reference: \"\"");
                // The new piece is added at the chosen pickup JS3, with the package type's name in
                // its event.
                received(server, "|M1|JS3|Piece Added||Box|NEW5|");
                string stops = file(app, "stops.txt");
                // at the pickup chosen and at the delivery chosen for it
                Assert.Equal(2, Regex.Matches(stops, @"P\\tNEW5\\t\\t\\t\\t\\tBox").Count);
                // the server keeps it at both too: they still hold it after Refresh
                app.Send("tap " + app.Number("button: Back"));
                app.WaitFor("bar button: Refresh");
                app.Send("tap " + app.Number("bar button: Refresh"));
                app.WaitFor("=== HttpUI");
                app.WaitFor("row: Log Off");
                // Refresh reloads from the server and rewrites stops.txt, and both rows are still
                // there.
                Assert.Equal(2, Regex.Matches(file(app, "stops.txt"), @"P\\tNEW5\\t").Count);
            }
        }

        [Fact]
        public void CreatePiecesEntersOnceAfterItsChoicesChangeAndAddsOnceAPieceInANewContainerTyped()
        {
            // Turns on the PROCESS_Scan_On config value and adds one package type to SEED2.
            using (Server server = new Server(SEED2.Replace(@"""manifests"":", @"""config"": { ""PROCESS_Scan_On"": ""1"" }, ""packageTypes"": { ""BOX"": ""Box"" }, ""manifests"":")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Create Pieces"));
                app.WaitFor("Package type: \"Box\"");
                // each choice sets the screen up again (the delivery mode sets the service type)
                foreach (string box in new[] { "Entry mode", "Delivery mode" })
                {
                    app.Send("tap " + app.Number(box));
                    app.WaitFor("bar button: OK");
                    app.Send("tap " + app.Number("bar button: OK"));
                    // Waiting for element [11], the recipient service type field, makes sure each
                    // choice has rebuilt the screen before the next box is tapped.
                    app.WaitFor("[11] text field: Recipient service type");
                }
                app.Send("tap " + app.Number("text field: Container"));
                app.WaitFor("picker row: --New--");
                app.Send("tap " + app.Number("picker row: --New--"));
                app.Send("tap " + app.Number("bar button: OK"));
                app.WaitFor("Container: \"--New--\"");
                addNewPiece(app, "NEW5");
                // Auto generate answers the tracking number's prompt without typing one, and then
                // the new container's name is asked for.
                app.Send("tap " + app.Number("alert action: Auto generate"));
                // the container's name typed in the prompt
                app.WaitFor("text field: Container name");
                app.Send("type " + app.Number("text field: Container name") + " BOXA");
                app.WaitFor("Container name: \"BOXA\"");
                app.Send("tap " + app.Number("alert action: Yes"));
                app.WaitFor("Container: \"BOXA\"");
                received(server, "Piece Added");
                Assert.Single(Regex.Matches(server.Received, "pieceReference=NEW5"));
                // Exactly one request carries NEW5 and exactly one Piece Added, so the piece is
                // added a single time even though the screen was set up twice.
                Assert.Single(Regex.Matches(server.Received, "Piece Added"));
                // The stored rows carry the reference 1001-3 in container BOXA, not the typed
                // NEW5; there are two of them.
                Assert.Equal(2, Regex.Matches(file(app, "stops.txt"), @"P\\t1001-3\\tBOXA\\t").Count);
            }
        }

        [Fact]
        public void APhotoTakenIsKeptWithItsStopAndQueued()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                string photo = Path.Combine(app.home, "photo.jpg");
                // Writes a small file at a known path in the test's home.
                File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                // The camera command sets the file that the next photo capture returns.
                app.Send("camera " + photo);
                app.Send("tap " + app.Number("row: Take Photo"));
                app.WaitFor("> tap");
                app.WaitFor("row: Take Photo");
                received(server, "received: photo|");
                Assert.Matches("received: photo\\|[^|]*\\|True\\|0\\|JS1\\|1\\|file://", server.Received);
            }
        }
    }
}
