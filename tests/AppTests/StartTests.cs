/*
 * Starts the app with a fresh home, accepts the first-run agreement, and checks that the login
 * screen appears and its Login and Setup tabs switch fields; quit must then exit with code 0.
 */
using Xunit;

namespace AppTests
{
    public class StartTests
    {
        [Fact]
        public void StartsToLoginScreenMovesBetweenTabsAndQuits()
        {
            using (AppHost app = new AppHost())
            {
                app.agree();
                string screen = app.WaitFor("=== LoginUI");
                app.WaitFor("tab: Setup");
                Assert.Contains("text field: User name", app.Output);
                // The user name is typed and echoed before the tabs are switched.
                app.Send("type " + app.Number("User name") + " driver1");
                app.WaitFor("\"driver1\"");
                app.Send("tap " + app.Number("tab: Setup"));
                app.WaitFor("text field: Server");
                app.Send("tap " + app.Number("tab: Login"));
                app.WaitFor("text field: Password");
                app.Send("quit");
                Assert.Equal(0, app.Exit());
            }
        }
    }
}
