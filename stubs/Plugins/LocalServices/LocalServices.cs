// Stand-in for the outside services the game calls (internet time server, OneSignal REST API): one small
// HTTP server on 127.0.0.1 that the host starts; the process's proxy setting sends the game's requests to it.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Stand-in only (not Unity API). Start() opens the loopback server and points HTTP_PROXY /
    /// HTTPS_PROXY (and the .NET default proxies) at it; https WebRequests to the OneSignal API are mapped to
    /// it as plain http. It answers: GET .../actualtime.cgi with the world's time (WorldClock) as
    /// &lt;timestamp time="microseconds since 1970 UTC"/&gt;; DELETE /api/v1/notifications/{id} by removing the
    /// notification from the OneSignal stand-in; anything else (including CONNECT tunnels) with an error.</summary>
    public static class LocalServices
    {
        static readonly object sync = new object();
        static TcpListener listener;
        static string url;


        /// <summary>Starts the server (once) and returns its proxy URL, e.g. "http://127.0.0.1:40123/".</summary>
        public static string Start()
        {
            lock (sync)
            {
                if (url != null) return url;
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                url = "http://127.0.0.1:" + port + "/";
                foreach (string name in new[] { "HTTP_PROXY", "http_proxy", "HTTPS_PROXY", "https_proxy", "ALL_PROXY", "all_proxy" })
                    Environment.SetEnvironmentVariable(name, url);
                Environment.SetEnvironmentVariable("NO_PROXY", null);
                Environment.SetEnvironmentVariable("no_proxy", null);
                WebProxy proxy = new WebProxy(url);
                HttpClient.DefaultProxy = proxy;
#pragma warning disable SYSLIB0014
                WebRequest.DefaultWebProxy = proxy;
                WebRequest.RegisterPrefix("https://onesignal.com/", new ToLoopback(url));
#pragma warning restore SYSLIB0014
                Thread t = new Thread(AcceptLoop) { IsBackground = true, Name = "LocalServices" };
                t.Start(listener);
                return url;
            }
        }

        class ToLoopback : IWebRequestCreate
        {
            readonly string baseUrl;
            public ToLoopback(string baseUrl) { this.baseUrl = baseUrl; }
#pragma warning disable SYSLIB0014
            public WebRequest Create(Uri uri)
            {
                // Same path and query, sent in the clear to the loopback server instead of the service's address.
                return WebRequest.CreateHttp(baseUrl.TrimEnd('/') + uri.PathAndQuery);
            }
#pragma warning restore SYSLIB0014
        }

        static void AcceptLoop(object state)
        {
            TcpListener l = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); }
                catch (Exception) { return; }
                Task.Run(() => Serve(client));
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    if (head == null) return;
                    string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] parts = lines[0].Split(' ');
                    if (parts.Length < 2) { Reply(stream, 400, "text/plain", "bad request"); return; }
                    int length = 0;
                    foreach (string line in lines)
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            int.TryParse(line.Substring(15).Trim(), out length);
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0) break;
                        read += n;
                    }
                    Handle(stream, parts[0].ToUpperInvariant(), parts[1]);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("LocalServices: " + e.Message);
                }
            }
        }

        static void Handle(Stream stream, string method, string target)
        {
            if (method == "CONNECT")
            {
                // No tunnels: nothing leaves this machine.
                Reply(stream, 403, "text/plain", "no outside connections");
                return;
            }
            // A proxied request names the full URL; a direct one only the path.
            string path = target;
            int scheme = path.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int slash = path.IndexOf('/', scheme + 3);
                path = slash >= 0 ? path.Substring(slash) : "/";
            }
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);

            if (method == "GET" && path.EndsWith("/actualtime.cgi", StringComparison.Ordinal))
            {
                long micro = (WorldClock.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10;
                Reply(stream, 200, "text/xml", "<timestamp time=\"" + micro + "\"/>");
                return;
            }
            const string notifications = "/api/v1/notifications/";
            if (method == "DELETE" && path.StartsWith(notifications, StringComparison.Ordinal))
            {
                string id = Uri.UnescapeDataString(path.Substring(notifications.Length));
                int status = OneSignal.DeleteFromService(id);
                Reply(stream, status, "application/json", status == 200 ? "{\"success\":true}"
                    : status == 400 ? "{\"errors\":[\"notification already sent\"]}" : "{\"errors\":[\"notification not found\"]}");
                return;
            }
            Reply(stream, 404, "text/plain", "not found");
        }

        static string ReadHead(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                sb.Append((char)b);
                if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb[sb.Length - 2] == '\r' && sb[sb.Length - 3] == '\n' && sb[sb.Length - 4] == '\r')
                    return sb.ToString(0, sb.Length - 4);
                if (sb.Length > 65536) return null;
            }
            return null;
        }

        static void Reply(Stream stream, int status, string type, string body)
        {
            string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 403 ? "Forbidden" : status == 404 ? "Not Found" : "Error";
            byte[] data = Encoding.UTF8.GetBytes(body);
            string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "; charset=utf-8\r\nContent-Length: "
                + data.Length + "\r\nConnection: close\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }
    }
}
