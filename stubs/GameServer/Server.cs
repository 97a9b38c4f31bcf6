// Stand-in for the poker server: a text socket (tab-separated fields, one command per "\n"-ended line) and an
// HTTP API (POST/GET /api/{name}, GET of web pages) on 127.0.0.1. It answers from the rules of a JSON data file
// and records and prints every line and request it receives; it computes nothing of the app's own logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        static readonly Regex Placeholder = new Regex(@"\{(\d+)\}");

        readonly JsonElement socketRules;
        readonly JsonElement apiRules;
        readonly JsonElement pages;
        readonly List<string> received = new List<string>();
        readonly List<Client> clients = new List<Client>();
        TcpListener tcp;
        HttpListener http;
        volatile bool disposed;

        public string DataFile { get; }
        public string BaseUrl { get; private set; }
        public string SocketEndpoint { get; private set; }

        public IReadOnlyList<string> Received
        {
            get
            {
                lock (received)
                {
                    return received.ToArray();
                }
            }
        }

        Server(string dataFile)
        {
            DataFile = dataFile;
            using (var doc = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                var root = doc.RootElement.Clone();
                socketRules = Section(root, "socket");
                apiRules = Section(root, "api");
                pages = Section(root, "pages");
            }
        }

        static JsonElement Section(JsonElement root, string name)
        {
            return root.TryGetProperty(name, out var value) ? value : default;
        }

        // 0 = a free loopback port; dataFile null = data.json beside this assembly.
        public static Server Start(string dataFile = null, int httpPort = 0, int socketPort = 0)
        {
            dataFile = dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data.json");
            var server = new Server(dataFile);
            server.tcp = new TcpListener(IPAddress.Loopback, socketPort);
            server.tcp.Start();
            server.SocketEndpoint = "127.0.0.1:" + ((IPEndPoint)server.tcp.LocalEndpoint).Port;
            server.StartHttp(httpPort);
            Task.Run(server.AcceptClients);
            Task.Run(server.AcceptRequests);
            return server;
        }

        void StartHttp(int port)
        {
            // HttpListener cannot take port 0: take a port the system hands out and retry if it is taken meanwhile.
            for (int attempt = 0; ; attempt++)
            {
                int usePort = port;
                if (usePort == 0)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    usePort = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + usePort + "/");
                try
                {
                    http.Start();
                    BaseUrl = "http://127.0.0.1:" + usePort;
                    return;
                }
                catch (HttpListenerException)
                {
                    http.Close();
                    if (port != 0 || attempt >= 10)
                        throw;
                }
            }
        }

        public bool WaitFor(Func<string, bool> received, int ms = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(ms);
            lock (this.received)
            {
                while (true)
                {
                    if (this.received.Any(received))
                        return true;
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return false;
                    Monitor.Wait(this.received, left);
                }
            }
        }

        public void Push(string line)
        {
            Client[] all;
            lock (clients)
            {
                all = clients.ToArray();
            }
            foreach (var client in all)
                Send(client, line);
        }

        void Record(string entry, string print)
        {
            lock (received)
            {
                received.Add(entry);
                Monitor.PulseAll(received);
            }
            Console.WriteLine(print);
        }

        // ---- socket ----

        sealed class Client
        {
            public TcpClient Tcp;
            public NetworkStream Stream;
        }

        async Task AcceptClients()
        {
            while (!disposed)
            {
                TcpClient tcpClient;
                try
                {
                    tcpClient = await tcp.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var client = new Client { Tcp = tcpClient, Stream = tcpClient.GetStream() };
                lock (clients)
                {
                    clients.Add(client);
                }
                _ = Task.Run(() => ReadClient(client));
            }
        }

        async Task ReadClient(Client client)
        {
            try
            {
                using (var reader = new StreamReader(client.Stream, new UTF8Encoding(false)))
                {
                    string line;
                    while ((line = await reader.ReadLineAsync()) != null)
                    {
                        Record(line, "SOCKET< " + line);
                        Answer(client, line);
                    }
                }
            }
            catch (Exception)
            {
            }
            Drop(client);
        }

        void Answer(Client client, string line)
        {
            if (socketRules.ValueKind != JsonValueKind.Array)
                return;
            string[] fields = line.Split('\t');
            foreach (var rule in socketRules.EnumerateArray())
            {
                if (Text(rule.GetProperty("command")) != fields[0] || !FieldsMatch(rule, fields))
                    continue;
                foreach (var reply in Lines(rule, "reply"))
                    Send(client, Fill(reply, fields));
                foreach (var broadcast in Lines(rule, "broadcast"))
                    Push(Fill(broadcast, fields));
                return;
            }
        }

        static bool FieldsMatch(JsonElement rule, string[] fields)
        {
            if (!rule.TryGetProperty("match", out var match))
                return true;
            foreach (var condition in match.EnumerateObject())
            {
                int index = int.Parse(condition.Name);
                if (index >= fields.Length || fields[index] != Text(condition.Value))
                    return false;
            }
            return true;
        }

        static IEnumerable<string> Lines(JsonElement rule, string name)
        {
            if (!rule.TryGetProperty(name, out var lines))
                return Enumerable.Empty<string>();
            return lines.EnumerateArray().Select(l => l.GetString()).ToList();
        }

        // {n} is replaced by the received line's field n; a field the line lacks leaves the placeholder as it is.
        static string Fill(string text, string[] fields)
        {
            return Placeholder.Replace(text, m =>
            {
                int index = int.Parse(m.Groups[1].Value);
                return index < fields.Length ? fields[index] : m.Value;
            });
        }

        void Send(Client client, string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            try
            {
                lock (client)
                {
                    client.Stream.Write(bytes, 0, bytes.Length);
                }
                Console.WriteLine("SOCKET> " + line);
            }
            catch (Exception)
            {
                Drop(client);
            }
        }

        void Drop(Client client)
        {
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Tcp.Close();
        }

        // ---- HTTP ----

        async Task AcceptRequests()
        {
            while (!disposed)
            {
                HttpListenerContext context;
                try
                {
                    context = await http.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            try
            {
                var request = context.Request;
                string path = request.Url.AbsolutePath;
                string body = "";
                if (request.HasEntityBody)
                {
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                }
                string entry = request.HttpMethod + " " + request.Url.PathAndQuery + (body.Length > 0 ? " " + body : "");
                Record(entry, "HTTP< " + entry);

                int status;
                string contentType;
                string answer;
                if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase) && (request.HttpMethod == "POST" || request.HttpMethod == "GET"))
                {
                    contentType = "application/json; charset=utf-8";
                    string reply = ApiReply(Uri.UnescapeDataString(path.Substring(5)), body);
                    status = reply == null ? 404 : 200;
                    answer = reply ?? "null";
                }
                else
                {
                    contentType = "text/html; charset=utf-8";
                    answer = null;
                    if (request.HttpMethod == "GET" && pages.ValueKind == JsonValueKind.Object && pages.TryGetProperty(path, out var page))
                        answer = page.GetString();
                    status = answer == null ? 404 : 200;
                    answer = answer ?? "";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("HTTP! " + ex.Message);
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        // The raw JSON of the first rule for this API name whose match holds on the body, or null.
        string ApiReply(string name, string body)
        {
            if (apiRules.ValueKind != JsonValueKind.Array)
                return null;
            JsonElement filter = default;
            if (body.Trim().Length > 0)
            {
                try
                {
                    using (var doc = JsonDocument.Parse(body))
                        filter = doc.RootElement.Clone();
                }
                catch (JsonException)
                {
                }
            }
            foreach (var rule in apiRules.EnumerateArray())
            {
                if (Text(rule.GetProperty("name")) != name || !BodyMatches(rule, filter))
                    continue;
                // An address given relative to this server ("/app/…") is answered as this server's own address.
                return rule.TryGetProperty("reply", out var reply) ? reply.GetRawText().Replace("\"/", "\"" + BaseUrl + "/") : "null";
            }
            return null;
        }

        static bool BodyMatches(JsonElement rule, JsonElement filter)
        {
            if (!rule.TryGetProperty("match", out var match))
                return true;
            foreach (var condition in match.EnumerateObject())
            {
                if (filter.ValueKind != JsonValueKind.Object)
                    return false;
                if (!filter.EnumerateObject().Any(p => string.Equals(p.Name, condition.Name, StringComparison.OrdinalIgnoreCase) && Text(p.Value) == Text(condition.Value)))
                    return false;
            }
            return true;
        }

        // A JSON value as a string: a string's text, else its raw JSON (numbers, true, false, null).
        static string Text(JsonElement value)
        {
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            tcp.Stop();
            http.Close();
            Client[] all;
            lock (clients)
            {
                all = clients.ToArray();
            }
            foreach (var client in all)
                Drop(client);
        }
    }
}
