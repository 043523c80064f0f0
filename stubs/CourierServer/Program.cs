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

public class Seed
{
    public List<Driver> drivers { get; set; } = new List<Driver>();
    public List<Message> messages { get; set; } = new List<Message>();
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
        switch (fields[0])
        {
            case "login":
                return login(fields, out status);
            case "token":
                // token|DEVICE|TOKEN: the device's push token
                tokens[fields[1]] = fields[2];
                return "OK";
        }
        Driver driver;
        if (fields.Length < 2 || !sessions.TryGetValue(fields[1], out driver))
        {
            status = 401;
            return "Not logged in";
        }
        switch (fields[0])
        {
            case "getMessages":
                return getMessages(driver);
            case "writeMessages":
                return writeMessages(driver, fields, out status);
            case "sendMessage":
                // sendMessage|SESSION|TEXT: a new text to dispatch
                sentTexts.Add(driver.driverID + ": " + fields[2]);
                return "OK";
            case "mapData":
                // mapData|SESSION|LAT,LON,TIME...: the driver's GPS points
                mapPoints.AddRange(fields.Skip(2).Select(f => driver.driverID + " " + f));
                return (fields.Length - 2).ToString();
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
        StringBuilder sb = new StringBuilder("0|" + list.Count(m => !m.polled) + "|" + list.Count(m => !m.read) + "|");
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
                index = int.Parse(fields[5]);
                sentTexts.Add(driver.driverID + ": " + fields[4] + (index >= 0 && index < list.Count ? " (reply to " + list[index].messageID + ")" : ""));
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
}
