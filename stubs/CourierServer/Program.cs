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

public class Seed
{
    public List<Driver> drivers { get; set; } = new List<Driver>();
}

public class CourierServer
{
    private readonly Seed seed;
    /// <summary>Session GUID to driver, made at each login.</summary>
    private readonly Dictionary<string, Driver> sessions = new Dictionary<string, Driver>();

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
}
