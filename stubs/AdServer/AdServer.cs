// Stand-in for Torlara's ad service (the hermes campaign API, the sessions API, the connection
// test and the ad image host) and for the SDK's speed-test download. A plain HTTP server on
// 127.0.0.1 that the SDK reaches through the standard http_proxy setting, so the SDK's URLs stay
// as written: requests arrive with absolute URIs and are answered by their method and path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdServerStandIn
{
    public class AdServer
    {
        static readonly byte[] blankPng = {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00,
            0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
            0xAE, 0x42, 0x60, 0x82 };

        readonly object gate = new object();
        readonly List<string> sessions = new List<string>();
        readonly List<string> requests = new List<string>();
        TcpListener listener;
        Thread acceptThread;

        /// <summary>Port 0 picks a free port; Port tells which after Start.</summary>
        public AdServer(int port = 8642) { Port = port; }

        public int Port { get; private set; }
        /// <summary>Ads in each campaign, and the daily cap of each ad.</summary>
        public int AdCount { get; set; } = 2;
        public int Cap { get; set; } = 1;
        /// <summary>The campaign's message, which the SDK uses as the campaign id.</summary>
        const string Message = "standin-campaign";
        /// <summary>Bytes sent for a speed-test download.</summary>
        const int SpeedTestBytes = 100000;
        /// <summary>Written to for each request and session; null keeps quiet.</summary>
        public TextWriter Log { get; set; }

        /// <summary>The proxy address to give the SDK (http_proxy or WebRequest.DefaultWebProxy).</summary>
        public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

        public List<string> Sessions { get { lock (gate) return new List<string>(sessions); } }
        public int SessionCount { get { lock (gate) return sessions.Count; } }
        /// <summary>"METHOD url" of each request, in arrival order.</summary>
        public List<string> Requests { get { lock (gate) return new List<string>(requests); } }

        public AdServer Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "AdServer" };
            acceptThread.Start();
            return this;
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Stop();
            acceptThread.Join(2000);
            listener = null;
        }

        void AcceptLoop()
        {
            TcpListener own = listener;
            while (true)
            {
                TcpClient client;
                try { client = own.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 5000;
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] requestLine = lines[0].Split(' ');
                    string method = requestLine[0], target = requestLine[1];
                    int length = 0;
                    bool expectContinue = false;
                    for (int i = 1; i < lines.Length; i++)
                    {
                        int colon = lines[i].IndexOf(':');
                        if (colon < 0) continue;
                        string name = lines[i].Substring(0, colon).Trim().ToLowerInvariant(), value = lines[i].Substring(colon + 1).Trim();
                        if (name == "content-length") length = int.Parse(value, CultureInfo.InvariantCulture);
                        if (name == "expect" && value.ToLowerInvariant() == "100-continue") expectContinue = true;
                    }
                    if (expectContinue && length > 0)
                    {
                        byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                        stream.Write(go, 0, go.Length);
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length;)
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0) throw new IOException("body cut short");
                        read += n;
                    }
                    lock (gate) requests.Add(method + " " + target);
                    if (Log != null) Log.WriteLine("AdServer: " + method + " " + target);

                    string contentType;
                    int status = 200;
                    byte[] reply = Answer(method, target, Encoding.UTF8.GetString(body), out contentType, ref status);
                    string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + contentType +
                        "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headerBytes = Encoding.ASCII.GetBytes(header);
                    stream.Write(headerBytes, 0, headerBytes.Length);
                    stream.Write(reply, 0, reply.Length);
                    stream.Flush();
                }
                catch (Exception e)
                {
                    if (Log != null) Log.WriteLine("AdServer: request failed: " + e.Message);
                }
            }
        }

        static string ReadHead(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            while (head.Length < 65536)
            {
                int b = stream.ReadByte();
                if (b < 0) throw new IOException("connection closed in the request head");
                head.Append((char)b);
                if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n") return head.ToString(0, head.Length - 4);
            }
            throw new IOException("request head too long");
        }

        byte[] Answer(string method, string target, string body, out string contentType, ref int status)
        {
            string path = target;
            Uri absolute;
            if (Uri.TryCreate(target, UriKind.Absolute, out absolute)) path = absolute.AbsolutePath;

            contentType = "application/json";
            if (method == "POST" && path.EndsWith("/hermes"))
                return Encoding.UTF8.GetBytes(Campaign());
            if (method == "POST" && path.EndsWith("/sessions"))
            {
                lock (gate) sessions.Add(body);
                if (Log != null) Log.WriteLine("AdServer: session kept: " + body);
                return Encoding.UTF8.GetBytes("{\"success\":true}");
            }
            if (method == "POST" && path == "/api/v1/")
                return Encoding.UTF8.GetBytes("{\"success\":true}");
            if (method == "GET" && path.StartsWith("/ads/") && path.EndsWith(".png"))
            {
                contentType = "image/png";
                return blankPng;
            }
            if (method == "GET")
            {
                contentType = "application/octet-stream";
                byte[] bytes = new byte[SpeedTestBytes];
                for (int i = 0; i < bytes.Length; i++) bytes[i] = (byte)i;
                return bytes;
            }
            status = 404;
            return Encoding.UTF8.GetBytes("{\"success\":false}");
        }

        /// <summary>
        /// Ads valid from an hour ago to a day from now, named id_start_end_cap_name.png (Unix ms).
        /// </summary>
        string Campaign()
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            long start = now - 3600000L, end = now + 86400000L;
            StringBuilder images = new StringBuilder();
            for (int id = 1; id <= AdCount; id++)
            {
                if (id > 1) images.Append(',');
                images.Append("{\"image\":\"http://127.0.0.1:" + Port + "/ads/" + id + "_" + start + "_" + end + "_" + Cap + "_ad" + id + ".png\"}");
            }
            return "{\"success\":true,\"serverDate\":\"" + now + "\",\"message\":\"" + Message + "\",\"total_images\":\"" + AdCount +
                "\",\"images\":[" + images + "]}";
        }

        /// <summary>AdServer [port] [seconds]: serves until killed, or for the given seconds.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8642;
            AdServer server = new AdServer(port) { Log = System.Console.Out };
            server.Start();
            System.Console.WriteLine("AdServer stand-in on 127.0.0.1:" + server.Port + "; start the game with http_proxy=" + server.ProxyUrl);
            if (args.Length > 1) Thread.Sleep(TimeSpan.FromSeconds(double.Parse(args[1], CultureInfo.InvariantCulture)));
            else Thread.Sleep(Timeout.Infinite);
            server.Stop();
            System.Console.WriteLine("AdServer stand-in stopped; " + server.SessionCount + " session(s) received");
        }
    }
}
