// Stand-in for the game's web server, its time server and the connectivity check. It listens on
// this machine and is reached as the HTTP proxy, so every host the game names arrives here; it
// routes by the last segment of the path, never by host. Scores come from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class ScoreEntry
{
    public string date { get; set; }
    public string id { get; set; }
    public string playername { get; set; }
    public int score { get; set; }
    public int potionScore { get; set; }
    public int combinedScore { get; set; }
    public string potionIconData { get; set; }
}

public class ScoreServer
{
    readonly string scoresPath;
    readonly TcpListener listener;

    public ScoreServer(string scoresPath, int port = 0)
    {
        this.scoresPath = scoresPath;
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Handle(client));
            }
        });
    }

    void Handle(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            if (requestLine.Length < 2) return;
            // A proxy gets the whole URL, a server only the path.
            var answer = Answer(new Uri(new Uri("http://localhost"), requestLine[1]));
            byte[] body = Encoding.UTF8.GetBytes(answer.Value);
            string head = "HTTP/1.1 " + answer.Key + (answer.Key == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }

    /// <summary>The status and body for a request, by the last segment of its path.</summary>
    public virtual KeyValuePair<int, string> Answer(Uri uri)
    {
        string page = uri.Segments.Last();
        var query = HttpUtility.ParseQueryString(uri.Query);
        if (!page.EndsWith(".php")) return Ok("ok");
        switch (page)
        {
            case "time.php":
                return Ok(DateTime.UtcNow.ToString("ddMMyyyyHHmmss"));
            case "getID.php":
                return Ok(Guid.NewGuid().ToString("N"));
            case "displayDailyScores.php":
                return Ok(JsonSerializer.Serialize(new { scores = Day(query).Select((e, i) => Row(e, i + 1)) }));
            case "getUserScore.php":
                List<ScoreEntry> day = Day(query);
                int index = day.FindIndex(e => e.id == query["id"]);
                return Ok(index < 0 ? "empty" : JsonSerializer.Serialize(new { DailyUserHighscores = Row(day[index], index + 1) }));
            default:
                return new KeyValuePair<int, string>(404, "not found");
        }
    }

    static KeyValuePair<int, string> Ok(string body) { return new KeyValuePair<int, string>(200, body); }

    static object Row(ScoreEntry e, int rank)
    {
        return new { e.score, e.potionScore, e.combinedScore, e.playername, e.potionIconData, rank };
    }

    /// <summary>The entries of the day the query names, highest combinedScore first.</summary>
    List<ScoreEntry> Day(System.Collections.Specialized.NameValueCollection query)
    {
        string date = new DateTime(int.Parse(query["year"]), int.Parse(query["month"]), int.Parse(query["day"])).ToString("yyyy-MM-dd");
        var entries = JsonSerializer.Deserialize<List<ScoreEntry>>(File.ReadAllText(scoresPath));
        return entries.Where(e => e.date == date).OrderByDescending(e => e.combinedScore).ToList();
    }

    public static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Server SCORES.json [PORT]");
            Environment.Exit(2);
        }
        var server = new ScoreServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8765);
        server.Start();
        Console.WriteLine("server stand-in listening on http://127.0.0.1:" + server.Port + "/ (use it as http_proxy)");
        Thread.Sleep(Timeout.Infinite);
    }
}
