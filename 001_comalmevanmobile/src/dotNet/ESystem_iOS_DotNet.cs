/*
 * Provides the .NET and iOS side of the device layer: a device base, a ZXing barcode reader, a
 * text-file record store, a regex adapter, alert-listener delegates and a Base64 reading stream.
 * initDevice installs the .NET regex engine, and createBarcodeReader builds a reader that turns
 * UIImage pixels into text and passes that text to its listeners. The record store keeps one
 * escaped line per record in a UTF-8 file under the app's Library folder. Its path is set only by
 * open, so open must come before any read or write. Base64InputStream pulls 2048-byte chunks from
 * an inner stream and serves them to callers after encoding or decoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using AVFoundation;
using CoreFoundation;
using Foundation;
using UIKit;
using ZXing;
using ZXing.Common;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.dotNet
{
    public abstract class DotNetDevice : Device
    {
        public static int gNumberOfSendHttp = 0;

        protected string dataDir;

        protected IBarcodeReader barcodeReader;
        /// <summary>
        /// PersistenceStoreFile does not read this field; it builds its own UTF-8 encoding without
        /// a byte-order mark.
        /// </summary>
        protected readonly Encoding encoding = Encoding.Default;

        protected string manufacturer;
        protected string model;
        protected string revision;
        protected string imei;
        protected string imsi;
        protected string sUserAgent;

        protected DotNetDevice(IApplication app) : base(app)
        {
        }

        /**
         * Initializes the device.
         */
        public override void initDevice ()
        {
            base.initDevice ();

            // Every init replaces the shared RegularExpression.regexDotNet with a new
            // RegExpDotNet, after the base device has initialized.
            RegularExpression.regexDotNet = new RegExpDotNet ();
        }

        /**
         * Deinitalizes the device.
         */
        public override void deinitDevice ()
        {
            base.deinitDevice ();
        }

        protected virtual void setDataDir ()
        {
            // getDataDir creates the Library folder if it is missing, so callers get a directory
            // that exists.
            dataDir = Utils.getDataDir ();
        }

        /**
         * Initializes the bar code scanner.
         */
        public override void createBarcodeReader () {
            // Each call builds a new reader whose listener list starts empty, so listeners added
            // to an earlier reader are not carried over. TryHarder and TryInverted spend more time
            // per image and also accept light-on-dark codes. PureBarcode false allows other
            // content around the code.
            barcodeReader = new BarcodeReader {
                Options = new DecodingOptions  {
                        PossibleFormats    = new List<BarcodeFormat> {
                                                 BarcodeFormat.All_1D,
                                                 BarcodeFormat.AZTEC,
                                                 BarcodeFormat.DATA_MATRIX,
                                                 BarcodeFormat.QR_CODE
                                             },
                        TryHarder          = true,
                        PureBarcode        = false,
                        TryInverted        = true,
                        UseMultipleReaders = false
                    }
            };
        }

        /**
         * Plays the asset's sound file.
         * @param soundFilename The name of the sound asset.
         * @param flags Any fallback flags.
         */
        public override void playSound(string soundFilename, int fallback) {
            // The name is taken as a file path. A null URL skips the player and goes straight to
            // the fallback.
            var url = NSUrl.FromFilename (soundFilename);

            if (url is null) playFallback (fallback);
            else {
                // The ".wav" argument is the file-type hint. An error from the player also leads
                // to the fallback, and both native objects are then disposed.
                var f = new AVAudioPlayer (url, ".wav", out var error);

                if (error is not null) {
                    playFallback (fallback);
                    f.Dispose ();
                    error.Dispose ();
                } else if (!f.Play ())
                    playFallback (fallback);
            }
        }

        protected virtual void playFallback (int fallback) {
            // Only DEFINITE_BEEP has an action here; any other fallback value plays nothing.
            switch (fallback) {
                case DEFINITE_BEEP :
                    beep ();
                    break;
            }
        }

        protected virtual void beep () {
            // Runs on its own thread so the caller is not held up. The audio session is turned off
            // again only if turning it on succeeded.
            new Thread (delegate () {
                var audioSessionActive = false;
                
                try {
                    AVAudioSession.SharedInstance ().SetActive (true);

                    audioSessionActive = true;
                } catch (Exception e) {
                    // A failure to activate is logged silently and does not stop the click from
                    // being queued.
                    ErrorLog (e.ToString (), true);
                }

                // The click is a UIKit call, so it is posted to the main queue instead of being
                // made on this worker thread.
                DispatchQueue.MainQueue.DispatchAsync (() => UIDevice.CurrentDevice.PlayInputClick ());

                if (audioSessionActive)
                    try {
                        AVAudioSession.SharedInstance ().SetActive (false);
                    } catch (Exception e) {
                        ErrorLog (e.ToString (), true);
                    }
            }).Start ();
        }

        protected virtual void ErrorLog (string msg, bool silent) {
            // Every entry gets an "Error: " prefix. The silent flag picks Trace output over
            // standard error.
            Logger.log ("Error: " + msg, silent);
        }

        /// <summary>
        /// Empty hooks for subclasses; calling them here does nothing.
        /// </summary>
        protected virtual void HttpLog (string msg) {
        }

        protected virtual void HttpLogDelete () {
        }
    }

    /// <summary>
    /// The app's IBarcodeReader over ZXing.Net's reader: decode hands an image on to ZXing, and
    /// decoded text goes to the registered listeners.
    /// </summary>
    public class BarcodeReader : BarcodeReaderGeneric, IBarcodeReader
    {
        protected List<IBarcodeListener> listeners = new List<IBarcodeListener> ();
        protected bool bEnabled;

        /// <summary>
        /// The reader always reports itself as attached. scan has no capture of its own and returns
        /// null, so results only arrive through decode.
        /// </summary>
        public bool isAttached () { return true; }
        public bool isEnabled () { return bEnabled; }
        /// <summary>
        /// enable and disable only set the flag that isEnabled reports; decode and notify do not
        /// check it.
        /// </summary>
        public bool enable () { bEnabled = true; return true; }
        public bool disable () { bEnabled = false; return true; }
        public string scan () { return null; }
        public void addBarcodeListener (IBarcodeListener listener) { listeners.Add (listener); }
        public void removeBarcodeListener (IBarcodeListener listener) { listeners.Remove (listener); }

        public void notifyBarcodeListeners (string barcodeData)
        {
            // The loop walks a snapshot of the list, so a listener can add or remove listeners
            // inside its callback without breaking the loop.
            foreach (var listener in listeners.ToArray ()) listener.onReadBarcode (barcodeData);
        }

        /// <summary>
        /// Decodes the picture's barcode: its text reaches the listeners and is given back, or
        /// null when nothing in it decodes.
        /// </summary>
        public string decode (UIImage image)
        {
            CoreGraphics.CGImage picture = image.CGImage;
            // The image's raw bytes are read as tightly packed RGBA, four bytes per pixel. For
            // example, a 100×50 image is expected to supply 20,000 bytes.
            Result result = Decode (new RGBLuminanceSource (picture.DataProvider.CopyData ().ToArray (), (int) picture.Width, (int) picture.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
            // When nothing decodes, listeners are not notified.
            if (result == null) return null;
            notifyBarcodeListeners (result.Text);
            return result.Text;
        }
    }

    /// <summary>
    /// ZXing's decoding options plus the app's choice between one reader and several; this
    /// reader always decodes with one.
    /// </summary>
    public class DecodingOptions : ZXing.Common.DecodingOptions
    {
        public bool UseMultipleReaders { get; set; }
    }

    public class Utils
    {
        // Photo widths and the padding of the photos on a screen, in points
        public const int SCALED_WIDTH_512 = 512;
        public const int PAD_TOP = 10;
        public const int PAD_STANDARD = 10;
        public const int PAD_COL_LEFT = 10;
        /// <summary>
        /// Left x positions for photos moved into the left, centre or right column.
        /// </summary>
        public const int PAD_COL_CENTER = 100;
        public const int PAD_COL_RIGHT = 190;

        /// <summary>
        /// An image view for each photo file, scaled to the width.
        /// </summary>
        public static compatibility.java.Vector loadPhotos (IApplication app, int width, List<Uri> photoURIs)
        {
            // The vector is sized to the URI count, with one view added per URI in list order.
            var vPhotos = new compatibility.java.Vector (photoURIs.Count);
            foreach (Uri uri in photoURIs) {
                var image = UIImage.FromFile (uri.LocalPath);
                // Each image is forced into a width-by-width square whatever its own aspect, for
                // example 512×512 with SCALED_WIDTH_512. The view starts at x = PAD_STANDARD, y =
                // 0, and positioning sets its y later.
                image.Size = new CoreGraphics.CGSize (width, width);
                vPhotos.addElement (new UIImageView (image) { Frame = new CoreGraphics.CGRect (PAD_STANDARD, 0, width, width) });
            }
            return vPhotos;
        }

        /// <summary>
        /// The app's data files live in its Library folder.
        /// </summary>
        public static string getDataDir ()
        {
            var dir = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "Library");
            // CreateDirectory does nothing when the folder already exists, so repeat calls are
            // harmless.
            Directory.CreateDirectory (dir);
            return dir;
        }
    }

    public class Logger
    {
        public static void log (string msg, bool silent)
        {
            // Silent messages go to Trace listeners; all others go to standard error.
            if (silent) System.Diagnostics.Trace.WriteLine (msg);
            else Console.Error.WriteLine (msg);
        }
    }

    public class OneButtonAlertListener : IOneButtonAlertListener {
        /// <summary>
        /// The default is a no-op, so a press with no handler assigned does nothing instead of
        /// hitting a null delegate.
        /// </summary>
        internal ButtonPressed delegateButtonOnePressed = data => { };

        public void buttonOnePressed (object data) => delegateButtonOnePressed (data);
    }

    /// <summary>
    /// Holds all records in one text file, one line per record. Keyed records are
    /// "key&lt;TAB&gt;value" with both parts escaped, and save writes whole unkeyed lists. Every
    /// write reads the file, changes the list and rewrites the whole file.
    /// </summary>
    public class PersistenceStoreFile : IPersistenceStore
    {
        protected const string FIELD_DELIMITER = "\t";
        protected const string NEWLINE = "\n";
        protected const string FILENAME_EXTENSION = ".txt";

        protected IApplication app;
        protected string storeName;
        protected string filePath;
        protected bool bUseKeys;
        protected StreamReader reader;
        protected StreamWriter writer;
        protected object locker;
        protected AutoResetEvent autoResetEvent;
        protected Thread owner;

        protected RecordEnumerator readNextRecordEnumerator;

        /// <summary>
        /// Set to the number of lines in the last rewrite of the file.
        /// </summary>
        protected int numRecordsWritten = 0;

        public PersistenceStoreFile(IApplication app, string name)
        {
            this.app = app;
            storeName = name;

            // Create an object for locking.
            locker = new object();
            autoResetEvent = new AutoResetEvent(false);
        }

        public string getStoreName()
        {
            return storeName;
        }

        public bool supportsKeys()
        {
            return bUseKeys;
        }

        public bool open(int mode, bool bUseKeys)
        {
            this.bUseKeys = bUseKeys;
            // Only the path is worked out here; the file is created on the first write. The mode
            // argument is not used. Before open runs, filePath is null.
            filePath = Path.Combine(app.getDevice().getDataDir(), storeName + FILENAME_EXTENSION);
            return true;
        }

        public bool close()
        {
            lock (locker)
            {
                if (reader != null) reader.Close();
                if (writer != null) writer.Close();
                reader = null;
                writer = null;
            }
            return true;
        }

        public compatibility.java.Enumeration getEnumeration()
        {
            // Each call starts a new enumerator; the enumerator reads the file the first time it
            // is asked for a line.
            readNextRecordEnumerator = new RecordEnumerator(this);
            return readNextRecordEnumerator;
        }

        protected List<string> readLines()
        {
            // A missing file reads as no records. RemoveEmptyEntries drops blank lines, so
            // "a\n\nb\n" gives ["a", "b"].
            return File.Exists(filePath) ? new List<string>(File.ReadAllText(filePath, encoding()).Split(new string[] { NEWLINE }, StringSplitOptions.RemoveEmptyEntries)) : new List<string>();
        }

        protected void writeLines(List<string> lines)
        {
            var sb = new StringBuilder();
            foreach (var line in lines) sb.Append(line).Append(NEWLINE);
            // Every line, the last included, ends with "\n".
            File.WriteAllText(filePath, sb.ToString(), encoding());
            numRecordsWritten = lines.Count;
        }

        protected static Encoding encoding()
        {
            // The false argument stops a byte-order mark from being written at the start of the
            // file.
            return new UTF8Encoding(false);
        }

        /// <summary>
        /// Record values are kept on one line: backslashes, newlines and tabs are escaped.
        /// </summary>
        protected static string escape(string s)
        {
            // Backslashes are doubled first, so the backslashes added for newlines and tabs are
            // not doubled again. For example, a value of a, tab, b is stored as the five
            // characters a\tb.
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        protected static string unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                // A backslash followed by n or t becomes a newline or a tab; any other following
                // character is kept as is, so a doubled backslash becomes one. A lone trailing
                // backslash is kept.
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public string readStringRecord(string key, string defaultValue)
        {
            lock (locker)
            {
                foreach (var line in readLines())
                {
                    // Keys have their tabs escaped, so the first raw tab separates key from value.
                    // Lines with no tab, such as those written by save, are skipped, and the first
                    // line with a matching key wins.
                    int tab = line.IndexOf(FIELD_DELIMITER);
                    if (tab >= 0 && unescape(line.Substring(0, tab)) == key) return unescape(line.Substring(tab + 1));
                }
            }
            return defaultValue;
        }

        public int readIntRecord(string key, int defaultValue)
        {
            string s = readStringRecord(key, null);
            int value;
            // A missing key and a value that does not parse both give defaultValue.
            return s != null && int.TryParse(s, out value) ? value : defaultValue;
        }

        public int writeStringRecord(string key, string record)
        {
            lock (locker)
            {
                var lines = readLines();
                // Matching on the escaped key plus the tab means key "ab" does not match a line
                // for "abc".
                int i = lines.FindIndex(l => l.StartsWith(escape(key) + FIELD_DELIMITER));
                // A null record leaves the key with no record.
                if (record == null)
                {
                    // The file is rewritten even when nothing was removed. The result is the
                    // removed line's former index, or -1 when the key was absent.
                    if (i >= 0) lines.RemoveAt(i);
                    writeLines(lines);
                    return i;
                }
                string line = escape(key) + FIELD_DELIMITER + escape(record);
                if (i >= 0) lines[i] = line;
                else lines.Add(line);
                writeLines(lines);
                // Returns the record's line index. For example, adding a new key to a three-line
                // store returns 3.
                return i >= 0 ? i : lines.Count - 1;
            }
        }

        public int writeIntRecord(string key, int record)
        {
            return writeStringRecord(key, record.ToString());
        }

        public bool save(compatibility.java.Vector v)
        {
            lock (locker)
            {
                var lines = new List<string>();
                // Replaces the whole file, keyed lines included. Each element becomes one escaped
                // line, from getPersistenceString for IPersistable elements and from ToString for
                // others.
                foreach (var o in v) lines.Add(escape(o is IPersistable ? ((IPersistable)o).getPersistenceString() : o.ToString()));
                writeLines(lines);
            }
            return true;
        }

        /// <summary>
        /// Writes the chosen dictionary entries first, one line each, then the vector's records.
        /// </summary>
        public bool save(Dictionary d, int[] dictionaryItemsToSave, compatibility.java.Vector v)
        {
            var all = new compatibility.java.Vector();
            // If either the dictionary or the index list is null, only the vector's records are
            // saved.
            if (d != null && dictionaryItemsToSave != null)
                foreach (int i in dictionaryItemsToSave) all.addElement(d.getPersistenceString(i));
            if (v != null) all.AddRange(v);
            return save(all);
        }

        public bool deleteAllRecords()
        {
            lock (locker)
            {
                // Leaves an empty file in place instead of removing it; delete removes the file.
                writeLines(new List<string>());
            }
            return true;
        }

        public bool delete()
        {
            close();
            // Returns false when no file exists, after closing anyway.
            if (!File.Exists(filePath)) return false;
            File.Delete(filePath);
            return true;
        }

        #region Record enumerator

        /// <summary>
        /// Yields every stored line unescaped, in file order, from a list read on first use. Writes
        /// made after that point do not show up in this enumeration.
        /// </summary>
        protected class RecordEnumerator : compatibility.java.Enumeration
        {
            private PersistenceStoreFile persistenceStore;
            private string pendingLine;

            public RecordEnumerator(PersistenceStoreFile _outerClass)
            {
                persistenceStore = _outerClass;
            }

            private List<string> lines;
            private int index;

            private void readPendingLine()
            {
                if (lines == null) lines = persistenceStore.readLines();
                // readLines drops empty lines, so an unescaped line is never empty and a null
                // pendingLine only ever means the end.
                pendingLine = index < lines.Count ? unescape(lines[index++]) : null;
            }

            public bool hasMoreElements()
            {
                // hasMoreElements buffers one line, and nextElement hands that line out and clears
                // the buffer. Past the end, nextElement returns null rather than throwing.
                if (pendingLine == null) readPendingLine();
                return pendingLine != null;
            }

            public object nextElement()
            {
                if (pendingLine == null) readPendingLine();
                string line = pendingLine;
                pendingLine = null;
                return line;
            }
        }
        #endregion
    }

    public class RegExpDotNet : IRegularExpression
    {
        protected Regex regEx;
        protected string pattern;
        protected int flags;

        protected class RegExpMatchDotNet : IRegularExpressionMatch
        {
            protected string input;
            protected Match match;

            internal RegExpMatchDotNet (string _input, Match _match)
            {
                input = _input;
                match = _match;
            }

            public string getSubMatch (int index)
            {
                // Returns null both for a group that took no part in the match and for an index
                // with no such group, instead of an empty string.
                return match.Groups[index].Success ? match.Groups[index].Value : null;
            }

            public string replace (string replacement)
            {
                // Replaces only this one match. $-references in the replacement are expanded, so
                // pattern (\d+), input "ab12cd" and replacement "[$1]" give "ab[12]cd".
                return input.Substring (0, match.Index) + match.Result (replacement) + input.Substring (match.Index + match.Length);
            }
        }

        /**
        * Compiles the regular expression.
        */
        public void compile (string regularExpression)
        {
            regEx = new Regex (regularExpression);
        }

        /**
        * Compiles the regular expression.
        */
        public void compile (string regularExpression, int flags)
        {
            // The flags are cast straight to RegexOptions, so callers must pass .NET option bits,
            // for example 1 for IgnoreCase.
            regEx = new Regex (regularExpression, (RegexOptions) flags);
        }

        public RegExpDotNet ()
        {
        }

        public IRegularExpressionMatch match (string input)
        {
            // compile must run first, because regEx is null until then. A failed match gives null,
            // not an empty match object.
            var m = regEx.Match (input);
            return m.Success ? new RegExpMatchDotNet (input, m) : null;
        }

        public string getPattern ()
        {
            return regEx.ToString ();
        }

        public int getFlags ()
        {
            return (int) regEx.Options;
        }
    }

    public class TwoButtonAlertListener : OneButtonAlertListener, ITwoButtonAlertListener {
        /// <summary>
        /// Like the one-button listener, each added button gets a no-op default.
        /// </summary>
        internal ButtonPressed delegateButtonTwoPressed = data => { };

        public void buttonTwoPressed (object data) => delegateButtonTwoPressed (data);
    }

    public class ThreeButtonAlertListener : TwoButtonAlertListener, IThreeButtonAlertListener {
        internal ButtonPressed delegateButtonThreePressed = data => { };

        public void buttonThreePressed (object data) => delegateButtonThreePressed (data);
    }

    /// <summary>
    /// A read-only stream that encodes or decodes Base64 from an inner stream one chunk at a time
    /// and serves the coder's output.
    /// </summary>
    public class Base64InputStream : Stream
    {
        private Stream inputStream;
        private Base64Coder coder;
        protected int flags;

        private static byte[] EMPTY;
        private static int BUFFER_SIZE;
        private bool eof;
        private byte[] inputBuffer;
        private int outputStart;
        private int outputEnd;

        private bool bDisposed;
        private long totalBytes;

        /// <summary>
        /// Position counts the bytes handed out by Read. Setting it only overwrites that count and
        /// does not seek.
        /// </summary>
        public override long Position {
            get {
                return totalBytes;
            }
            set {
                totalBytes = value;
            }
        }

        public override long Length {
            get {
                // Gives the size of the current chunk of coder output, not the length of the whole
                // stream.
                return outputEnd;
            }
        }

        public override bool CanRead {
            get {
                return true;
            }
        }

        public override bool CanWrite {
            get
            {
                return false;
            }
        }

        public override bool CanSeek {
            get {
                return false;
            }
        }

        public Base64InputStream(Stream inputStream) : this(inputStream, com.almevan.mobile.data.Base64.NO_FLAGS)
        {
        }

        public Base64InputStream(Stream inputStream, int flags) : this(inputStream, flags, false)
        {
        }

        public Base64InputStream(Stream inputStream, bool bEncode) : this(inputStream, com.almevan.mobile.data.Base64.NO_FLAGS, bEncode)
        {
        }

        public Base64InputStream(Stream inputStream, int flags, bool bEncode)
        {
            this.inputStream = inputStream;
            this.flags = flags;
            // Encoding always adds no-padding and no-wrap to the given flags; decoding uses the
            // flags as given.
            coder = bEncode ? new Base64Encoder(flags | com.almevan.mobile.data.Base64.NOPADDING | com.almevan.mobile.data.Base64.NOWRAP) : new Base64Decoder(flags);
            inputBuffer = new byte[BUFFER_SIZE];
            outputStart = 0;
            outputEnd = 0;
        }

        /// <summary>
        /// The static constructor runs before any instance constructor, so BUFFER_SIZE is already
        /// 2048 when inputBuffer is allocated.
        /// </summary>
        static Base64InputStream()
        {
            EMPTY = new byte[0];
            BUFFER_SIZE = 2048;
        }

        public override int Read(byte[] buffer, int offset, int count) {
            // A refill can produce no output, so the loop keeps refilling until bytes arrive or
            // input ends. Read returns 0 only after end of input, once all output has been handed
            // out.
            while (outputStart >= outputEnd) {
                if (eof) return 0;
                refill();
            }
            // For example, with 1,536 bytes of output and count 1,000, this Read returns 1,000 and
            // the next one returns 536.
            int n = System.Math.Min(count, outputEnd - outputStart);
            Array.Copy(coder.output, outputStart, buffer, offset, n);
            outputStart += n;
            totalBytes += n;
            return n;
        }

        public override long Seek(long offset, SeekOrigin origin) {
            throw new NotSupportedException();
        }

        public override void SetLength(long value) {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new NotSupportedException();
        }

        public override void WriteByte(byte value) {
            throw new NotSupportedException();
        }

        #region Basic I/O streams
        private void refill()
        {
            int bytesRead = inputStream.Read(inputBuffer, 0, inputBuffer.Length);

            if (bytesRead <= 0)
            {
                eof = true;

                // At end of input, the coder gets one final call with no bytes so it can emit what
                // it still holds. A false return from the coder at any point raises IOException.
                if (!coder.process(EMPTY, 0, 0, true))
                {
                    throw new com.almevan.compatibility.IOException();
                }
            }
            else
            {
                if (!coder.process(inputBuffer, 0, bytesRead, false))
                {
                    throw new com.almevan.compatibility.IOException();
                }
            }

            // Resetting the window here is only reached once Read has used up the previous chunk.
            outputStart = 0;
            outputEnd = coder.Count;
        }

        public override void Flush() {
            inputStream.Flush();
        }

        /// <summary>
        /// Closes the inner stream and marks the stream disposed.
        /// </summary>
        public void close()
        {
            Close();
            Dispose(true);
        }

        public override void Close() {
            inputStream.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // A second dispose does nothing.
            if (bDisposed) return;

            if (disposing)
            {
                if (inputStream != null) inputStream.Close();
            }

            bDisposed = true;
        }
        #endregion
    }
}
