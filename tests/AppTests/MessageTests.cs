/*
 * Drives the running app through its message screens against a seeded server, and checks both what
 * the screen shows and which requests the server received. seeded builds a server holding the
 * driver and two texts: one that allows a reply and one that does not. openList goes from the main
 * menu to the list. Each test logs in first and then taps in the app's own screen order, because
 * every tap targets the element number read from the latest output.
 */
using Xunit;

namespace AppTests
{
    public class MessageTests
    {
        /// <summary>
        /// MESSAGES is a JSON fragment rather than a whole object, so seeded wraps it in braces
        /// together with Server.DRIVER. M1 allows a reply and M2 does not. M1's time is the one the
        /// list shows as 9:30 AM UTC.
        /// </summary>
        public const string MESSAGES = "\"messages\": ["
            + " { \"driverID\": \"D100\", \"messageID\": \"M1\", \"timestamp\": \"20261213093000.0000 UTC\", \"text\": \"Call dispatch\", \"allowReply\": true },"
            + " { \"driverID\": \"D100\", \"messageID\": \"M2\", \"timestamp\": \"20261213141500.0000 UTC\", \"text\": \"Road closed\", \"allowReply\": false } ]";

        public static Server seeded()
        {
            return new Server("{ " + Server.DRIVER + ", " + MESSAGES + " }");
        }

        /// <summary>From the main menu to the list of the server's texts.</summary>
        private static string openList(AppHost app)
        {
            app.Send("tap " + app.Number("row: Messages"));
            // Waiting for the second text's row means the list is drawn far enough to hold both
            // rows before anything on it is tapped.
            return app.WaitFor("Road closed");
        }

        [Fact]
        public void OpeningATextMarksItReadAndDeleteTakesItAway()
        {
            using (Server server = seeded())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                string list = openList(app);
                Assert.Contains("row: * 9:30 AM UTC Call dispatch", list);
                app.Send("tap " + app.Number("Call dispatch"));
                string detail = app.WaitFor("button: Reply");
                Assert.Contains("label: 9:30 AM UTC", detail);
                Assert.Contains("text view: \"Call dispatch\"", detail);
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("row: 9:30 AM UTC Call dispatch");
                Assert.Contains("writeMessages|", server.Received);
                // The read is confirmed through a writeMessages request. Only these field
                // substrings are checked, so the assertion does not tie them to M1 in particular.
                Assert.Contains("|read|100|0", server.Received);

                // a text that allows no reply shows no Reply button; Delete takes it off the list
                app.Send("tap " + app.Number("Road closed"));
                // WaitFor returns the output up to the Delete button, so the detail of a text that
                // allows no reply must not contain Reply.
                Assert.DoesNotContain("button: Reply", app.WaitFor("button: Delete"));
                app.Send("tap " + app.Number("button: Delete"));
                app.WaitFor("=== MessageListUI");
                // the list shows the poll made after the delete
                for (int i = 0; i < 100 && app.Output.Substring(app.Output.LastIndexOf("=== MessageListUI")).Contains("Road closed"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains("|delete|100|1", server.Received);
                // LastIndexOf narrows the check to the newest list, because earlier screens in
                // Output still hold the text.
                Assert.DoesNotContain("Road closed", app.Output.Substring(app.Output.LastIndexOf("=== MessageListUI")));
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void ARepliesAndANewTextReachTheServerAnEmptyOneAsItIsAndATextOpenedWithTheServerAwayEndsNothing()
        {
            using (Server server = seeded())
            using (AppHost app = new AppHost())
            {
                app.login(server.url, "secret");
                openList(app);
                app.Send("tap " + app.Number("Call dispatch"));
                app.WaitFor("button: Reply");
                app.Send("tap " + app.Number("button: Reply"));
                app.WaitFor("button: Send");
                app.Send("type 3 On my way|soon");
                app.WaitFor("\"On my way|soon\"");
                app.Send("tap " + app.Number("button: Send"));
                app.WaitFor("=== MessageListUI");

                // a new text has no message to answer, and goes by the HTTP state to the main menu
                app.Send("tap " + app.Number("row: --New--"));
                app.WaitFor("=== MessageSendUI");
                string send = app.WaitFor("button: Send");
                Assert.DoesNotContain("Call dispatch", send);
                app.Send("type 3 Running late");
                app.WaitFor("\"Running late\"");
                app.Send("tap " + app.Number("button: Send"));
                // A text sent from --New-- ends on MenuUI instead of the message list, unlike a
                // reply.
                app.WaitFor("=== MenuUI");

                // nothing in the app stops an empty reply
                openList(app);
                app.Send("tap " + app.Number("Call dispatch"));
                app.WaitFor("button: Reply");
                app.Send("tap " + app.Number("button: Reply"));
                app.WaitFor("button: Send");
                app.Send("tap " + app.Number("button: Send"));
                app.WaitFor("=== MessageListUI");
                // A fixed one-second pause lets the three sends reach the server before Received
                // is checked, since none of these checks poll.
                System.Threading.Thread.Sleep(1000);
                Assert.Contains("|write|100|On my way|soon|0", server.Received);
                Assert.Contains("sendMessage|", server.Received);
                Assert.Contains("|Running late", server.Received);
                Assert.Contains("|write|100||0", server.Received);
                Assert.DoesNotContain("unhandled exception", app.Errors);

                // with the server away, opening an unread text cannot confirm it: that is logged
                // and the app goes on
                server.Dispose();
                app.Send("tap " + app.Number("Road closed"));
                app.WaitFor("button: Delete");
                // Polls the error output up to 50 times, 100 ms apart, for the logged failure.
                for (int i = 0; i < 50 && !app.Errors.Contains("while confirming a message read"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains("while confirming a message read", app.Errors);
                // After the failed confirmation, the app must still be able to go back to the
                // list.
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== MessageListUI");
            }
        }
    }
}
