// Replacement of the courier company's server, on 127.0.0.1. It keeps its data in memory, seeded
// from a JSON file (see README.md), and answers each request of the app from that data and from
// what the app sent before.
//
// usage: CourierServer PORT SEED.json
//
// Each request it receives is printed, after "received: ".
//
// A request is the POST body "NAME|FIELD|FIELD..."; the answer is "|"-separated records, one a
// line, with status 200, or an error text with status 4xx.
using System.Net;
using System.Text;
using System.Text.Json;

public class Driver
{
    public string userName { get; set; }
    public string password { get; set; }
    public string driverID { get; set; }
    public string driverCode { get; set; }
    public string siteName { get; set; }
    /// <summary>Whether a delivery needs the customer's signature ("1"), and the text that asks for it.</summary>
    public string mobileSignatureRequired { get; set; } = "0";
    public string mobileSignatureAnnotation { get; set; } = "";
}

/// <summary>A place job stops go to; job stops name it by stopID.</summary>
public class Stop
{
    public string stopID { get; set; }
    public string name { get; set; }
    public string streetNumber { get; set; }
    public string streetName { get; set; }
    public string city { get; set; }
    public string state { get; set; }
    public string postalCode { get; set; }
    public string country { get; set; }
    public string locationCode { get; set; } = "";
    public double latitude { get; set; }
    public double longitude { get; set; }
}

/// <summary>A document of a job's order: a web page (its address is the file name) or a file
/// whose content the server sends.</summary>
public class Document
{
    public string orderFileID { get; set; }
    public string filename { get; set; }
    public string description { get; set; } = "";
    public string content { get; set; } = "";
}

public class Piece
{
    public string pieceRef { get; set; }
    public string containerRef { get; set; } = "";
}

/// <summary>A job's pickup ("P") or delivery ("D") at a stop; sequence is its place in the manifest.</summary>
public class JobStop
{
    public string jobStopID { get; set; }
    public string stopID { get; set; }
    public string stopType { get; set; }
    public int sequence { get; set; }
    public string scheduledDate { get; set; } = "";
    public string scheduledTime { get; set; } = "";
    public string status { get; set; } = "Open";
    public string customerName { get; set; } = "";
    public string weight { get; set; } = "";
    public string note { get; set; } = "";
    public string arriveDateTime { get; set; } = "";
    public string departDateTime { get; set; } = "";
    public List<Piece> pieces { get; set; } = new List<Piece>();
    /// <summary>The amount to collect (COD), the window ("yyyy-MM-dd HH:mm"), whether a proof of
    /// delivery is needed ("1"), the supplemental forms to fill in at completion (form IDs).</summary>
    public string codAmount { get; set; } = "";
    public string earlyTime { get; set; } = "";
    public string lateTime { get; set; } = "";
    public string podRequired { get; set; } = "";
    public List<string> supplementalForms { get; set; } = new List<string>();
}

public class Job
{
    public string jobID { get; set; }
    public string jobNumber { get; set; } = "";
    public string status { get; set; } = "Open";
    public string orderID { get; set; } = "";
    public string orderNumber { get; set; } = "";
    public List<JobStop> jobStops { get; set; } = new List<JobStop>();
    public List<Document> documents { get; set; } = new List<Document>();
}

public class Manifest
{
    public string manifestID { get; set; }
    public string date { get; set; } = "";
    public string type { get; set; } = "";
    public string route { get; set; } = "";
    public string driverID { get; set; }
    public bool closed { get; set; }
    public string startZip { get; set; } = "";
    public string startMileage { get; set; } = "";
    public string outDateTime { get; set; } = "";
    public string endMileage { get; set; } = "";
    public List<Job> jobs { get; set; } = new List<Job>();
}

/// <summary>A dispatcher's text to a driver; read once the driver opens it.</summary>
public class Message
{
    public string driverID { get; set; }
    public string messageID { get; set; }
    public string timestamp { get; set; }
    public string text { get; set; }
    public bool allowReply { get; set; }
    public bool read { get; set; }
    public bool polled;
}

/// <summary>A customer a driver may add a stop for by its ship-to code; its stop is the place.</summary>
public class Customer
{
    public string shipToCode { get; set; }
    public string stopID { get; set; }
    public string name { get; set; } = "";
}

/// <summary>An event the driver may record or give as a late reason ("1"), with its reasons.</summary>
public class EventType
{
    public string eventTypeID { get; set; }
    public string eventType { get; set; }
    public string driverCreateable { get; set; } = "1";
    public string lateReason { get; set; } = "0";
    public int sendMessage { get; set; }
    public List<string> reasonIDs { get; set; } = new List<string>();
    public List<string> supFormIDs { get; set; } = new List<string>();
}

public class EventReason
{
    public string reasonID { get; set; }
    public string reasonCode { get; set; }
    public string description { get; set; }
}

/// <summary>A form the driver fills in; its elements are named by ID.</summary>
public class SupplementalForm
{
    public string formID { get; set; }
    public int status { get; set; }
    public string formName { get; set; }
    public List<string> elementIDs { get; set; } = new List<string>();
}

/// <summary>An input of a form: editType -1 text, -2 date, -3 photo, -4 signature, 0 and up a
/// choice of values; checkUnit and checkValue say what an answer must be, message why.</summary>
public class SupplementalFormElement
{
    public string elementID { get; set; }
    public string name { get; set; }
    public string label { get; set; }
    public int editType { get; set; } = -1;
    public List<string> values { get; set; } = new List<string>();
    public string checkUnit { get; set; } = "";
    public string checkValue { get; set; } = "";
    public string message { get; set; } = "";
}

/// <summary>A reference events may be recorded against: 1 a piece, 2 a container.</summary>
public class ValidEventRef
{
    public string reference { get; set; }
    public int refType { get; set; }
    public string routes { get; set; } = "";
    public string manifests { get; set; } = "";
    public string drivers { get; set; } = "";
}

public class Seed
{
    public List<Driver> drivers { get; set; } = new List<Driver>();
    public List<Stop> stops { get; set; } = new List<Stop>();
    public List<Manifest> manifests { get; set; } = new List<Manifest>();
    public List<Message> messages { get; set; } = new List<Message>();
    public List<Customer> customers { get; set; } = new List<Customer>();
    /// <summary>The work order board: jobs no driver has yet, which a driver may self-assign.</summary>
    public List<Job> board { get; set; } = new List<Job>();
    public Dictionary<string, string> config { get; set; } = new Dictionary<string, string>();
    public List<EventType> eventTypes { get; set; } = new List<EventType>();
    public List<EventReason> eventReasons { get; set; } = new List<EventReason>();
    public List<SupplementalForm> supplementalForms { get; set; } = new List<SupplementalForm>();
    public List<SupplementalFormElement> supplementalFormElements { get; set; } = new List<SupplementalFormElement>();
    public Dictionary<string, string> documentTypes { get; set; } = new Dictionary<string, string>();
    public List<ValidEventRef> validEventRefs { get; set; } = new List<ValidEventRef>();
    /// <summary>The package types (ID to description) and billing types a piece may be given.</summary>
    public Dictionary<string, string> packageTypes { get; set; } = new Dictionary<string, string>();
    public List<string> billingTypes { get; set; } = new List<string>();
    /// <summary>The BEEP of the answer to a stop commit: 1 asks the app to beep.</summary>
    public int commitBeep { get; set; }
}

public class CourierServer
{
    private readonly Seed seed;
    /// <summary>Session GUID to driver, made at each login.</summary>
    private readonly Dictionary<string, Driver> sessions = new Dictionary<string, Driver>();

    /// <summary>What the drivers sent: texts, map points; the push tokens by device.</summary>
    private readonly List<string> sentTexts = new List<string>();
    private readonly List<string> mapPoints = new List<string>();
    private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    /// <summary>What was recorded on the devices and sent: events, supplemental forms and their
    /// answers, photos and documents, each as the app's record.</summary>
    private readonly List<string> recorded = new List<string>();

    public CourierServer(Seed seed)
    {
        this.seed = seed;
    }

    public static void Main(string[] args)
    {
        Seed seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(args[1]));
        CourierServer server = new CourierServer(seed);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("courier server on http://127.0.0.1:" + args[0] + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Console.WriteLine("received: " + body);
            int status;
            string answer;
            lock (server)
                answer = server.answer(body, out status);
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    public string answer(string request, out int status)
    {
        string[] fields = request.Split('|');
        status = 200;
        if (fields[0] != "login" && fields[0] != "token" && (fields.Length < 2 || !sessions.ContainsKey(fields[1])))
        {
            status = 401;
            return "Not logged in";
        }
        Manifest manifest = fields.Length > 2 ? seed.manifests.FirstOrDefault(m => m.manifestID == fields[2]) : null;
        if (manifest == null && (fields[0] == "jobStops" || fields[0] == "closeManifest" || fields[0] == "optimizeManifest" || fields[0] == "resequenceStops"))
        {
            status = 404;
            return "Unknown manifest " + (fields.Length > 2 ? fields[2] : "");
        }
        switch (fields[0])
        {
            case "login":
                return login(fields, out status);
            case "manifests":
                return manifests(int.Parse(fields[2]), fields[3]);
            case "jobStops":
                return jobStops(manifest);
            case "createManifest":
                return createManifest(fields);
            case "closeManifest":
                manifest.closed = true;
                manifest.outDateTime = fields[3];
                manifest.endMileage = fields[4];
                return "Manifest " + manifest.manifestID + " closed";
            case "optimizeManifest":
                return optimize(manifest);
            case "readyToLeave":
                return readyToLeave(fields.Skip(2).ToList());
            case "resequenceStops":
                return resequence(manifest, fields[3].Split('!'));
            case "getOrderDoc":
                // getOrderDoc|SESSION|ORDERFILEID: the document's content
                Document doc = seed.manifests.SelectMany(m => m.jobs).SelectMany(j => j.documents).FirstOrDefault(d => d.orderFileID == fields[2]);
                if (doc == null)
                    status = 404;
                return doc == null ? "Unknown document " + fields[2] : doc.content;
            case "token":
                // token|DEVICE|TOKEN: the device's push token
                tokens[fields[1]] = fields[2];
                return "OK";
            case "getMessages":
                return getMessages(sessions[fields[1]]);
            case "writeMessages":
                return writeMessages(sessions[fields[1]], fields, out status);
            case "sendMessage":
                // sendMessage|SESSION|TEXT: a new text to dispatch
                sentTexts.Add(sessions[fields[1]].driverID + ": " + fields[2]);
                return "OK";
            case "mapData":
                // mapData|SESSION|LAT,LON,TIME...: the driver's GPS points
                mapPoints.AddRange(fields.Skip(2).Select(f => sessions[fields[1]].driverID + " " + f));
                return (fields.Length - 2).ToString();
            case "ACCEPT_JOBS":
            case "REJECT_JOBS":
                return acceptRejectJobs(manifest, fields[0] == "ACCEPT_JOBS", param(fields, "jobStopIDs"), out status);
            case "rejectJob":
                return rejectJob(sessions[fields[1]], fields[2].Split(','));
            case "ADD_STOPS":
                return addStop(manifest, param(fields, "shipToCode"), out status);
            case "selfAssign":
                return selfAssign(manifest, fields[6]);
            case "carrierData":
                // carrierData|SESSION -> SIGNATUREREQUIRED|ANNOTATION of the driver's company
                return sessions[fields[1]].mobileSignatureRequired + "|" + sessions[fields[1]].mobileSignatureAnnotation;
            case "adHoc":
                // adHoc|SESSION|ACTION|TIME|REFERENCE|MANIFEST|PODNAME|PODTIME|SIGNATURE|PHOTO: a pickup (P) or delivery (D) made off the manifest's jobs
                adHocItems.Add(string.Join("|", fields.Skip(2)));
                return "OK";
            case "miscData":
                return miscData();
            case "validEventRefs":
                // validEventRefs|SESSION|FILTER: the references that start with the filter
                return string.Concat(seed.validEventRefs.Where(r => r.reference.StartsWith(fields[2]))
                    .Select(r => string.Join("\t", r.reference, r.refType, r.routes, r.manifests, r.drivers) + "\n"));
            case "stopCommit":
                // stopCommit|SESSION|JOBID|LOCATION|TYPE|STATE|DRIVERID|ROUTE|NOTE|COLLECTED -> an
                // information message about the job named: CONTINUABLE|BEEP|PROMPT
                Job committed = seed.manifests.SelectMany(m => m.jobs).FirstOrDefault(j => j.jobID == fields[2]);
                if (committed == null)
                {
                    status = 404;
                    return "Unknown job " + fields[2];
                }
                record(sessions[fields[1]], fields);
                return "0|" + seed.commitBeep + "|COD " + fields[9] + " recorded for job " + committed.jobNumber;
            case "event":
            case "supFormEvent":
            case "supFormAnswers":
            case "photo":
            case "orderDoc":
                return record(sessions[fields[1]], fields);
            case "me":
                // me|SESSION -> DRIVERID|DRIVERCODE|SITENAME of the session's driver
                return sessions[fields[1]].driverID + "|" + sessions[fields[1]].driverCode + "|" + sessions[fields[1]].siteName;
            case "GET_PACKAGE_TYPES":
                // GET_PACKAGE_TYPES|SESSION|MANIFEST -> ID DESCRIPTION a line
                return string.Concat(seed.packageTypes.Select(t => t.Key + "\t" + t.Value + "\n"));
            case "GET_BILLING_TYPES":
                return string.Concat(seed.billingTypes.Select(t => t + "\n"));
            case "GET_PIECE_REFERENCE_JOB_STOPS":
                // GET_PIECE_REFERENCE_JOB_STOPS|SESSION|MANIFEST|pieceReference=REF -> the manifest's
                // job stops with a piece or container of that reference, an ID a line
                return manifest == null ? "" : string.Concat(manifest.jobs.SelectMany(j => j.jobStops)
                    .Where(js => js.pieces.Any(p => p.pieceRef == param(fields, "pieceReference") || p.containerRef == param(fields, "pieceReference")))
                    .Select(js => js.jobStopID + "\n"));
            case "license":
                // license|SESSION|TYPE|DEVICE: no licence is ever granted
                status = 403;
                return "No licence is available for this device";
            default:
                status = 400;
                return "Unknown request " + fields[0];
        }
    }

    /// <summary>login|USER|PASSWORD|DEVICE -> DRIVERID|DRIVERCODE|SITENAME|SESSION</summary>
    private string login(string[] fields, out int status)
    {
        Driver driver = seed.drivers.FirstOrDefault(d => fields.Length > 2 && d.userName == fields[1] && d.password == fields[2]);
        if (driver == null)
        {
            status = 401;
            return "Invalid user name or password";
        }
        status = 200;
        string session = Guid.NewGuid().ToString();
        sessions[session] = driver;
        return string.Join("|", driver.driverID, driver.driverCode, driver.siteName, session);
    }

    /// <summary>manifests|SESSION|FOR|VALUE, FOR 0 a driver ID, 1 a driver code, 2 a route -> the open
    /// manifests, a record a line: ID, date, type, route, first stop ID, tab-separated</summary>
    private string manifests(int manifestsFor, string value)
    {
        string driverID = manifestsFor == 1 ? seed.drivers.FirstOrDefault(d => d.driverCode == value)?.driverID : value;
        return string.Concat(seed.manifests
            .Where(m => !m.closed && (manifestsFor == 2 ? m.route == value : m.driverID == driverID))
            .Select(m => string.Join("\t", m.manifestID, m.date, m.type, m.route,
                                     sequenced(m).Select(js => js.jobStop.stopID).FirstOrDefault() ?? "") + "\n"));
    }

    /// <summary>The manifest's job stops, each with its job, in the manifest's order.</summary>
    private static IEnumerable<(Job job, JobStop jobStop)> sequenced(Manifest m)
    {
        return m.jobs.SelectMany(j => j.jobStops.Select(js => (j, js))).OrderBy(x => x.js.sequence);
    }

    /// <summary>jobStops|SESSION|MANIFEST -> "J" and a job record a line, then "S" and a job stop
    /// record, each followed by "P" and its pieces' records (see README)</summary>
    private string jobStops(Manifest m)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < m.jobs.Count; i++)
        {
            Job j = m.jobs[i];
            sb.Append(string.Join("\t", "J", j.jobID, j.jobNumber, i + 1, j.status, j.orderID, j.orderNumber, m.route)).Append('\n');
        }
        foreach ((Job j, JobStop js) in sequenced(m))
        {
            Stop s = seed.stops.First(st => st.stopID == js.stopID);
            sb.Append(string.Join("\t", "S", js.jobStopID, j.jobID, js.stopType, js.scheduledDate, js.scheduledTime, js.status,
                js.sequence, j.jobStops.IndexOf(js) + 1, s.name, s.streetNumber, s.streetName, s.city, s.state, s.postalCode, s.country,
                j.jobNumber, j.orderNumber, js.customerName, js.pieces.Count, js.weight, js.note, js.arriveDateTime, js.departDateTime, s.locationCode,
                js.codAmount, js.earlyTime, js.lateTime, js.podRequired, string.Join(",", js.supplementalForms),
                s.latitude.ToString(System.Globalization.CultureInfo.InvariantCulture), s.longitude.ToString(System.Globalization.CultureInfo.InvariantCulture))).Append('\n');
            foreach (Piece p in js.pieces)
                sb.Append(string.Join("\t", "P", p.pieceRef, p.containerRef)).Append('\n');
        }
        foreach (Job j in m.jobs)
            foreach (Document d in j.documents)
                sb.Append(string.Join("\t", "D", d.orderFileID, d.filename, "", d.description, j.orderNumber, j.orderID)).Append('\n');
        return sb.ToString();
    }

    /// <summary>createManifest|SESSION|DRIVERID|ZONE|ZIP|MILEAGE|DRIVERCODE -> the new manifest's record;
    /// its route is the start zone</summary>
    private string createManifest(string[] fields)
    {
        int n = seed.manifests.Count + 1;
        while (seed.manifests.Any(m => m.manifestID == "M" + n)) n++;
        Manifest created = new Manifest { manifestID = "M" + n, date = DateTime.Now.ToString("yyyy-MM-dd"), type = "Created",
                                          route = fields[3], driverID = fields[2], startZip = fields[4], startMileage = fields[5] };
        seed.manifests.Add(created);
        return string.Join("\t", created.manifestID, created.date, created.type, created.route, "");
    }

    /// <summary>optimizeManifest|SESSION|MANIFEST: the job stops are sequenced anew, all pickups
    /// before all deliveries, each by postal code and stop name</summary>
    private string optimize(Manifest m)
    {
        int sequence = 1;
        foreach ((Job j, JobStop js) in sequenced(m).OrderBy(x => x.jobStop.stopType == "P" ? 0 : 1)
                     .ThenBy(x => seed.stops.First(s => s.stopID == x.jobStop.stopID).postalCode, StringComparer.Ordinal)
                     .ThenBy(x => seed.stops.First(s => s.stopID == x.jobStop.stopID).name, StringComparer.Ordinal).ToList())
            js.sequence = sequence++;
        return "Manifest " + m.manifestID + " optimized";
    }

    /// <summary>resequenceStops|SESSION|MANIFEST|JOBSTOPID!JOBSTOPID...: the job stops named take
    /// the manifest's first places, in that order; the others follow in their order</summary>
    private string resequence(Manifest m, string[] jobStopIDs)
    {
        int sequence = 1;
        foreach ((Job j, JobStop js) in sequenced(m).OrderBy(x => Array.IndexOf(jobStopIDs, x.jobStop.jobStopID) is int i && i >= 0 ? i : jobStopIDs.Length).ToList())
            js.sequence = sequence++;
        return "Manifest " + m.manifestID + " resequenced";
    }

    /// <summary>readyToLeave|SESSION|JOBID|JOBID...: those jobs' status becomes "Ready"</summary>
    private string readyToLeave(List<string> jobIDs)
    {
        List<Job> jobs = seed.manifests.SelectMany(m => m.jobs).Where(j => jobIDs.Contains(j.jobID)).ToList();
        foreach (Job j in jobs)
            j.status = "Ready";
        return "Dispatch alerted: " + jobs.Count + " jobs ready to leave";
    }

    private List<Message> messagesOf(Driver driver)
    {
        return seed.messages.Where(m => m.driverID == driver.driverID).ToList();
    }

    /// <summary>
    /// getMessages|SESSION|query -> NEWJOBS|NEWTEXTS|UNREADTEXTS|OPTIMIZEMESSAGE, then a line
    /// ID|TIMESTAMP|TEXT|UNREAD|ALLOWREPLY per text (1 or 0); a text is new until one poll has
    /// answered it.
    /// </summary>
    private string getMessages(Driver driver)
    {
        List<Message> list = messagesOf(driver);
        StringBuilder sb = new StringBuilder(offeredJobs(driver).Count() + "|" + list.Count(m => !m.polled) + "|" + list.Count(m => !m.read) + "|");
        foreach (Message m in list)
        {
            sb.Append('\n').Append(string.Join("|", m.messageID, m.timestamp, m.text, m.read ? "0" : "1", m.allowReply ? "1" : "0"));
            m.polled = true;
        }
        return sb.ToString();
    }

    /// <summary>
    /// writeMessages|SESSION|ACTION|DRIVERCODE|...: write|TEXT|REPLYINDEX (a text, a reply to the
    /// text at that index or -1), read|INDEX, delete|INDEX, zap|... (delete all); an index counts
    /// the driver's texts as the last poll listed them.
    /// </summary>
    private string writeMessages(Driver driver, string[] fields, out int status)
    {
        status = 200;
        List<Message> list = messagesOf(driver);
        int index;
        switch (fields[2])
        {
            case "write":
                // the flag is the last field; a text may hold the delimiter itself
                index = int.Parse(fields[fields.Length - 1]);
                sentTexts.Add(driver.driverID + ": " + string.Join("|", fields, 4, fields.Length - 5) + (index >= 0 && index < list.Count ? " (reply to " + list[index].messageID + ")" : ""));
                return "OK";
            case "read":
            case "delete":
                index = int.Parse(fields[4]);
                if (index < 0 || index >= list.Count)
                {
                    status = 404;
                    return "No message " + index;
                }
                if (fields[2] == "read")
                    list[index].read = true;
                else
                    seed.messages.Remove(list[index]);
                return "OK";
            case "zap":
                seed.messages.RemoveAll(m => m.driverID == driver.driverID);
                return "OK";
        }
        status = 400;
        return "Unknown action " + fields[2];
    }

    /// <summary>The value of a NAME=VALUE field of a request by process code, or "".</summary>
    private static string param(string[] fields, string name)
    {
        return fields.Where(f => f.StartsWith(name + "=")).Select(f => f.Substring(name.Length + 1)).FirstOrDefault() ?? "";
    }

    /// <summary>The jobs offered to the driver on the open manifests: a job stop of theirs is "Offered".</summary>
    private IEnumerable<Job> offeredJobs(Driver driver)
    {
        return seed.manifests.Where(m => m.driverID == driver.driverID && !m.closed).SelectMany(m => m.jobs)
            .Where(j => j.jobStops.Any(js => js.status == "Offered"));
    }

    private static void removeJobStops(Manifest m, Func<JobStop, bool> which)
    {
        foreach (Job j in m.jobs)
            j.jobStops.RemoveAll(js => which(js));
        m.jobs.RemoveAll(j => j.jobStops.Count == 0);
    }

    /// <summary>ACCEPT_JOBS or REJECT_JOBS|SESSION|MANIFEST|jobStopIDs=ID,ID...: the offered job
    /// stops named become "Open", or leave the manifest</summary>
    private string acceptRejectJobs(Manifest m, bool accept, string ids, out int status)
    {
        status = m == null ? 404 : 200;
        if (m == null)
            return "Unknown manifest";
        List<JobStop> offered = m.jobs.SelectMany(j => j.jobStops).Where(js => js.status == "Offered" && ids.Split(',').Contains(js.jobStopID)).ToList();
        if (accept)
            offered.ForEach(js => js.status = "Open");
        else
            removeJobStops(m, js => offered.Contains(js));
        return offered.Count + " job stops " + (accept ? "accepted" : "rejected");
    }

    /// <summary>rejectJob|SESSION|ID,ID...: the driver's job stops named leave their manifests</summary>
    private string rejectJob(Driver driver, string[] ids)
    {
        foreach (Manifest m in seed.manifests.Where(m => m.driverID == driver.driverID))
            removeJobStops(m, js => ids.Contains(js.jobStopID));
        return "Job stops rejected: " + string.Join(",", ids);
    }

    /// <summary>The stops added to each manifest by ship-to code: job stop ID and code.</summary>
    private readonly Dictionary<string, List<string>> addedStops = new Dictionary<string, List<string>>();
    private int addedCount;

    /// <summary>selfAssign|SESSION|MANIFEST|TYPE|LOCATION|NOTE|REFERENCE|SOURCE|TIME|CONTAINER: the
    /// board's job of that number joins the manifest -> a text that tells whether it did</summary>
    private string selfAssign(Manifest m, string reference)
    {
        Job job = seed.board.FirstOrDefault(j => j.jobNumber == reference);
        if (m == null || job == null)
            return "No work order " + reference + " on the board";
        seed.board.Remove(job);
        m.jobs.Add(job);
        return "Job " + reference + " assigned";
    }

    /// <summary>The ad hoc pickups and deliveries the drivers sent.</summary>
    private readonly List<string> adHocItems = new List<string>();

    /// <summary>ADD_STOPS|SESSION|MANIFEST|shipToCode=CODE: a new job with a pickup at the
    /// customer's stop joins the manifest -> the stops added to it so far, "JOBSTOPID - CODE" a line</summary>
    private string addStop(Manifest m, string code, out int status)
    {
        Customer c = seed.customers.FirstOrDefault(cu => cu.shipToCode == code);
        status = m == null || c == null ? 404 : 200;
        if (m == null)
            return "Unknown manifest";
        if (c == null)
            return "No customer has the ship-to code " + code;
        int n = ++addedCount;
        Job job = new Job { jobID = "A" + n, jobNumber = "A" + n };
        job.jobStops.Add(new JobStop { jobStopID = "AS" + n, stopID = c.stopID, stopType = "P", customerName = c.name,
                                       sequence = m.jobs.SelectMany(j => j.jobStops).Select(js => js.sequence).DefaultIfEmpty(0).Max() + 1 });
        m.jobs.Add(job);
        if (!addedStops.ContainsKey(m.manifestID))
            addedStops[m.manifestID] = new List<string>();
        addedStops[m.manifestID].Add("AS" + n + " - " + code);
        return string.Join("\n", addedStops[m.manifestID]);
    }

    /// <summary>
    /// miscData|SESSION -> the company's settings and lists, a record a line: "C" NAME VALUE, "E"
    /// an event type, "R" an event reason, "F" a supplemental form, "L" a form element, "D" a
    /// document type and its file name format; a record's own line breaks are written "\n".
    /// </summary>
    private string miscData()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> c in seed.config)
            sb.Append("C\t").Append(c.Key).Append('\t').Append(c.Value).Append('\n');
        foreach (EventType e in seed.eventTypes)
            sb.Append("E\t").Append(string.Join("\t", e.eventTypeID, e.eventType, "\\n" + e.driverCreateable + "\\n\\n\\n" + e.lateReason + "\\n" + e.sendMessage,
                string.Join("\\n", e.reasonIDs), string.Join("\\n", e.supFormIDs))).Append('\n');
        foreach (EventReason r in seed.eventReasons)
            sb.Append("R\t").Append(string.Join("+", r.reasonID, r.reasonCode, r.description)).Append('\n');
        foreach (SupplementalForm f in seed.supplementalForms)
            sb.Append("F\t").Append(string.Join("|", new[] { f.formID, f.status.ToString(), f.formName }.Concat(f.elementIDs))).Append('\n');
        foreach (SupplementalFormElement l in seed.supplementalFormElements)
            sb.Append("L\t").Append(string.Join("|", new[] { l.elementID, l.name, l.label, l.editType.ToString() }
                .Concat(l.values.Concat(Enumerable.Repeat("", 15)).Take(15)).Concat(new[] { l.checkUnit, l.checkValue, l.message }))).Append('\n');
        foreach (KeyValuePair<string, string> d in seed.documentTypes)
            sb.Append("D\t").Append(d.Key).Append('\t').Append(d.Value).Append('\n');
        return sb.ToString();
    }

    /// <summary>
    /// event|SESSION|RECORD (a recorded event), supFormEvent, supFormAnswers, photo and orderDoc
    /// likewise: kept with the driver's ID. A "Completed" event completes its job stop; a "Piece
    /// Added" event (RECORD MANIFEST|JOBSTOPID|TYPE|LOCATION|NOTE|REF|CONTAINERREF|PIECEREF...) adds
    /// the piece to its job stop.
    /// </summary>
    private string record(Driver driver, string[] fields)
    {
        recorded.Add(driver.driverID + " " + string.Join("|", fields.Skip(2)));
        if (fields[0] == "event" && fields[4] == "Completed")
            foreach (JobStop js in seed.manifests.SelectMany(m => m.jobs).SelectMany(j => j.jobStops).Where(js => js.jobStopID == fields[3]))
                js.status = "Completed";
        // an acknowledgement marks the job stop acknowledged
        if (fields[0] == "event" && fields[4] == "ACKNOWLEDGE_JOB")
            foreach (JobStop js in seed.manifests.SelectMany(m => m.jobs).SelectMany(j => j.jobStops).Where(js => js.jobStopID == fields[3]))
                js.status = "Acknowledged";
        // a piece added at a pickup also goes to its job's delivery, as the app keeps it
        if (fields[0] == "event" && fields[4] == "Piece Added")
            foreach (Job j in seed.manifests.SelectMany(m => m.jobs).Where(j => j.jobStops.Any(js => js.jobStopID == fields[3])))
            {
                bool pickup = j.jobStops.First(js => js.jobStopID == fields[3]).stopType == "P";
                foreach (JobStop js in j.jobStops.Where(js => js.jobStopID == fields[3] || pickup && js.stopType == "D"))
                    js.pieces.Add(new Piece { pieceRef = fields[9], containerRef = fields[8] });
            }
        return "OK";
    }
}
