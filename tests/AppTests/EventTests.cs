/*
 * Exercises creating events at a stop and keeping recorded data while the server is gone. The
 * first test adds one valid event reference to CompleteStopTests' seed and fills Create Event's
 * pickers with the local choose helper. It then enters references the server refuses, one the
 * server knows, a piece and a job number, checking each request and which photo goes with which
 * event. The second test disposes the server mid-session, completes a stop and checks that the
 * event is stored in events.txt and that Log Off warns. It then starts a new server on the same
 * port, so the next login sends the event.
 */
using System.IO;
using Xunit;

namespace AppTests
{
    /// <summary>Events created by the driver, and what was recorded going to the server.</summary>
    public class EventTests
    {
        [Fact]
        public void AnEventIsRecordedForAReferenceAtTheLocationOrOneTheServerKnows()
        {
            // X900 is the server's only known event reference, valid on route R7.
            string refs = @", ""validEventRefs"": [ { ""reference"": ""X900"", ""refType"": 1, ""routes"": ""R7"" } ]";
            using (Server server = new Server(CompleteStopTests.seed("", refs)))
            using (AppHost app = new AppHost())
            {
                CompleteStopTests.atStop(app, server);
                // Each pick is a field label and a picker row: it opens the field, taps the row,
                // waits for it to be selected, presses OK and waits for the field to show it, so
                // each pick ends before the next begins.
                void choose(params string[][] picks)
                {
                    foreach (string[] pick in picks)
                    {
                        app.Send("tap " + app.Number("text field: " + pick[0]));
                        app.WaitFor("picker row: " + pick[1]);
                        app.Send("tap " + app.Number("picker row: " + pick[1]));
                        app.WaitFor(pick[1] + " (selected)");
                        app.Send("tap " + app.Number("bar button: OK"));
                        app.WaitFor(pick[0] + ": \"" + pick[1] + "\"");
                    }
                }
                app.Send("tap " + app.Number("row: Create Event"));
                app.WaitFor("title: Create Event");
                choose(new[] { "Location", "Acme Supply" }, new[] { "Event type", "Damaged" }, new[] { "Reason", "Crushed" });
                app.Send("type " + app.Number("text field: Note") + " Box wet");
                app.WaitFor("\"Box wet\"");
                // the photo stays for the next event when the server refuses the reference, and goes with one it knows
                CompleteStopTests.takePhoto(app, "kept.jpg", 0xFF, 0xD8, 0xFF, 0xE0, 0xFF, 0xD9);
                app.WaitFor("1 photo for the next event");
                // ZZZ is refused after asking the server, X900 is known to the server, P101 is a
                // piece and 1002 a job number at this stop; only ZZZ raises an alert that needs
                // OK.
                foreach (string reference in new[] { "ZZZ", "X900", "P101", "1002" })
                {
                    app.Send("type " + app.Number("text field: Reference") + " " + reference);
                    app.WaitFor("\"" + reference + "\"");
                    app.Send("return " + app.Number("text field: Reference"));
                    app.WaitFor(reference == "ZZZ" ? "message: ZZZ is not a valid reference." : "Events recorded: \"Damaged " + reference + "\"");
                    if (reference == "ZZZ")
                        app.Send("tap " + app.Number("alert button: OK"));
                }
                // The server is asked about ZZZ and then X900; the X900 event names JS1 and ends
                // with E3 and 1, and the P101 event ends with typed.
                CompleteStopTests.received(server, "validEventRefs\\|[^|]*\\|ZZZ\n(.|\n)*validEventRefs\\|[^|]*\\|X900\n(.|\n)*JS1\\|Damaged\\|Acme Supply\\|Crushed: Box wet\\|X900\\|\\|X900\\|[^\n]*\\|E3\\|1\n(.|\n)*event\\|[^|]*\\|M1\\|JS1\\|Damaged\\|Acme Supply\\|Crushed: Box wet\\|P101\\|\\|P101\\|typed\\|");
                // The photo taken before the refused ZZZ still goes with an accepted event,
                // numbered 1.
                CompleteStopTests.received(server, "photo\\|[^|]*\\|True\\|6\\|JS1\\|1\\|file:[^|]*\\|False\\|/9j/4P/Z");
                // No event was recorded for ZZZ.
                Assert.DoesNotContain("|ZZZ||ZZZ|", server.Received);
                // job 1002's event goes to its job stop at the location
                CompleteStopTests.received(server, "event\\|[^|]*\\|M1\\|JS2\\|Damaged\\|Acme Supply\\|Crushed: Box wet\\|1002\\|\\|\\|");

                // the ad hoc pickup's Back, in between, leaves the photo taken here for the next event
                StopTests.tap(app, "back: ", "row: Depart Location");
                StopTests.openAdHocPickup(app);
                StopTests.tap(app, "bar button: Back", "=== AdHocMenuUI");
                StopTests.tap(app, "bar button: Back", "row: Create Event");
                StopTests.tap(app, "row: Create Event", "title: Create Event");
                choose(new[] { "Location", "Acme Supply" }, new[] { "Event type", "Damaged" });
                // a photo deleted does not go with the event
                CompleteStopTests.takePhoto(app, "deleted.jpg", 0xFF, 0xD8, 0xFF, 0xE1, 0xFF, 0xD9);
                app.WaitFor("1 photo for the next event");
                // The newline button removes the photo just taken, and the count drops to 0.
                app.Send("tap " + app.Number("button: \n"));
                app.WaitFor("0 photo for the next event");
                CompleteStopTests.takePhoto(app, "damage.jpg", 0xFF, 0xD8, 0xFF, 0xD9);
                app.WaitFor("1 photo for the next event");
                // a picker changed after the photo still shows it
                choose(new[] { "Reason", "Crushed" });
                app.WaitFor("1 photo for the next event");
                app.Send("type " + app.Number("text field: Reference") + " P100");
                app.WaitFor("\"P100\"");
                app.Send("return " + app.Number("text field: Reference"));
                app.WaitFor("Events recorded: \"Damaged P100\"");
                // Only the damage photo goes with the P100 event, numbered 1, and not the one
                // deleted.
                CompleteStopTests.received(server, "JS1\\|Damaged\\|Acme Supply\\|Crushed: Box wet\\|P100\\|[^\n]*\\|E3\\|1\n(.|\n)*photo\\|[^|]*\\|True\\|6\\|JS1\\|1\\|file:[^|]*\\|False\\|/9j/2Q==");
            }
        }

        /// <summary>With the server down, the completed stop's event is kept and Log Off asks first;
        /// once the server is back, the next login sends it and Log Off no longer asks.</summary>
        [Fact]
        public void WhatWasRecordedWaitsForTheServerAndLogOffAsksUntilItIsSent()
        {
            string seed = CompleteStopTests.seed("");
            // Not in a using block, because it is disposed mid-test to take the server away.
            Server server = new Server(seed);
            using (AppHost app = new AppHost())
            {
                CompleteStopTests.atStop(app, server);
                // From here on every request fails, so what is recorded must be kept on the
                // device.
                server.Dispose();
                app.Send("tap " + app.Number("row: Stop Complete"));
                app.WaitFor("button: Select");
                app.Send("tap " + app.Number("row: 1001"));
                app.WaitFor("(checked)");
                app.Send("tap " + app.Number("button: Select"));
                // Completing with no server still returns to the menu.
                app.WaitFor("=== MenuUI");
                app.Send("tap " + app.Number("row: Log Off"));
                Assert.Contains("label: Unsent data\n    label: Some data has not been sent yet. Leave anyway?", app.WaitFor("button: No"));
                // The unsent completion is kept in events.txt.
                Assert.Contains("M1|JS1|Completed|", File.ReadAllText(Path.Combine(app.home, "Library", "AppDir", "events.txt")));
                // No keeps the session; Yes then logs off, leaving the event on the device.
                app.Send("tap " + app.Number("button: No"));
                app.WaitFor("=== MenuUI");
                app.Send("tap " + app.Number("row: Log Off"));
                app.WaitFor("button: Yes");
                app.Send("tap " + app.Number("button: Yes"));
                app.WaitFor("=== LoginUI");
                // Same seed on the same port as before, so the address used at login reaches it.
                using (Server again = new Server(seed, new System.Uri(server.url).Port))
                {
                    app.login(again.url, "secret");
                    // The next login sends the kept completion.
                    CompleteStopTests.received(again, "event\\|[^|]*\\|M1\\|JS1\\|Completed\\|");
                    app.Send("tap " + app.Number("row: Log Off"));
                    // Nothing is left unsent, so Log Off goes straight to the login screen.
                    Assert.DoesNotContain("Unsent data", app.WaitFor("=== LoginUI"));
                }
            }
        }
    }
}
