using System.IO;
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

        /// <summary>Logs in, chooses M1 and selects its stop: the stop's menu.</summary>
        private static void atStop(AppHost app, Server server)
        {
            app.login(server.url, "secret");
            app.Send("tap " + app.Number("row: Choose Manifest"));
            app.WaitFor("=== GetManifestsForUI");
            app.Send("type " + app.Number("driver code or route name") + " D100");
            app.WaitFor("\"D100\"");
            app.Send("tap " + app.Number("button: Enter"));
            app.WaitFor("row: M1");
            app.Send("tap " + app.Number("row: M1"));
            app.WaitFor("row: Next Stop");
            app.Send("tap " + app.Number("row: Next Stop"));
            app.WaitFor("row: Create Pieces");
            app.WaitFor("row: Log Off");
        }

        [Fact]
        public void APhotoTakenIsKeptWithItsStopAndQueued()
        {
            using (Server server = new Server(SEED))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                string photo = Path.Combine(app.home, "photo.jpg");
                File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                app.Send("camera " + photo);
                app.Send("tap " + app.Number("row: Take Photo"));
                app.WaitFor("> tap");
                app.WaitFor("row: Take Photo");
                string photos = File.ReadAllText(Path.Combine(app.home, "Library", "AppDir", "photos.txt"));
                Assert.StartsWith("True|0|JS1|1|file://", photos);
            }
        }
    }
}
