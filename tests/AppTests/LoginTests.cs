/*
 * Checks login, setup persistence and leaving the app, each test driving a fresh AppHost against
 * an unseeded Server. login returns the screen text it stopped at, which the tests assert on
 * directly. Restart tests reuse the first AppHost's home directory and compare files the app wrote
 * under Library/AppDir.
 */
using Xunit;

namespace AppTests
{
    public class LoginTests
    {
        [Fact]
        public void GoodCredentialsOpenTheMainMenu()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                string menu = app.login(server.url, "secret");
                Assert.Contains("=== MenuUI", menu);
                Assert.Contains("row: Choose Manifest", menu);
            }
        }

        [Fact]
        public void WrongPasswordShowsTheRefusalAndStaysOnLogin()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                string screen = app.login(server.url, "wrong");
                Assert.Contains("=== LoginUI", screen);
                Assert.Contains("message: Invalid user name or password", screen);
            }
        }

        [Fact]
        public void UnreachableServerShowsTheConnectFailureAndStaysOnLogin()
        {
            string url;
            // The server is disposed of as soon as its url is read, so nothing answers at that
            // address during the login.
            using (Server server = new Server())
                url = server.url;
            using (AppHost app = new AppHost())
            {
                string screen = app.login(url, "secret-but-no-server");
                Assert.Contains("=== LoginUI", screen);
                Assert.Contains("Failed to connect to server.", screen);
            }
        }

        [Fact]
        public void EmptyPasswordIsAskedForWithoutARequest()
        {
            using (AppHost app = new AppHost())
            {
                // No login helper is used here, so only the user name gets typed and the password
                // stays empty.
                app.agree();
                app.WaitFor("tab: Setup");
                app.Send("type " + app.Number("User name") + " driver1");
                app.WaitFor("\"driver1\"");
                app.Send("tap " + app.Number("button: Login"));
                string screen = app.WaitFor("Please enter username and password");
                // The absence of HttpUI shows the app refused locally without starting a request.
                Assert.DoesNotContain("HttpUI", screen);
            }
        }

        [Fact]
        public void SetupAndTheDeviceIDAreKeptAcrossRestarts()
        {
            string home;
            using (Server server = new Server())
            {
                using (AppHost app = new AppHost())
                {
                    home = app.home;
                    app.login(server.url, "secret");
                    app.Send("quit");
                    // A quit command must end the process with exit code 0.
                    Assert.Equal(0, app.Exit());
                }
                // persistedValues.txt is read as the device ID; it is compared again after a
                // second login to show it did not change.
                string deviceID = System.IO.File.ReadAllText(System.IO.Path.Combine(home, "Library", "AppDir", "persistedValues.txt"));
                using (AppHost app = new AppHost(home))
                {
                    app.agree();
                    app.WaitFor("tab: Setup");
                    // The user name typed at the first login is shown again after the restart.
                    Assert.Contains("User name: \"driver1\"", app.Output);
                    app.Send("tap " + app.Number("tab: Setup"));
                    Assert.Contains("Server: \"" + server.url + "\"", app.WaitFor("text field: Server"));
                    app.login(server.url, "secret");
                }
                Assert.Equal(deviceID, System.IO.File.ReadAllText(System.IO.Path.Combine(home, "Library", "AppDir", "persistedValues.txt")));
            }
        }

        [Fact]
        public void LogOffReturnsToLoginAndBackOnTheMenuQuits()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: Log Off"));
                app.WaitFor("=== LoginUI");
                // Login is tapped without typing, so the credentials kept from before must be
                // enough to reach the menu.
                app.Send("tap " + app.Number("button: Login"));
                app.WaitFor("row: Log Off");
                // Back on the main menu asks for confirmation, and Yes quits with exit code 0.
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("button: Yes");
                app.Send("tap " + app.Number("button: Yes"));
                Assert.Equal(0, app.Exit());
            }
        }
    }
}
