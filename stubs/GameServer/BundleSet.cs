// Stand-in for the game's bundle build and patch store: AssetBundles (zips of assets by path) and their version list, made from the bundle sources in the data.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json;

namespace GameServer
{
    // The sources: <data>/Bundles/<platform>/AssetBundleManifest is the manifest bundle's content (one line per bundle: its
    // name, then the bundles it depends on); each bundle it lists is the folder <data>/Bundles/<bundle name>, whose files are
    // the bundle's assets by their path inside that folder. A "<name>.bytes.txt" file is built into the asset "<name>.bytes"
    // in the ByteBuffer form that the game reads: a big-endian ushort count of its lines, then each line's tab-separated
    // fields, a whole number as an int and any other field as a string (ushort byte length, UTF-8). A "<name>.proto.json" file
    // holds {"Message": {...}}: it is built into the asset "<name>", the protobuf bytes of that Client2server message (its
    // properties by name) as the message's own class writes them. A "<name>.asset.txt" file is built into the asset
    // "<name>.asset", a ScriptableObject's JSON, where each field given as {"width":W,"height":H,"rects":[[x,y,w,h,value],
    // ...]} becomes a byte[] of W*H bytes (index x + y*W), 0 but inside its rects (later ones win).
    public sealed class BundleSet
    {
        static readonly DateTimeOffset EntryTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        readonly Dictionary<string, byte[]> _zips = new Dictionary<string, byte[]>();
        readonly Dictionary<string, string> _md5 = new Dictionary<string, string>();

        public static BundleSet Build(string bundlesFolder)
        {
            BundleSet set = new BundleSet();
            foreach (string platform in Directory.GetDirectories(bundlesFolder).OrderBy(d => d, StringComparer.Ordinal))
            {
                string manifest = Path.Combine(platform, "AssetBundleManifest");
                if (!File.Exists(manifest)) continue;
                set.Add(Path.GetFileName(platform), platform);
                foreach (string line in File.ReadAllLines(manifest))
                {
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0) continue;
                    string folder = Path.Combine(bundlesFolder, parts[0]);
                    if (Directory.Exists(folder)) set.Add(parts[0], folder);
                    else Console.WriteLine("[server] no sources for bundle " + parts[0] + " listed in " + manifest);
                }
            }
            return set;
        }

        void Add(string name, string folder)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string path = Path.GetRelativePath(folder, file).Replace('\\', '/');
                    byte[] content = File.ReadAllBytes(file);
                    if (path.EndsWith(".bytes.txt"))
                    {
                        path = path.Substring(0, path.Length - 4);
                        content = Records(File.ReadAllLines(file));
                    }
                    else if (path.EndsWith(".asset.txt"))
                    {
                        path = path.Substring(0, path.Length - 4);
                        content = Layers(content);
                    }
                    else if (path.EndsWith(".proto.json"))
                    {
                        path = path.Substring(0, path.Length - 11);
                        content = Proto(File.ReadAllText(file));
                    }
                    ZipArchiveEntry e = zip.CreateEntry(path, CompressionLevel.Optimal);
                    e.LastWriteTime = EntryTime;
                    using (Stream s = e.Open()) s.Write(content, 0, content.Length);
                }
            byte[] bytes = ms.ToArray();
            _zips[name] = bytes;
            _md5[name] = Convert.ToHexStringLower(MD5.HashData(bytes));
        }

        static byte[] Records(string[] lines)
        {
            List<string> rows = lines.Where(l => l.Length > 0).ToList();
            MemoryStream ms = new MemoryStream();
            BigEndian(ms, (uint)rows.Count, 2);
            foreach (string row in rows)
                foreach (string field in row.Split('\t'))
                {
                    uint number;
                    if (uint.TryParse(field, out number)) { BigEndian(ms, number, 4); continue; }
                    byte[] text = Encoding.UTF8.GetBytes(field);
                    BigEndian(ms, (uint)text.Length, 2);
                    ms.Write(text, 0, text.Length);
                }
            return ms.ToArray();
        }

        static byte[] Layers(byte[] json)
        {
            JsonObject asset = JsonNode.Parse(json).AsObject();
            foreach (KeyValuePair<string, JsonNode> field in asset.ToList())
            {
                if (!(field.Value is JsonObject layer) || layer["rects"] == null) continue;
                int width = (int)layer["width"];
                byte[] bytes = new byte[width * (int)layer["height"]];
                foreach (JsonNode r in layer["rects"].AsArray())
                    for (int y = (int)r[1]; y < (int)r[1] + (int)r[3]; y++)
                        for (int x = (int)r[0]; x < (int)r[0] + (int)r[2]; x++)
                            bytes[x + y * width] = (byte)(int)r[4];
                asset[field.Key] = Convert.ToBase64String(bytes);
            }
            return Encoding.UTF8.GetBytes(asset.ToJsonString());
        }

        static byte[] Proto(string json)
        {
            JsonProperty message = JsonDocument.Parse(json).RootElement.EnumerateObject().First();
            Type type = typeof(Client2server.FightRecord).Assembly.GetType("Client2server." + message.Name, true);
            return (byte[])type.GetMethod("SerializeToBytes").Invoke(null, new[] { message.Value.Deserialize(type) });
        }

        static void BigEndian(Stream s, uint value, int size)
        {
            for (int i = size - 1; i >= 0; i--) s.WriteByte((byte)(value >> (8 * i)));
        }

        // The version list as the game reads it: the resource version, then one line "name<TAB>md5<TAB>size" per bundle.
        public byte[] VersionList(string resVer)
        {
            StringBuilder sb = new StringBuilder(resVer);
            foreach (KeyValuePair<string, byte[]> b in _zips.OrderBy(p => p.Key, StringComparer.Ordinal))
                sb.Append('\n').Append(b.Key).Append('\t').Append(_md5[b.Key]).Append('\t').Append(b.Value.Length);
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        // A bundle by its md5 or by its name; null when there is none.
        public byte[] Find(string md5OrName)
        {
            foreach (KeyValuePair<string, string> p in _md5)
                if (p.Value == md5OrName) return _zips[p.Key];
            byte[] zip;
            return _zips.TryGetValue(md5OrName, out zip) ? zip : null;
        }
    }
}
