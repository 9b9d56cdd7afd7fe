/*
 * Stand-in for the game's web server, which is not rebuilt: a small HttpListener server on this
 * machine for what LeaderboardCom and PromoCom ask of it.
 *   POST leaderboard/leaderboard.php  action=check&score=N   -> "true" if N would enter the top 10
 *                                     action=submit&score&name&key -> "success" when key is the
 *                                     SHA-256 hex of salt+name+score (the entry is then stored)
 *   GET  leaderboard/leaderboard.xml  -> the stored entries, highest first
 *   GET  anything else                -> the file under data/ (promo/ld/promo.xml and its images)
 * Settings: GAME_SERVER_PORT (default 5080), LEADERBOARD_SALT (default the game's salt value).
 * Entries are kept in memory while it runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public static class GameServer
{
    public const int TopCount = 10;

    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080";
        string salt = Environment.GetEnvironmentVariable("LEADERBOARD_SALT") ?? "SALT_PLACEHOLDER";
        Start(int.Parse(port), Path.Combine(AppContext.BaseDirectory, "data"), salt);
        Console.WriteLine("Game server on http://localhost:" + port + "/ (set GAME_SERVER_URL to this for the game)");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string dataDir, string salt)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>>();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Handle(context, entries, Path.GetFullPath(dataDir), salt); }
                catch (Exception e) { Console.WriteLine(e); context.Response.StatusCode = 500; context.Response.Close(); }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Handle(HttpListenerContext context, List<KeyValuePair<string, int>> entries, string dataDir, string salt)
    {
        string path = context.Request.Url.AbsolutePath;
        HttpListenerResponse response = context.Response;
        byte[] body;
        if (context.Request.HttpMethod == "POST" && path == "/leaderboard/leaderboard.php")
        {
            string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            lock (entries) body = Encoding.UTF8.GetBytes(Leaderboard(HttpUtility.ParseQueryString(form), entries, salt));
        }
        else if (path == "/leaderboard/leaderboard.xml")
        {
            XElement xml = new XElement("leaderboard");
            lock (entries)
                foreach (KeyValuePair<string, int> e in Top(entries, int.MaxValue))
                    xml.Add(new XElement("entry", new XElement("name", e.Key), new XElement("score", e.Value)));
            body = Encoding.UTF8.GetBytes(xml.ToString());
            response.ContentType = "text/xml";
        }
        else
        {
            string file = Path.GetFullPath(Path.Combine(dataDir, path.TrimStart('/')));
            if (!file.StartsWith(dataDir + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            body = File.ReadAllBytes(file);
            response.ContentType = file.EndsWith(".xml") ? "text/xml" : file.EndsWith(".png") ? "image/png" : "application/octet-stream";
        }
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    static string Leaderboard(NameValueCollection form, List<KeyValuePair<string, int>> entries, string salt)
    {
        int score;
        if (!int.TryParse(form["score"], out score)) return "error: score";
        if (form["action"] == "check")
        {
            List<KeyValuePair<string, int>> top = Top(entries, TopCount);
            return top.Count < TopCount || score > top[top.Count - 1].Value ? "true" : "false";
        }
        if (form["action"] == "submit")
        {
            string name = form["name"] ?? string.Empty;
            string expected = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + name + form["score"]))).ToLowerInvariant();
            if (form["key"] != expected) return "error: key";
            entries.Add(new KeyValuePair<string, int>(name, score));
            return "success";
        }
        return "error: action";
    }

    static List<KeyValuePair<string, int>> Top(List<KeyValuePair<string, int>> entries, int count)
    {
        return entries.OrderByDescending(e => e.Value).Take(count).ToList();
    }
}
