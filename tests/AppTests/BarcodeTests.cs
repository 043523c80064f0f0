/*
 * Drives the app through its text host to check that scanned codes reach the right screens. Each
 * test starts a Server seeded with JSON and an AppHost, logs in, and then alternates Send commands
 * with WaitFor calls, so every step waits for the screen it needs before acting. picture renders a
 * QR image to a PNG, and the host's camera command is pointed at that file before the tap that
 * captures it. The first test follows a container reference scanned on the pickup screen to its
 * piece. The second enables the reader, feeds badges built from the session's UserGUID, checks
 * that the server receives that GUID, and checks that malformed and empty driver fields are
 * refused.
 */
using System.IO;
using System.Text.RegularExpressions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using ZXing;

namespace AppTests
{
    /// <summary>Barcodes reaching the screens: the device's reader, the camera and the driver badge.</summary>
    public class BarcodeTests
    {
        /// <summary>A picture of a QR code holding the text, as the camera gives it.</summary>
        internal static string picture(AppHost app, string name, string text)
        {
            // Renders the text as a 200 by 200 QR code into raw pixels; the returned path is what
            // a later camera command is given.
            BarcodeWriterPixelData writer = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 200, Height = 200 } };
            ZXing.Rendering.PixelData pixels = writer.Write(text);
            string file = Path.Combine(app.home, name + ".png");
            // LoadPixelData reads the writer's bytes as four-byte Bgra32 pixels with the writer's
            // own width and height; the using disposes the image once the PNG is saved.
            using (Image<Bgra32> image = Image.LoadPixelData<Bgra32>(pixels.Pixels, pixels.Width, pixels.Height))
                image.SaveAsPng(file);
            return file;
        }

        /// <summary>
        /// One stop S1 and manifest M1, whose only job stop JS1 is a pickup (stopType P) with two
        /// pieces; P101 lies in container C7, which the first test scans to reach that piece.
        /// </summary>
        private const string SEED = "{ " + Server.DRIVER + @", ""stops"": [
            { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""postalCode"": ""62704"" } ],
          ""manifests"": [ { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
              { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""jobStops"": [
                { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 1,
                  ""pieces"": [ { ""pieceRef"": ""P100"" }, { ""pieceRef"": ""P101"", ""containerRef"": ""C7"" } ] } ] } ] } ] }";

        [Fact]
        public void TheCameraScannerAndAKeyboardScannerReachTheMenuAndTheScanScreen()
        {
            // The using blocks unwind inner first, so the host is disposed before the server.
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                // the menu's hidden scan field takes the code, and the menu takes no scans
                app.Send("scan X1");
                app.WaitFor("Please look for an alert");
                // Dismissing the alert puts the menu back in front, so chooseManifest can go on
                // from there.
                app.Send("tap " + app.Number("alert button: OK"));
                app.chooseManifest();
                app.Send("tap " + app.Number("row: Next Stop"));
                app.WaitFor("row: Pickup Pieces");
                app.Send("tap " + app.Number("row: Pickup Pieces"));
                app.WaitFor("=== ScanOnOffUI");
                // The camera command only arms the next capture; the Scan tap is what takes it, so
                // these two lines must stay in this order.
                app.Send("camera " + picture(app, "container", "C7"));
                app.Send("tap " + app.Number("button: Scan"));
                // Scanning C7 leads to the piece inside it, P101; both waits are joined so the
                // label is found in whichever part of the output it appears.
                Assert.Contains("label: P101", app.WaitFor("--- PieceDetailUI ---") + app.WaitFor("button: Load"));
            }
        }

        [Fact]
        public void ABadgeScannedWithTheEnabledReaderSetsTheDriverAndAMalformedOneIsRefused()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: Scan Driver Badge"));
                // Until Enable Barcode is chosen the badge button is disabled, so the test leaves
                // the screen, logs in again and enables the reader.
                Assert.Contains("button: Scan Badge (disabled)", app.WaitFor("button: Override"));
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== LoginUI");
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: Enable Barcode"));
                app.WaitFor("row: Disable Barcode");
                // The session's UserGUID is read from the app's saved state; the badge below
                // carries it, so the server's me request can be matched to this session.
                string session = Regex.Match(File.ReadAllText(Path.Combine(app.home, "Library", "AppDir", "appState.txt")), @"UserGUID\t(\S+)").Groups[1].Value;
                app.Send("tap " + app.Number("row: Scan Driver Badge"));
                app.WaitFor("button: Override");
                app.Send("camera " + picture(app, "badge", "B|X" + session + "|1|2|3|4"));
                app.Send("tap " + app.Number("button: Scan Badge"));
                app.WaitFor("row: Disable Barcode");
                // Polls up to 50 times at 100 ms, about five seconds, because the request may
                // arrive after the screen has already returned.
                for (int i = 0; i < 50 && !server.Received.Contains("received: me|" + session); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains("received: me|" + session, server.Received);
                app.Send("tap " + app.Number("row: Scan Driver Badge"));
                app.WaitFor("button: Override");
                // Same field layout, but the driver field does not hold the session value, so the
                // misscanned alert must follow.
                app.Send("camera " + picture(app, "malformed", "B|Xnot-a-driver|1|2|3|4"));
                app.Send("tap " + app.Number("button: Scan Badge"));
                app.WaitFor("Misscanned or unrecognized barcode!");
                // a badge whose driver field is empty is refused too
                app.Send("tap " + app.Number("alert button: OK"));
                app.WaitFor("row: Disable Barcode");
                app.Send("tap " + app.Number("row: Scan Driver Badge"));
                app.WaitFor("button: Override");
                app.Send("camera " + picture(app, "empty", "B||1|2|3|4"));
                app.Send("tap " + app.Number("button: Scan Badge"));
                app.WaitFor("Misscanned or unrecognized barcode!");
                // None of the three badges, accepted or refused, may end in an unhandled
                // exception.
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }
    }
}
