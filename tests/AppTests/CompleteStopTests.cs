/*
 * Walks the stop completion flow end to end against a seeded Server. seed builds one stop with
 * delivery JS1 and pickup JS2 and lets each test splice extra properties into JS1, JS2 or the top
 * level. atStop brings the app to the stop's menu, and complete or completeAll tick job stops and
 * press Select. Each test then fills the follow-up screens (POD, signature, late reason, COD,
 * supplemental form), checking each refusal alert through ok. Finally received waits until the
 * server's request log matches a regex that fixes the order of the pipe-separated requests.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace AppTests
{
    /// <summary>Completing a stop and its steps: POD, signature, late reason, COD, supplemental form.</summary>
    public class CompleteStopTests
    {
        /// <summary>Acme's delivery JS1 (job 1001 of order O-1, two pieces) with the properties given, and its pickup
        /// JS2 (job 1002); the event types Traffic and Weather are late reasons.</summary>
        internal static string seed(string js1, string more = "", string js2 = "")
        {
            // js1 and js2 are appended inside their job stop objects and more at the top level, so
            // each must be empty or start with a comma; JS2's early time lies far in the future,
            // which is why completing it always asks the too-early question.
            return "{ " + Server.DRIVER + @", ""stops"": [
                { ""stopID"": ""S1"", ""name"": ""Acme Supply"", ""streetNumber"": ""12"", ""streetName"": ""Main St"", ""city"": ""Springfield"", ""postalCode"": ""62704"" } ],
              ""manifests"": [ { ""manifestID"": ""M1"", ""date"": ""2026-12-14"", ""type"": ""Delivery"", ""route"": ""R7"", ""driverID"": ""D100"", ""jobs"": [
                { ""jobID"": ""J1"", ""jobNumber"": ""1001"", ""orderNumber"": ""O-1"", ""orderID"": ""OID1"", ""jobStops"": [ { ""jobStopID"": ""JS1"", ""stopID"": ""S1"", ""stopType"": ""D"", ""sequence"": 1,
                  ""weight"": ""12.5"", ""pieces"": [ { ""pieceRef"": ""P100"" }, { ""pieceRef"": ""P101"", ""containerRef"": ""C7"" } ]" + js1 + @" } ] },
                { ""jobID"": ""J2"", ""jobNumber"": ""1002"", ""jobStops"": [ { ""jobStopID"": ""JS2"", ""stopID"": ""S1"", ""stopType"": ""P"", ""sequence"": 2, ""earlyTime"": ""2099-01-01 00:00""" + js2 + @" } ] } ] } ],
              ""eventTypes"": [ { ""eventTypeID"": ""E1"", ""eventType"": ""Traffic"", ""lateReason"": ""1"" },
                { ""eventTypeID"": ""E2"", ""eventType"": ""Weather"", ""lateReason"": ""1"" },
                { ""eventTypeID"": ""E3"", ""eventType"": ""Damaged"", ""reasonIDs"": [ ""R1"" ] } ],
              ""eventReasons"": [ { ""reasonID"": ""R1"", ""reasonCode"": ""CR"", ""description"": ""Crushed"" } ]" + more + " }";
        }

        /// <summary>Logs in, chooses M1 and its stop: the stop's menu.</summary>
        internal static void atStop(AppHost app, Server server)
        {
            app.login(server.url, "secret");
            app.chooseManifest();
            app.Send("tap " + app.Number("row: Next Stop"));
            // Waits for both the first and the last row, so the whole stop menu is drawn before a
            // caller taps in it.
            app.WaitFor("row: Stop Complete");
            app.WaitFor("row: Log Off");
        }

        /// <summary>Stop Complete with job 1001 ticked, then Select.</summary>
        private static void complete(AppHost app)
        {
            app.Send("tap " + app.Number("row: Stop Complete"));
            app.WaitFor("button: Select");
            // Only job 1001 is ticked, leaving JS2 open; the wait for (checked) confirms the tick
            // before Select is pressed.
            app.Send("tap " + app.Number("row: 1001"));
            app.WaitFor("(checked)");
            app.Send("tap " + app.Number("button: Select"));
        }

        /// <summary>Stop Complete with all the job stops ticked (All / None), then Select and Yes to job 1002's
        /// early time.</summary>
        private static void completeAll(AppHost app)
        {
            app.Send("tap " + app.Number("row: Stop Complete"));
            app.WaitFor("button: Select");
            // All / None ticks every job stop; waiting on job 1002's checked row shows the toggle
            // took effect before Select.
            app.Send("tap " + app.Number("button: All / None"));
            app.WaitFor("1002 Pickup Acme Supply | (checked)");
            app.Send("tap " + app.Number("button: Select"));
            // JS2's early time raises the confirmation, and Yes accepts completing it early.
            app.WaitFor("before the earliest time");
            app.Send("tap " + app.Number("button: Yes"));
        }

        /// <summary>The requests the server received, once the pattern is among them.</summary>
        internal static string received(Server server, string pattern)
        {
            // Polls up to 150 times at 100 ms, about fifteen seconds, then asserts, so a timeout
            // fails showing the pattern and the log; the whole log is returned for further checks.
            for (int i = 0; i < 150 && !Regex.IsMatch(server.Received, pattern); i++)
                Thread.Sleep(100);
            Assert.Matches(pattern, server.Received);
            return server.Received;
        }

        /// <summary>The next camera capture is a picture of these bytes, and the screen's Photo (the POD's, or
        /// Create Event's Take Photo) takes it.</summary>
        internal static void takePhoto(AppHost app, string name, params byte[] picture)
        {
            // The bytes are written under the app's home, and the camera is armed with that path
            // before the element whose text ends in Photo and a newline is tapped.
            string photo = Path.Combine(app.home, name);
            File.WriteAllBytes(photo, picture);
            app.Send("camera " + photo);
            app.Send("tap " + app.Number("Photo\n"));
            // Waiting for the host's next tap output keeps the following command from running
            // before the capture is handled.
            app.WaitFor("> tap");
        }

        /// <summary>
        /// Waits for the alert text, dismisses it with OK and waits for that tap; the output seen
        /// up to the message is returned, so callers can check what was or was not on screen before
        /// it.
        /// </summary>
        private static string ok(AppHost app, string message)
        {
            string shown = app.WaitFor(message);
            app.Send("tap " + app.Number("alert button: OK"));
            app.WaitFor("> tap");
            return shown;
        }

        [Fact]
        public void NoneTickedIsRefusedTooEarlyAsksAndTheTickedJobStopsAreCompletedOnTheServer()
        {
            using (Server server = new Server(seed("")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                app.Send("tap " + app.Number("row: Stop Complete"));
                app.WaitFor("button: Select");
                app.Send("tap " + app.Number("button: Select"));
                // Select with nothing ticked is refused by an alert, and the list stays in place
                // for the All / None tap.
                ok(app, "No job stops selected");
                app.Send("tap " + app.Number("button: All / None"));
                app.WaitFor("1002 Pickup Acme Supply | (checked)");
                app.Send("tap " + app.Number("button: Select"));
                app.WaitFor("before the earliest time");
                // No to the early question completes nothing and leaves the ticks, so Select can
                // be pressed again.
                app.Send("tap " + app.Number("button: No"));
                app.WaitFor("> tap");
                app.Send("tap " + app.Number("button: Select"));
                app.WaitFor("before the earliest time");
                app.Send("tap " + app.Number("button: Yes"));
                app.WaitFor("=== MenuUI");
                // Both completions must appear, JS1's before JS2's; (.|\n)* spans the lines
                // between them, since . alone does not match a newline.
                received(server, "event\\|[^|]*\\|M1\\|JS1\\|Completed\\|(.|\n)*event\\|[^|]*\\|M1\\|JS2\\|Completed\\|");
                app.Send("tap " + app.Number("row: Stop Complete"));
                // Completed job stops leave the list, so no row starting with 10 (jobs 1001 and
                // 1002) may remain.
                Assert.DoesNotContain("row: 10", app.WaitFor("button: Select"));
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void APodNeedsAName_NumbersAndGoesToTheServerWithItsPhoto()
        {
            using (Server server = new Server(seed(@", ""podRequired"": ""1""")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                complete(app);
                // The POD screen is open once its Wait time field shows.
                app.WaitFor("text field: Wait time");
                // Enter with no name is refused first, then a piece count that is not a number.
                app.Send("tap " + app.Number("button: Enter"));
                ok(app, "Enter the name of who took the delivery.");
                app.Send("type " + app.Number("text field: POD name") + " Pat Q");
                app.WaitFor("\"Pat Q\"");
                app.Send("type " + app.Number("text field: Pieces delivered") + " two");
                app.WaitFor("\"two\"");
                app.Send("tap " + app.Number("button: Enter"));
                ok(app, "The pieces delivered must be a number.");
                app.Send("type " + app.Number("text field: Pieces delivered") + " 2");
                app.WaitFor("\"2\"");
                // a photo deleted goes neither on the screen nor to the server
                takePhoto(app, "deleted.jpg", 0xFF, 0xD8, 0xFF, 0xE0, 0xFF, 0xD9);
                // The button whose label is a bare newline removes the photo just taken, so its
                // bytes must not reach the server (checked below).
                app.Send("tap " + app.Number("button: \n"));
                app.WaitFor("> tap");
                takePhoto(app, "photo.jpg", 0xFF, 0xD8, 0xFF, 0xD9);
                // the signature capture's Back leaves the POD as it was, its name and photo kept
                app.Send("tap " + app.Number("button: Signature"));
                app.WaitFor("=== SignatureCaptureUI");
                app.Send("tap " + app.Number("bar button: Back"));
                app.WaitFor("=== PodUI");
                app.WaitFor("POD name: \"Pat Q\"");
                // the name given before is a row of the POD name's picker, and OK keeps the row picked
                app.Send("type " + app.Number("text field: POD name") + " Lee R");
                app.WaitFor("picker row: Pat Q");
                // pick chooses row 0 of the picker, the name entered before.
                app.Send("pick " + app.Number("picker row: Pat Q") + " 0");
                app.WaitFor("POD name: \"Pat Q\"");
                app.Send("tap " + app.Number("bar button: OK"));
                app.WaitFor("> tap");
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("=== MenuUI");
                // Expected order: the POD event with its date, pieces 2, the seeded weight 12.5,
                // wait 0:00 and the name; then JS1's completion; then the photo request numbered
                // 1, whose last field is the kept photo's encoded bytes.
                received(server, "JS1\\|POD\\|\\|[0-9-]+ [0-9:]+, pieces 2, weight 12.5, wait 0:00\\|Pat Q\\|(.|\n)*JS1\\|Completed\\|(.|\n)*photo\\|[^|]*\\|True\\|5\\|JS1\\|1\\|file:[^|]*\\|False\\|/9j/2Q==");
                // The deleted photo's encoding appears in no request.
                Assert.DoesNotContain("/9j/4P/Z", server.Received);
                Assert.DoesNotContain("unhandled exception", app.Errors);
            }
        }

        [Fact]
        public void TheSignatureDrawnGoesBackToThePodWithTheDocumentPhotographed()
        {
            // JS1 comes after job 1002's pickup, which needs no POD: the signature and its document are JS1's
            using (Server server = new Server(seed(@", ""podRequired"": ""1"", ""sequence"": 3", @", ""config"": { ""podSignatureRequired"": ""1"" }, ""documentTypes"": { ""BOL"": ""BOL_{0}"", ""INV"": ""INV_{0}"" }")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                // Both job stops are completed; JS2 needs no POD, so the POD screen that follows
                // is JS1's.
                completeAll(app);
                app.WaitFor("text field: Wait time");
                app.Send("type " + app.Number("text field: POD name") + " Pat Q");
                app.WaitFor("\"Pat Q\"");
                // The typed POD date must be the one sent, instead of the current time.
                app.Send("type " + app.Number("text field: POD date") + " 2026-12-13 17:45");
                app.WaitFor("\"2026-12-13 17:45\"");
                // a photo before signing and one after: both go with the POD, as its date and time
                takePhoto(app, "before.jpg", 0xFF, 0xD8, 0xFF, 0xD9);
                app.Send("tap " + app.Number("button: Enter"));
                // Enter without a signature is refused before the signature screen has been
                // opened.
                ok(app, "The delivery must be signed for.");
                app.Send("tap " + app.Number("button: Signature"));
                app.WaitFor("tab: Sign (selected)");
                // a decline cancelled takes the stroke off and leaves no signature: Done still asks for one
                app.Send("touch " + app.Number("drawing: 0 lines") + " 30 30 70 60 100 30");
                app.WaitFor("drawing: 2 lines");
                app.Send("tap " + app.Number("button: Decline"));
                // Decline raises an alert containing 3018; Cancel afterwards empties the drawing.
                ok(app, "3018");
                app.Send("tap " + app.Number("button: Cancel"));
                app.WaitFor("drawing: 0 lines");
                app.Send("tap " + app.Number("button: Done"));
                // Done with an empty drawing raises the same alert and stays on the signature
                // screen, so PodUI must not appear in the output before it.
                Assert.DoesNotContain("=== PodUI", ok(app, "3018"));
                app.Send("touch " + app.Number("drawing: 0 lines") + " 10 10 50 40 90 20");
                app.WaitFor("drawing: 2 lines");
                app.Send("tap " + app.Number("tab: Info"));
                // The Info tab lists only JS1's job and its two pieces, since JS2 needs no POD.
                Assert.Contains("label: Jobs: 1001\n    label: Pieces: 2", app.WaitFor("tab: Info (selected)"));
                app.Send("tap " + app.Number("tab: Docs"));
                // Document rows start unchecked; the camera is armed before BOL is tapped, and
                // that capture marks the row checked.
                app.WaitFor("row: BOL | image confirmdoc_unchecked");
                string photo = Path.Combine(app.home, "bol.jpg");
                File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                app.Send("camera " + photo);
                app.Send("tap " + app.Number("row: BOL"));
                app.WaitFor("row: BOL | image confirmdoc_checked");
                app.Send("tap " + app.Number("tab: Sign"));
                app.WaitFor("tab: Sign (selected)");
                app.Send("tap " + app.Number("button: Done"));
                app.WaitFor("=== PodUI");
                // Back on the POD, the date typed before signing is kept through the trip to the
                // signature screen.
                Assert.Contains("\"2026-12-13 17:45\"", app.WaitFor("drawing: 3 lines"));
                takePhoto(app, "after.jpg", 0xFF, 0xD8, 0xFF, 0xE0, 0xFF, 0xD9);
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("=== MenuUI");
                // After the POD with the typed date, the two photos go numbered 1 and 2 in the
                // order taken, each carrying its own bytes' encoding.
                received(server, "JS1\\|POD\\|\\|2026-12-13 17:45, (.|\n)*photo\\|[^|]*\\|True\\|5\\|JS1\\|1\\|[^\n]*\\|/9j/2Q==\n(.|\n)*photo\\|[^|]*\\|True\\|5\\|JS1\\|2\\|[^\n]*\\|/9j/4P/Z");
                // The signature event carries the strokes as groups of four comma-separated
                // numbers, one group per touched point, and the signer's name; the BOL capture
                // goes as an orderDoc with a tab-separated path and job 1001's order number and
                // ID.
                received(server, "JS1\\|Signature\\|\\|10,10,11,11 50,40,10,10 90,20,50,40\\|Pat Q\\|(.|\n)*orderDoc\\|[^|]*\\|\t[^\t]*/documents/BOL_100.jpg\t\tBOL\tO-1\tOID1\\|");
            }
        }

        [Fact]
        public void ALateJobStopNeedsALateReasonWhichIsSentWithItsNote()
        {
            // A late time in the past makes JS1 late, so completing it opens the late reason
            // screen.
            using (Server server = new Server(seed(@", ""lateTime"": ""2020-01-01 00:00""")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                complete(app);
                app.WaitFor("text field: Note");
                app.Send("tap " + app.Number("button: Enter"));
                // Enter without a reason is refused.
                ok(app, "Pick the reason the stop is late.");
                app.Send("tap " + app.Number("text field: Late reason"));
                app.WaitFor("picker row: Weather");
                app.Send("tap " + app.Number("picker row: Weather"));
                app.WaitFor("Weather (selected)");
                app.Send("tap " + app.Number("bar button: OK"));
                app.WaitFor("Late reason: \"Weather\"");
                app.Send("type " + app.Number("text field: Note") + " Road closed");
                app.WaitFor("\"Road closed\"");
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("=== MenuUI");
                // The chosen reason goes as the event's type, with the note as its text, before
                // the completion.
                received(server, "JS1\\|Weather\\|\\|Road closed\\|(.|\n)*JS1\\|Completed\\|");
            }
        }

        [Fact]
        public void ACodAmountMustBeANumberAndTheCodAmountUnlessConfirmed()
        {
            // JS1 has a COD of 25.00 and comes after JS2, and the config turns on on-device
            // validation.
            using (Server server = new Server(seed(@", ""codAmount"": ""25.00"", ""sequence"": 3", @", ""config"": { ""useOnDeviceValidation"": ""1"" }")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                // job 1002's pickup, without a COD, comes first and is completed with it
                completeAll(app);
                // The COD amount is shown once JS2 is done and JS1's screen is up.
                app.WaitFor("label: 25.00");
                app.Send("tap " + app.Number("text field: COD received"));
                app.WaitFor("picker row: Received");
                app.Send("tap " + app.Number("picker row: Received"));
                app.WaitFor("Received (selected)");
                app.Send("tap " + app.Number("bar button: OK"));
                // Picking Received copies the COD into the amount field.
                app.WaitFor("Amount received: \"25.00\"");
                app.Send("type " + app.Number("text field: Amount received") + " abc");
                app.WaitFor("\"abc\"");
                app.Send("tap " + app.Number("button: Enter"));
                // An amount that is not a number is refused before any comparison with the COD.
                ok(app, "The amount received is not a number.");
                app.Send("type " + app.Number("text field: Amount received") + " 20");
                app.WaitFor("\"20\"");
                app.Send("tap " + app.Number("button: Enter"));
                // 20 differs from 25.00, so the app asks before keeping it.
                app.WaitFor("label: The amount received is not the COD amount. Keep it?");
                app.Send("tap " + app.Number("button: No"));
                app.WaitFor("> tap");
                // No keeps the screen and sends nothing: stopCommit is not yet among the requests.
                Assert.DoesNotContain("stopCommit", server.Received);
                app.Send("tap " + app.Number("button: Enter"));
                app.WaitFor("label: The amount received is not the COD amount. Keep it?");
                app.Send("tap " + app.Number("button: Yes"));
                app.WaitFor("message: COD Received recorded for job 1001");
                // Order required: stopCommit for J1, the CODAmount event with 20, then JS2's
                // completion and then JS1's.
                received(server, "stopCommit\\|[^|]*\\|J1\\|(.|\n)*JS1\\|CODAmount\\|\\|\\|20\\|(.|\n)*JS2\\|Completed\\|(.|\n)*JS1\\|Completed\\|");
                // JS2 has no COD, so no COD request names it.
                Assert.DoesNotMatch("JS2\\|COD", server.Received);
            }
        }

        [Fact]
        public void ReceivedInTheCodCollectedBoxFillsInTheCodAmount()
        {
            // Same COD without the validation config; the amount starts empty and the picker field
            // is called COD collected.
            using (Server server = new Server(seed(@", ""codAmount"": ""25.00"", ""sequence"": 3")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                completeAll(app);
                app.WaitFor("Amount received: \"\"");
                app.Send("tap " + app.Number("text field: COD collected"));
                app.WaitFor("picker row: Received");
                app.Send("tap " + app.Number("picker row: Received"));
                app.WaitFor("Received (selected)");
                app.Send("tap " + app.Number("bar button: OK"));
                app.WaitFor("Amount received: \"25.00\"");
            }
        }

        [Fact]
        public void ASupplementalFormIsCheckedAsItsElementsSayAndItsAnswersSent()
        {
            // Four elements: L1 is a date checked by a regex, L2 an integer that must equal 2, L3
            // free text with no check, and L4 is answered below with a drawing.
            string form = @", ""supplementalForms"": [ { ""formID"": ""F1"", ""formName"": ""Dangerous Goods"", ""elementIDs"": [ ""L1"", ""L2"", ""L3"", ""L4"" ] } ],
              ""supplementalFormElements"": [ { ""elementID"": ""L1"", ""name"": ""dgef"", ""label"": ""Expiry date"", ""checkUnit"": ""REG_EXP"",
                  ""checkValue"": ""[0-9]{1,2}-[0-9]{1,2}-20[3-9][0-9]"", ""message"": ""The goods have expired."" },
                { ""elementID"": ""L2"", ""name"": ""age"", ""label"": ""Adult"", ""checkUnit"": ""INTEGER"", ""checkValue"": ""=2"", ""message"": ""The recipient must be an adult."" },
                { ""elementID"": ""L3"", ""name"": ""rep"", ""label"": ""Recipient"" },
                { ""elementID"": ""L4"", ""name"": ""sig"", ""label"": ""Sign for the goods"", ""editType"": -4 } ]";
            // Both job stops list F1, so the form is shown once for each of them.
            using (Server server = new Server(seed(@", ""supplementalForms"": [ ""F1"" ]", form, @", ""supplementalForms"": [ ""F1"" ]")))
            using (AppHost app = new AppHost())
            {
                atStop(app, server);
                // job 1002's pickup needs the form too: it comes once for each job stop
                completeAll(app);
                // The first form shown belongs to JS1: its answers are the ones sent with JS1
                // below.
                app.WaitFor("title: Dangerous Goods");
                // The date element is split into MM, DD and YYYY, joined as month-day-year for the
                // regex; the year 2025 fails it, which brings up the element's message.
                app.Send("type " + app.Number("text field: MM") + " 3");
                app.WaitFor("\"3\"");
                app.Send("type " + app.Number("text field: DD") + " 15");
                app.WaitFor("\"15\"");
                app.Send("type " + app.Number("text field: YYYY") + " 2025");
                app.WaitFor("\"2025\"");
                app.Send("tap " + app.Number("button: Next"));
                ok(app, "The goods have expired.");
                app.Send("type " + app.Number("text field: YYYY") + " 2031");
                app.WaitFor("\"2031\"");
                // Choosing the Adult segment gives the answer 2, which meets the =2 check.
                app.Send("tap " + app.Number("segment: Adult"));
                app.WaitFor("Adult (selected)");
                app.Send("type " + app.Number("text field: Recipient name") + " Lee R");
                app.WaitFor("\"Lee R\"");
                app.Send("tap " + app.Number("button: Next"));
                // The drawing element is still unanswered, so Next is refused with its label.
                ok(app, "Sign for the goods: answer needed");
                app.Send("touch " + app.Number("drawing: 0 lines") + " 5 5 40 40");
                app.WaitFor("drawing: 1 lines");
                // With the drawing made, Next accepts the first form and the second, JS2's, opens.
                app.Send("tap " + app.Number("button: Next"));
                app.WaitFor("title: Dangerous Goods");
                app.Send("type " + app.Number("text field: MM") + " 4");
                app.WaitFor("\"4\"");
                app.Send("type " + app.Number("text field: DD") + " 20");
                app.WaitFor("\"20\"");
                app.Send("type " + app.Number("text field: YYYY") + " 2032");
                app.WaitFor("\"2032\"");
                app.Send("tap " + app.Number("segment: Adult"));
                app.WaitFor("Adult (selected)");
                app.Send("type " + app.Number("text field: Recipient name") + " Kim S");
                app.WaitFor("\"Kim S\"");
                app.Send("touch " + app.Number("drawing: 0 lines") + " 5 5 40 40");
                app.WaitFor("drawing: 1 lines");
                app.Send("tap " + app.Number("button: Next"));
                app.WaitFor("=== MenuUI");
                // supFormEvent names the form and JS2; supFormAnswers gives each element's ID, its
                // value and a 0, with the second form's date joined as 4-20-2032.
                received(server, "supFormEvent\\|[^|]*\\|\\|SUPP_FORM\\|[^|]*\\|Dangerous Goods\\|[^\n]*\\|1\\|F1\\|\\|JS2(.|\n)*supFormAnswers\\|[^|]*\\|1\\|F1\\|[^\n]*\\|L1\\|4-20-2032\\|0\\|L2\\|2\\|0\\|L3\\|Kim S\\|0");
                // JS1's answers include the drawing, given as four comma-separated numbers per
                // touched point.
                received(server, "supFormEvent\\|[^|]*\\|\\|SUPP_FORM\\|[^|]*\\|Dangerous Goods\\|[^\n]*\\|1\\|F1\\|\\|JS1(.|\n)*supFormAnswers\\|[^|]*\\|1\\|F1\\|[^\n]*\\|L1\\|3-15-2031\\|0\\|L2\\|2\\|0\\|L3\\|Lee R\\|0\\|L4\\|5,5,6,6 40,40,5,5\\|0");
            }
        }
    }
}
