// Stand-in for the game server's web side: serves on 127.0.0.1 the server list and other files of <data>/Server, and under each patch URL of the server list the version list and the bundles; a POST keeps its body under its path (answered with the body's MD5) for later GETs.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class HttpPart : IDisposable
    {
        readonly string _data;
        readonly HttpListener _listener = new HttpListener();
        readonly object _lock = new object();
        readonly ConcurrentDictionary<string, byte[]> _posted = new ConcurrentDictionary<string, byte[]>();
        BundleSet _bundles;

        public int Port { get; private set; }

        public HttpPart(string dataFolder, int port)
        {
            _data = dataFolder;
            Port = port;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Close();
        }

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            byte[] body = null;
            try
            {
                if (ctx.Request.HttpMethod == "POST")
                {
                    MemoryStream posted = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(posted);
                    _posted[path] = posted.ToArray();
                    body = System.Text.Encoding.ASCII.GetBytes(Convert.ToHexStringLower(MD5.HashData(_posted[path])));
                }
                else body = _posted.TryGetValue(path, out byte[] kept) ? kept : Answer(path);
            }
            catch (Exception e) { Console.WriteLine("[server] " + path + ": " + e.Message); }
            ctx.Response.StatusCode = body != null ? 200 : 404;
            Console.WriteLine("[server] " + ctx.Request.HttpMethod + " " + path + " -> " + ctx.Response.StatusCode + (body != null ? " (" + body.Length + " bytes)" : ""));
            try
            {
                if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        byte[] Answer(string path)
        {
            string serverFolder = Path.GetFullPath(Path.Combine(_data, "Server"));
            string serverList = Path.Combine(serverFolder, "serverlist.json");
            if (File.Exists(serverList))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(serverList)))
                    foreach (JsonProperty platform in doc.RootElement.EnumerateObject())
                        foreach (JsonElement entry in platform.Value.EnumerateArray())
                        {
                            string prefix = new Uri(entry.GetProperty("patch").GetString()).AbsolutePath + "Resources/";
                            if (!path.StartsWith(prefix)) continue;
                            string rest = path.Substring(prefix.Length);
                            lock (_lock)
                            {
                                // The version list is made afresh from the sources each time it is asked for; bundles come from the last one made.
                                if (rest == "version" || _bundles == null) _bundles = BundleSet.Build(Path.Combine(_data, "Bundles"));
                                return rest == "version" ? _bundles.VersionList(entry.GetProperty("resVer").GetString()) : _bundles.Find(rest);
                            }
                        }
            }
            string file = Path.GetFullPath(Path.Combine(serverFolder, path.TrimStart('/')));
            return file.StartsWith(serverFolder + Path.DirectorySeparatorChar) && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
