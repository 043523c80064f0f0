/*
 * Checks device-level behaviour through the host's commands and the server's request log. gps
 * feeds a fix that must reach both the GPS screen and the server, and push must poll for messages
 * only once logged in. A restart on the same home shows the push token reaching the server. The
 * About screen and the quit dialog are read from the screen text, and requests sent in the
 * background are awaited by polling server.Received.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace AppTests
{
    /// <summary>GPS, push messages, the About screen and the dialogs.</summary>
    public class DeviceTests
    {
        [Fact]
        public void AFixIsSentToTheServerAndShownOnTheGpsScreen()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                // The fix goes to the server as latitude,longitude, and the GPS screen counts one
                // fix received.
                app.Send("gps 52.3702 4.8952");
                app.Send("tap " + app.Number("row: GPS"));
                string gps = app.WaitFor("Last sent");
                Assert.Contains("label: 52.3702\n    label: Longitude\n    label: 4.8952", gps);
                Assert.Contains("label: Fixes received\n    label: 1", gps);
                Assert.Contains("|52.3702,4.8952,", server.Received);
                app.Send("tap " + app.Number("back: Main Menu"));
                app.WaitFor("=== MenuUI");
                // a fix elsewhere at the same altitude is taken too
                app.Send("gps 52.38 4.9");
                app.Send("tap " + app.Number("row: GPS"));
                // The trailing newline makes sure 4.9 is the whole value and not the start of a
                // longer number.
                Assert.Contains("label: 52.38\n    label: Longitude\n    label: 4.9\n", app.WaitFor("Last sent"));
            }
        }

        [Fact]
        public void APushPollsOnlyWhenLoggedInShowsTheBadgeAndTheTokenReachesTheServer()
        {
            using (Server server = new Server("{ " + Server.DRIVER + ", " + MessageTests.MESSAGES + " }"))
            using (AppHost app = new AppHost())
            {
                app.agree();
                app.WaitFor("tab: Setup");
                // This push arrives before login, and after login no getMessages|| request may be
                // found for it.
                app.Send("push before login");
                app.login(server.url, "secret");
                Assert.DoesNotContain("getMessages||", server.Received);
                app.Send("push New text");
                Assert.Contains("app badge: 2", app.WaitFor("app badge"));
                // a poll at login (the message handler's), then the push's
                for (int i = 0; i < 50 && Regex.Matches(server.Received, "getMessages\\|").Count < 2; i++)
                    System.Threading.Thread.Sleep(100);
                // Exactly two polls: the one at login and the one from this push.
                Assert.Equal(2, Regex.Matches(server.Received, "getMessages\\|").Count);
                app.Send("quit");
                app.Exit();
                // quit and Exit end the first host without any token request having been sent.
                Assert.DoesNotContain("received: token|", server.Received);
                // at the next start the server set up learns the device's push token
                using (AppHost again = new AppHost(app.home))
                {
                    again.WaitFor("button: Agree");
                    // The host reuses the first one's home, so it starts from the saved state; its
                    // token request is awaited for about five seconds.
                    for (int i = 0; i < 50 && !server.Received.Contains("received: token|"); i++)
                        System.Threading.Thread.Sleep(100);
                    Assert.Contains("received: token|", server.Received);
                }
            }
        }

        [Fact]
        public void AboutShowsTheVersionDriverAndTraffic()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("row: About"));
                string about = app.WaitFor("Scanner licence");
                Assert.Contains("label: Version\n    label: 2105100800", about);
                Assert.Contains("label: Driver\n    label: 100", about);
                // Bytes sent must be a positive count, so traffic since login has been counted.
                Assert.Matches("label: Bytes sent\n    label: [1-9][0-9]*\n", about);
            }
        }

        [Fact]
        public void TheQuitDialogShowsItsTitleAndMessageAndNoSoundNotice()
        {
            using (Server server = new Server())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                app.Send("tap " + app.Number("bar button: Back"));
                string dialog = app.WaitFor("button: No");
                Assert.Contains("label: Quit\n    label: Do you want to quit?\n", dialog);
                // The host's whole output must hold no sound notice.
                Assert.DoesNotContain("Notice!", app.Output);
                app.Send("tap " + app.Number("button: No"));
                Assert.DoesNotContain("Do you want to quit?", app.WaitFor("=== MenuUI"));
            }
        }
    }
}
