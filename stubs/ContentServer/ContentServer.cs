// Stands in for the game's web servers (the content API api.php, the custom question sets
// customquest.php, the marketing banner and screen): an HttpListener on this machine that answers
// every host alike, computing each answer from the files in its data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public class ContentServer
{
    readonly HttpListener listener = new HttpListener();
    readonly string data;
    public int Port { get; }

    ContentServer(int port, string dataDir)
    {
        Port = port;
        data = dataDir;
    }

    /// <summary>Serves dataDir (default: data/ beside the program) on port; 0 picks a free port.</summary>
    public static ContentServer Start(int port, string dataDir = null)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        var server = new ContentServer(port, dataDir ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
        // Mono's HttpListener refuses an absolute (proxy-style) URL whose host is not the prefix's
        // host, so the prefix takes any host; Answer serves loopback clients only.
        server.listener.Prefixes.Add("http://*:" + port + "/");
        server.listener.Start();
        new Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    public void Stop() => listener.Close();

    static void Main(string[] args)
    {
        var server = Start(args.Length > 0 ? int.Parse(args[0]) : 8085, args.Length > 1 ? args[1] : null);
        Console.WriteLine("Content server on http://127.0.0.1:" + server.Port + "/ from " + server.data);
        Thread.Sleep(Timeout.Infinite);
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; } // stopped
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        var response = context.Response;
        byte[] body = null;
        try
        {
            if (IPAddress.IsLoopback(context.Request.RemoteEndPoint.Address))
                body = Route(context.Request);
            if (body == null) response.StatusCode = 404;
        }
        catch (Exception e)
        {
            response.StatusCode = 500;
            Console.Error.WriteLine(e);
        }
        body = body ?? new byte[0];
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    /// <summary>
    /// https://HOST/PATH?Q comes as /HOST/PATH?Q (UNITY_WEB_ROOT) or, through http_proxy, as the
    /// absolute http://HOST/PATH?Q. The host selects nothing.
    /// </summary>
    byte[] Route(HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath;
        string host = request.Url.Host;
        if (request.RawUrl.StartsWith("/"))
        {
            host = path.Split('/')[1];
            path = path.Substring(host.Length + 1);
        }
        var query = new Dictionary<string, string>();
        foreach (string pair in request.Url.Query.TrimStart('?').Split('&'))
        {
            string[] p = pair.Split(new[] { '=' }, 2);
            query[Uri.UnescapeDataString(p[0])] = p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "";
        }
        Console.Error.WriteLine(host + path + request.Url.Query);

        string answer = path == "/api.php" ? Api(query, host) : path == "/customquest.php" ? Custom(query) : null;
        if (answer != null) return Encoding.UTF8.GetBytes(answer);
        string file = Path.Combine(data, Uri.UnescapeDataString(path).TrimStart('/'));
        return File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    string Api(Dictionary<string, string> q, string host)
    {
        if (q.ContainsKey("checkfile"))
        {
            string file = ContentFiles(Path.Combine(data, "files", q["lang"])).FirstOrDefault(f => Part(f, 0) == q["code_type"]);
            return file == null ? "" : JsonConvert.SerializeObject(new { file_hash = Md5(file), version = Part(file, 1) });
        }
        if (q.ContainsKey("getfile"))
        {
            string file = ContentFiles(Path.Combine(data, "files")).FirstOrDefault(f => Md5(f) == q["hash_file"]);
            return file == null ? "" : File.ReadAllText(file);
        }
        if (q.ContainsKey("getQuestionAndSets"))
            return JsonConvert.SerializeObject(new
            {
                COUNT_QUESTION = Csv("custom/question.csv").Count.ToString(),
                COUNT_SETS = Csv("custom/sets.csv").Count.ToString()
            });
        if (q.ContainsKey("mini_banner"))
            return JsonConvert.SerializeObject(new
            {
                items = Csv("banner/items.csv").Select(b => new { mini_text = b["mini_text"], mini_img = "https://" + host + "/banner/" + b["mini_img"] })
            });
        if (q.ContainsKey("marketingscreen"))
            return File.ReadAllText(Path.Combine(data, "marketing.html"));
        return null;
    }

    string Custom(Dictionary<string, string> q)
    {
        var sets = Csv("custom/sets.csv");
        var questions = Csv("custom/question.csv");
        string id;
        if (q.TryGetValue("get_question_app", out id))
            return JsonConvert.SerializeObject(new { items = questions.Where(r => r["idSets"] == id) });
        if (q.TryGetValue("get_sets_app", out id))
            return SetAnswer(sets.FirstOrDefault(s => s["idSets"] == id));
        // ServerApi.CheckQuestion and FileQuestion: the newest set's version, and its questions.
        if (q.ContainsKey("get_sets_version_2"))
            return SetAnswer(sets.Last());
        if (q.ContainsKey("get_sets_2"))
            return JsonConvert.SerializeObject(new { items = questions.Where(r => r["idSets"] == sets.Last()["idSets"]) });
        if (q.ContainsKey("sets_page"))
            return SetsPage(sets, questions, q.TryGetValue("setup_ids", out id) ? id : "");
        return null;
    }

    /// <summary>A set as CheckQuestionVersion; empty when there is no such set.</summary>
    static string SetAnswer(Dictionary<string, string> set) => set == null ? "" : JsonConvert.SerializeObject(new
    {
        title_sets = set["titleSets"],
        id_sets = set["idSets"],
        version = set["version"],
        lang = set["idLang"],
        active = set["setActive"]
    });

    /// <summary>
    /// WebCustomUser.linkPage: each set with a uniwebview://getSets link, unless setup_ids
    /// ("id_version;…", SqliteManager.GetAllIdSets) already holds that version or a newer one.
    /// </summary>
    static string SetsPage(List<Dictionary<string, string>> sets, List<Dictionary<string, string>> questions, string setupIds)
    {
        var stored = setupIds.Split(';').Select(s => s.Split('_')).Where(s => s.Length == 2).ToDictionary(s => s[0], s => int.Parse(s[1]));
        var page = new StringBuilder("<html><body><h1>Question sets</h1><ul>\n");
        foreach (var set in sets)
        {
            int have;
            bool installed = stored.TryGetValue(set["idSets"], out have) && have >= int.Parse(set["version"]);
            page.Append("<li>" + WebUtility.HtmlEncode(set["titleSets"]) + " (" + questions.Count(r => r["idSets"] == set["idSets"]) + " questions) ");
            page.Append(installed ? "installed" : "<a href=\"uniwebview://getSets?idSets=" + set["idSets"] + "\">get</a>");
            page.Append("</li>\n");
        }
        return page.Append("</ul><a href=\"uniwebview://close\">close</a></body></html>\n").ToString();
    }

    /// <summary>Content files are named NAME.VERSION.EXT; a folder per language.</summary>
    static IEnumerable<string> ContentFiles(string folder) =>
        Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];

    static string Part(string file, int index) => Path.GetFileName(file).Split('.')[index];

    static string Md5(string file)
    {
        using (var md5 = MD5.Create())
            return string.Concat(md5.ComputeHash(File.ReadAllBytes(file)).Select(b => b.ToString("x2")));
    }

    /// <summary>Rows of a CSV file by its header; the fields hold no commas or quotes.</summary>
    List<Dictionary<string, string>> Csv(string name)
    {
        var lines = File.ReadAllLines(Path.Combine(data, name)).Where(l => l.Length > 0).Select(l => l.Split(',')).ToList();
        return lines.Skip(1).Select(cells => lines[0].Select((key, i) => new { key, value = i < cells.Length ? cells[i] : "" })
            .ToDictionary(c => c.key, c => c.value)).ToList();
    }
}
