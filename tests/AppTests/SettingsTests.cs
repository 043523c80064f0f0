/*
 * Checks that the Settings screen saves its choices to the app's home so that a new process on the
 * same home reads them back, and that Cancel drops unsaved changes. choose opens a picker box,
 * picks a row, waits for it to show as selected and confirms it. The first test also goes through
 * the licence refusal the server gives for one scanner app. The restart check reuses the first
 * AppHost's home folder with the same server, after the first app has quit with exit code 0.
 */
using Xunit;

namespace AppTests
{
    public class SettingsTests
    {
        /// <summary>Picks the row of the choice box with the placeholder, and confirms it.</summary>
        private static void choose(AppHost app, string box, string row)
        {
            app.Send("tap " + app.Number("text field: " + box));
            app.WaitFor("picker row: " + row);
            app.Send("tap " + app.Number("picker row: " + row));
            // Waiting for "(selected)" before OK makes sure OK confirms the row just picked, not
            // the previous one.
            app.WaitFor(row + " (selected)");
            app.Send("tap " + app.Number("bar button: OK"));
            app.WaitFor(box + ": \"" + row + "\"");
        }

        [Fact]
        public void SavedSettingsAreKeptAcrossRestartsAndTheRefusedSdkLicencePutsTheScannerBack()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: Settings"));
                app.WaitFor("button: Cancel");
                choose(app, "Theme", "Dark");
                choose(app, "Navigation app", "Waze");
                choose(app, "Language", "Spanish");
                choose(app, "Scanner app", "Evsanix");
                // Saving with the licensed scanner app makes the app ask the server for a licence,
                // which it refuses.
                app.Send("tap " + app.Number("button: Save"));
                string refused = app.WaitFor("alert button: OK");
                Assert.Contains("--- Licence ---", refused);
                Assert.Contains("message: No licence is available for this device", refused);
                app.Send("tap " + app.Number("alert button: OK"));
                app.WaitFor("=== SettingsUI");
                // After the refusal, the scanner box is back on the default app, while the other
                // three choices stay as chosen.
                Assert.Contains("Scanner app: \"ZXing\"", app.WaitFor("button: Cancel"));
                Assert.Contains("|evsanix|", server.Received);
                Assert.DoesNotContain("unhandled exception", app.Errors);
                app.Send("quit");
                // The quit command must end the process with exit code 0.
                Assert.Equal(0, app.Exit());

                // A second app on the same home must show the saved choices, including the scanner
                // put back by the refusal.
                using (AppHost again = new AppHost(app.home))
                {
                    again.login(server.url, "secret");
                    again.Send("tap " + again.Number("row: Settings"));
                    string settings = again.WaitFor("button: Cancel");
                    Assert.Contains("Theme: \"Dark\"", settings);
                    Assert.Contains("Navigation app: \"Waze\"", settings);
                    Assert.Contains("Language: \"Spanish\"", settings);
                    Assert.Contains("Scanner app: \"ZXing\"", settings);
                }
            }
        }

        [Fact]
        public void CancelShowsTheSavedSettingsAgain()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: Settings"));
                app.WaitFor("button: Cancel");
                choose(app, "Theme", "Light");
                // Cancel redraws SettingsUI from the saved settings, so the unsaved Light choice
                // is gone.
                app.Send("tap " + app.Number("button: Cancel"));
                app.WaitFor("=== SettingsUI");
                Assert.Contains("Theme: \"Default\"", app.WaitFor("button: Cancel"));
            }
        }
    }
}
