// The stand-in for the game's server (not a product): start/stop, the log, and the HTTP web API.
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// A plain local stand-in for the game's server on 127.0.0.1: the web API
    /// (POST /api/{method}, JSON) and the lobby socket. Each area lives in its own file
    /// (GameServer.Account.cs, ...) and registers its handlers from a parameterless method
    /// named Register...Handlers, which the constructor finds and calls.
    /// </summary>
    public partial class GameServer : IDisposable
    {
        public const string Host = "127.0.0.1";

        /// <summary>Web API handlers by method name: the request body in, the reply object out
        /// (serialized with JsonConvert: "1" → "1", 1 → 1, objects and arrays as JSON).</summary>
        public Dictionary<string, Func<JObject, object>> Handlers { get; } = new Dictionary<string, Func<JObject, object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Requests answered as they come (a multipart form, a page), by path.</summary>
        public Dictionary<string, Action<HttpListenerContext>> RawHandlers { get; } = new Dictionary<string, Action<HttpListenerContext>>(StringComparer.OrdinalIgnoreCase);

        public ServerState State { get; } = new ServerState();
        public ServerLog Log { get; } = new ServerLog();
        public string BaseUrl { get; private set; }
        public int HttpPort { get; private set; }

        readonly CancellationTokenSource stopping = new CancellationTokenSource();
        HttpListener http;

        public GameServer()
        {
            // Every Register...Handlers() method of every area file, in name order.
            var registrations = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name.StartsWith("Register") && m.Name.EndsWith("Handlers") && m.GetParameters().Length == 0)
                .OrderBy(m => m.Name, StringComparer.Ordinal);
            foreach (var method in registrations)
                method.Invoke(this, null);
        }

        /// <summary>Makes a server and starts it on 127.0.0.1; a port of 0 picks a free one.</summary>
        public static GameServer Start(int httpPort = 0, int lobbyPort = 0, int rummyPort = 0)
        {
            var server = new GameServer();
            try
            {
                server.StartHttp(httpPort);
                server.StartLobby(lobbyPort);
                server.StartRummy(rummyPort);
            }
            catch
            {
                server.Dispose();
                throw;
            }
            return server;
        }

        /// <summary>Adds a line to the log and prints it: "[server] PlayerLogin alice123 ok".</summary>
        public void Write(string line)
        {
            line = "[server] " + line;
            Log.Add(line);
            Console.WriteLine(line);
        }

        public void Dispose()
        {
            if (stopping.IsCancellationRequested)
                return;
            stopping.Cancel();
            try { http?.Close(); } catch { }
            StopLobby();
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void StartHttp(int port)
        {
            HttpPort = port == 0 ? FreePort() : port;
            BaseUrl = "http://" + Host + ":" + HttpPort;
            http = new HttpListener();
            http.Prefixes.Add(BaseUrl + "/");
            http.Start();
            Task.Run(HttpLoop);
        }

        async Task HttpLoop()
        {
            while (!stopping.IsCancellationRequested)
            {
                HttpListenerContext context;
                try { context = await http.GetContextAsync(); }
                catch { break; } // closed
                _ = Task.Run(() => HandleHttp(context));
            }
        }

        void HandleHttp(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (RawHandlers.TryGetValue(path, out var raw))
                {
                    raw(context);
                    return;
                }
                if (context.Request.HttpMethod == "POST" && path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
                {
                    string method = path.Substring("/api/".Length).Trim('/');
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var (status, reply) = CallApi(method, body);
                    Reply(response, status, "application/json; charset=utf-8", JsonConvert.SerializeObject(reply));
                }
                else
                {
                    // The app's WebViews load pages such as /APP/mobile/topbanner-android.asp.
                    string page = "<!DOCTYPE html><html><head><title>GameServer</title></head><body><p>GameServer page: "
                        + WebUtility.HtmlEncode(path) + "</p></body></html>";
                    Write("GET " + path);
                    Reply(response, 200, "text/html; charset=utf-8", page);
                }
            }
            catch (Exception ex)
            {
                Write("HTTP error " + ex.Message);
                try { response.Abort(); } catch { }
            }
        }

        /// <summary>Runs one web API method on a JSON body; returns the HTTP status and the reply object.</summary>
        public (int Status, object Reply) CallApi(string method, string body)
        {
            if (!Handlers.TryGetValue(method, out var handler))
            {
                Write(method + " UNKNOWN METHOD");
                return (404, "UNKNOWN METHOD");
            }
            JObject request;
            try
            {
                request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            }
            catch (JsonException)
            {
                Write(method + " BAD REQUEST " + body);
                return (400, "BAD REQUEST");
            }
            try
            {
                lock (State.Lock)
                    return (200, handler(request));
            }
            catch (Exception ex)
            {
                Write(method + " failed: " + ex);
                return (500, "SERVER ERROR " + ex.Message);
            }
        }

        static void Reply(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }

    /// <summary>The server's log lines; safe to read while the server writes.</summary>
    public class ServerLog : IEnumerable<string>
    {
        readonly List<string> lines = new List<string>();

        public void Add(string line) { lock (lines) lines.Add(line); }
        public int Count { get { lock (lines) return lines.Count; } }
        public string[] ToArray() { lock (lines) return lines.ToArray(); }
        public bool Contains(string text) => ToArray().Any(l => l.Contains(text));
        public void Clear() { lock (lines) lines.Clear(); }
        public IEnumerator<string> GetEnumerator() => ((IEnumerable<string>)ToArray()).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
