// Stand-in for the game's online users server: answers GET /v1/facebookUsers/selectRandom?userCount=N
// on 127.0.0.1 with N users drawn at random from a users file (facebookId<TAB>username a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class UsersServer
{
    readonly string[][] users;
    readonly Random random = new Random();
    readonly TcpListener listener;

    /// <summary>Port 0 picks a free port; Port reports the real one after Start.</summary>
    public UsersServer(int port, string usersFile)
    {
        users = File.ReadAllLines(usersFile)
            .Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
            .Select(line => line.Split(new[] { '\t' }, 2))
            .Where(fields => fields.Length == 2)
            .ToArray();
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public void Start()
    {
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
    }

    // One request a connection: the request line and headers are read, any body is ignored.
    void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 5000;
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine()) { }
                string[] target = (request.Length > 1 ? request[1] : "").Split(new[] { '?' }, 2);
                string status = "200 OK", body;
                int count;
                if (target[0] != "/v1/facebookUsers/selectRandom")
                {
                    status = "404 Not Found";
                    body = "{\"error\":\"not found\"}";
                }
                else if (request[0] != "GET")
                {
                    status = "405 Method Not Allowed";
                    body = "{\"error\":\"method not allowed\"}";
                }
                else if (!int.TryParse(Query(target.Length > 1 ? target[1] : "", "userCount") ?? "1", out count) || count < 0)
                {
                    status = "400 Bad Request";
                    body = "{\"error\":\"userCount must be a whole number, 0 or more\"}";
                }
                else
                {
                    body = "{\"data\":{\"resultObject\":[" + string.Join(",", Draw(count).Select(u =>
                        "{\"facebookId\":" + Quote(u[0]) + ",\"username\":" + Quote(u[1]) + "}")) + "]}}";
                }
                byte[] content = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\n" +
                    "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
            }
            catch (IOException) { }
        }
    }

    static string Query(string query, string name)
    {
        foreach (string pair in query.Split('&'))
        {
            string[] kv = pair.Split(new[] { '=' }, 2);
            if (Uri.UnescapeDataString(kv[0]) == name) return kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
        }
        return null;
    }

    // Each round is a fresh shuffle of every user, so no one repeats until all have been drawn.
    List<string[]> Draw(int count)
    {
        List<string[]> drawn = new List<string[]>();
        lock (random)
            while (drawn.Count < count && users.Length > 0)
                drawn.AddRange(users.OrderBy(u => random.Next()).Take(count - drawn.Count));
        return drawn;
    }

    static string Quote(string text)
    {
        StringBuilder json = new StringBuilder("\"");
        foreach (char c in text)
        {
            if (c == '"' || c == '\\') json.Append('\\').Append(c);
            else if (c < ' ') json.AppendFormat("\\u{0:x4}", (int)c);
            else json.Append(c);
        }
        return json.Append('"').ToString();
    }

    static void Main(string[] args)
    {
        int port = 8080;
        int at = Array.IndexOf(args, "--port");
        if (at >= 0 && (at + 1 >= args.Length || !int.TryParse(args[at + 1], out port)))
        {
            Console.Error.WriteLine("usage: UsersServer.exe [--port 8080]");
            Environment.Exit(2);
        }
        UsersServer server = new UsersServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt"));
        server.Start();
        Console.WriteLine("Users server on http://127.0.0.1:" + server.Port + " (" + server.users.Length + " users)");
        Thread.Sleep(Timeout.Infinite);
    }
}
