using Xunit;

namespace AppTests
{
    public class LoginTests
    {
        /// <summary>Points Setup at the server and logs in; returns the screen shown after Login.</summary>
        private static string login(AppHost app, string url, string password)
        {
            app.WaitFor("tab: Setup");
            app.Send("tap " + app.Number("tab: Setup"));
            app.WaitFor("text field: Server");
            app.Send("type " + app.Number("text field: Server") + " " + url);
            app.WaitFor(url);
            app.Send("tap " + app.Number("tab: Login"));
            app.WaitFor("text field: Password");
            app.Send("type " + app.Number("User name") + " driver1");
            app.WaitFor("\"driver1\"");
            app.Send("type " + app.Number("Password") + " " + password);
            app.WaitFor("\"" + new string('*', password.Length) + "\"");
            app.Send("tap " + app.Number("button: Login"));
            return password == "secret" ? app.WaitFor("row: Log Off") : app.WaitFor("alert button: OK");
        }

        [Fact]
        public void GoodCredentialsOpenTheMainMenu()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                string menu = login(app, server.url, "secret");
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
                string screen = login(app, server.url, "wrong");
                Assert.Contains("=== LoginUI", screen);
                Assert.Contains("message: Invalid user name or password", screen);
            }
        }

        [Fact]
        public void UnreachableServerShowsTheConnectFailureAndStaysOnLogin()
        {
            string url;
            using (Server server = new Server())
                url = server.url;
            using (AppHost app = new AppHost())
            {
                string screen = login(app, url, "secret-but-no-server");
                Assert.Contains("=== LoginUI", screen);
                Assert.Contains("Failed to connect to server.", screen);
            }
        }

        [Fact]
        public void EmptyPasswordIsAskedForWithoutARequest()
        {
            using (AppHost app = new AppHost())
            {
                app.WaitFor("tab: Setup");
                app.Send("type " + app.Number("User name") + " driver1");
                app.WaitFor("\"driver1\"");
                app.Send("tap " + app.Number("button: Login"));
                string screen = app.WaitFor("Please enter username and password");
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
                    login(app, server.url, "secret");
                    app.Send("quit");
                    Assert.Equal(0, app.Exit());
                }
                string deviceID = System.IO.File.ReadAllText(System.IO.Path.Combine(home, "Library", "AppDir", "persistedValues.txt"));
                using (AppHost app = new AppHost(home))
                {
                    app.WaitFor("tab: Setup");
                    Assert.Contains("User name: \"driver1\"", app.Output);
                    app.Send("tap " + app.Number("tab: Setup"));
                    Assert.Contains("Server: \"" + server.url + "\"", app.WaitFor("text field: Server"));
                    login(app, server.url, "secret");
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
                login(app, server.url, "secret");
                app.Send("tap " + app.Number("row: Log Off"));
                app.WaitFor("=== LoginUI");
                app.Send("tap " + app.Number("button: Login"));
                app.WaitFor("row: Log Off");
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("button: Yes");
                app.Send("tap " + app.Number("button: Yes"));
                Assert.Equal(0, app.Exit());
            }
        }
    }
}
