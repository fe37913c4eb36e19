// Stand-in for the game server's socket side: the client's framing on 127.0.0.1, handlers by message id, pushes and typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>A handler of one message id: the session it came from, its sequence number and its body.</summary>
    public delegate void Handler(Session from, int seq, byte[] body);

    /// <summary>
    /// Frames both ways: a 4-byte big-endian length of the whole frame (itself, the header and the body), a 2-byte
    /// big-endian message id, a 4-byte big-endian sequence number, then the body. Handlers run one at a time, under
    /// the part's lock, on the reading thread of their session; commands and pushes take the same lock.
    /// </summary>
    public sealed class TcpPart : IDisposable
    {
        readonly TcpListener _listener;
        readonly Dictionary<int, Handler> _handlers = new Dictionary<int, Handler>();
        readonly Dictionary<string, Func<string[], string>> _commands = new Dictionary<string, Func<string[], string>>();
        readonly List<Session> _sessions = new List<Session>();

        /// <summary>The server's world, from &lt;data&gt;/Server/world.json: what the replies are made of.</summary>
        public readonly JsonObject World;

        /// <summary>Every frame that came in, in order (its session's number, id, sequence): what the client asked.</summary>
        public readonly List<(int session, int id, int seq, byte[] body)> Received = new List<(int, int, int, byte[])>();

        public int Port { get; private set; }

        public TcpPart(string dataFolder, int port)
        {
            World = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "Server", "world.json")));
            _listener = new TcpListener(IPAddress.Loopback, port);
            Command("drop", a => { foreach (Session s in Sessions) s.Close(); return "dropped the connections"; });
        }

        /// <summary>Registers the handler of a message id (one per id).</summary>
        public void On(int msgId, Handler handler) { _handlers[msgId] = handler; }

        /// <summary>Registers a typed command: its first word, and what it does with the words after it (the line it answers).</summary>
        public void Command(string name, Func<string[], string> run) { _commands[name] = run; }

        /// <summary>The connected sessions.</summary>
        public List<Session> Sessions { get { lock (this) return _sessions.Where(s => s.Open).ToList(); } }

        public void Start()
        {
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(Accept);
        }

        /// <summary>Runs a typed command line under the lock; the line it answers.</summary>
        public string Run(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            Func<string[], string> run;
            if (!_commands.TryGetValue(words[0], out run)) return "commands: " + string.Join(", ", _commands.Keys.OrderBy(k => k));
            try { lock (this) return run(words.Skip(1).ToArray()); }
            catch (Exception e) { return words[0] + ": " + e.Message; }
        }

        /// <summary>Sends a message unasked (sequence 0) to every connected session.</summary>
        public void Push(int msgId, byte[] body)
        {
            foreach (Session s in Sessions) s.Send(msgId, 0, body);
        }

        public void Dispose()
        {
            _listener.Stop();
            foreach (Session s in Sessions) s.Close();
        }

        async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                Session session;
                lock (this)
                {
                    session = new Session(client, _sessions.Count + 1);
                    _sessions.Add(session);
                }
                Console.WriteLine("[server] session " + session.Number + " connected");
                _ = Task.Run(() => Read(session));
            }
        }

        void Read(Session session)
        {
            byte[] header = new byte[10];
            try
            {
                while (Fill(session.Stream, header))
                {
                    int length = BigEndian(header, 0, 4);
                    int id = BigEndian(header, 4, 2), seq = BigEndian(header, 6, 4);
                    if (length < 10) throw new InvalidDataException("frame length " + length);
                    byte[] body = new byte[length - 10];
                    if (!Fill(session.Stream, body)) break;
                    lock (this)
                    {
                        Received.Add((session.Number, id, seq, body));
                        Console.WriteLine("[server] session " + session.Number + " -> message " + id + " seq " + seq + " (" + body.Length + " bytes)");
                        Handler handler;
                        if (_handlers.TryGetValue(id, out handler)) handler(session, seq, body);
                        else Console.WriteLine("[server] session " + session.Number + ": no handler for message " + id);
                    }
                }
            }
            catch (Exception e) { if (session.Open) Console.WriteLine("[server] session " + session.Number + ": " + e.Message); }
            session.Close();
            Console.WriteLine("[server] session " + session.Number + " closed");
        }

        static bool Fill(Stream s, byte[] buffer)
        {
            for (int got = 0, n; got < buffer.Length; got += n)
                if ((n = s.Read(buffer, got, buffer.Length - got)) == 0) return false;
            return true;
        }

        static int BigEndian(byte[] b, int at, int size)
        {
            int v = 0;
            for (int i = 0; i < size; i++) v = (v << 8) | b[at + i];
            return v;
        }
    }

    /// <summary>One client's connection.</summary>
    public sealed class Session
    {
        readonly TcpClient _client;
        internal readonly NetworkStream Stream;
        public readonly int Number;
        public bool Open { get; private set; }

        internal Session(TcpClient client, int number)
        {
            _client = client;
            Stream = client.GetStream();
            Number = number;
            Open = true;
        }

        /// <summary>Sends one frame; a reply carries the sequence number of the request it answers.</summary>
        public void Send(int msgId, int seq, byte[] body)
        {
            byte[] frame = new byte[10 + body.Length];
            Put(frame, 0, frame.Length, 4);
            Put(frame, 4, msgId, 2);
            Put(frame, 6, seq, 4);
            body.CopyTo(frame, 10);
            lock (this)
            {
                if (!Open) return;
                try { Stream.Write(frame, 0, frame.Length); }
                catch (Exception) { Close(); return; }
            }
            Console.WriteLine("[server] session " + Number + " <- message " + msgId + " seq " + seq + " (" + body.Length + " bytes)");
        }

        public void Close()
        {
            lock (this)
            {
                if (!Open) return;
                Open = false;
                _client.Close();
            }
        }

        static void Put(byte[] b, int at, int value, int size)
        {
            for (int i = 0; i < size; i++) b[at + i] = (byte)(value >> (8 * (size - 1 - i)));
        }
    }
}
