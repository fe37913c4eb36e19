using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ElsaNo;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    // The world tests share the engine stand-in's objects, the resource manager and the Lua state, which are process-wide,
    // so they run one at a time on one set of data.
    [CollectionDefinition("World", DisableParallelization = true)]
    public class WorldCollection : ICollectionFixture<WorldFixture>
    {
    }

    /// <summary>
    /// The data the world jobs read, as the game's update leaves it under persistentDataPath/Patches (a version list, the
    /// platform's manifest bundle, one bundle a name): the big map and tutorial map layers, the config tables and a Lua side
    /// that records what C# asks of it. The resource manager and the Lua state are started on it.
    /// </summary>
    public sealed class WorldFixture : IDisposable
    {
        public const int NewbieWidth = 20, NewbieHeight = 10;
        public static readonly string[] TileRes = { "ID_Grass_1", "r00", "w12", "heitudi", "ID_Lava_3" };
        readonly string _root = Path.Combine(Path.GetTempPath(), "world-tests-" + Guid.NewGuid().ToString("N"));

        public WorldFixture()
        {
            PlayerLoop.Reset();
            PlayerLoop.SetFolders(Path.Combine(_root, "data"), Path.Combine(_root, "persistent"));
            BundleUtility.LocalAssetBundlePath = Path.Combine(_root, "persistent", "Patches");
            Directory.CreateDirectory(BundleUtility.LocalAssetBundlePath);

            var bundles = new Dictionary<string, Dictionary<string, byte[]>>
            {
                ["scriptableobj/bigmap"] = Asset("bigmap.asset", MapLayers(512, 512, new Dictionary<(int, int), (byte show, byte bg, byte mark)>
                {
                    [(3, 4)] = (2, 1, 0), [(10, 20)] = (4, 0, 0), [(5, 6)] = (0, 0, 1), [(7, 8)] = (0, 0, MapDefine.MapFlipY), [(9, 9)] = (0, 0, 5),
                }, "3_4_7", "3_4_8", "9_9_1")),
                ["scriptableobj/newbiemap"] = Asset("newbiemap.asset", MapLayers(NewbieWidth, NewbieHeight, new Dictionary<(int, int), (byte, byte, byte)>
                {
                    [(19, 9)] = (2, 0, 0), [(5, 0)] = (3, 0, 0),
                })),
                ["lua/datatable"] = new Dictionary<string, byte[]>
                {
                    // Wonder 1 (type 1): zones from (100,100), big 10, mid 6, small 4; wonder 2 (type 2) from (200,200).
                    ["datatable/wonder.lua"] = Table(new[] { "id", "incidenceBig", "incidenceMid", "incidenceSmall" }, "{1,{10,10},{6,6},{4,4},}", "{2,{10,10},{6,6},{4,4},}"),
                    ["datatable/wonderlocation.lua"] = Table(new[] { "id", "wondersType", "coordinateX", "coordinateY", "picture" }, "{101,1,100,100,wonderBig,}", "{102,2,200,200,wonderSmall,}"),
                    // A monster zone: snow 300..309, forbidden 303..306, base 304..305.
                    ["datatable/monsteractivitylocation.lua"] = Table(new[] { "id", "snowCoordinate", "snowSize", "forbiddenCoordinate", "forbiddenSize", "baseCoordinate", "baseSize" },
                        "{1,{300,300},{10,10},{303,303},{4,4},{304,304},{2,2},}"),
                    // Relic 5's model (map type 3).
                    ["datatable/mapmodel.lua"] = Table(new[] { "id", "mapType", "subId", "model" }, "{300005,3,2,relic_5,}"),
                    // Fogs: 3 wide from (10,20), 4 wide from (40,40).
                    ["datatable/mapopen.lua"] = Table(new[] { "unitId", "unitPos", "unitRange", "unitModel" }, "{7,{10,20},3,fog_a,}", "{8,{40,40},4,fog_b,}"),
                },
                ["lua/external"] = new Dictionary<string, byte[]> { ["lua/gamestart.lua"] = Encoding.UTF8.GetBytes(LuaSide) },
            };
            var version = new StringBuilder();
            foreach (var b in bundles.Concat(new[] { new KeyValuePair<string, Dictionary<string, byte[]>>(BundleUtility.GetPlatformName(),
                         new Dictionary<string, byte[]> { ["AssetBundleManifest"] = Encoding.UTF8.GetBytes(string.Join("\n", bundles.Keys)) }) }))
            {
                string hash = b.Key.Replace('/', '_');
                string file = Path.Combine(BundleUtility.LocalAssetBundlePath, hash);
                using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
                    foreach (var e in b.Value)
                        using (var s = zip.CreateEntry(e.Key).Open())
                            s.Write(e.Value, 0, e.Value.Length);
                version.Append(b.Key).Append('\t').Append(hash).Append('\t').Append(new FileInfo(file).Length).Append('\n');
            }
            File.WriteAllText(Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.VersionFileName), version.ToString());

            MonoBehaviourSingleton<ResMgr>.CreateInstance(true);
            MonoBehaviourSingleton<ResMgr>.Instance.InitMgr();
            Singleton<LuaMgr>.Instance.Init();
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        /// <summary>What the Lua side was asked since the last call, one "name(arg,...)" a line.</summary>
        public static string LuaCalls() => Singleton<LuaMgr>.Instance.GetFuncByName<Func<string>>("TakeCalls")();

        /// <summary>Runs a load task through the load queue, as the stages do, until the queue is done.</summary>
        public static void Load(Assets.Script.Load.LoadTaskBase task)
        {
            bool done = false;
            QueueLoadMgr.LoadConfigDoneComplete onDone = () => done = true;
            Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneComplete += onDone;
            Singleton<QueueLoadMgr>.Instance.Init();
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(task);
            Singleton<QueueLoadMgr>.Instance.StartLoad();
            RunUntil(() => done);
            Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneComplete -= onDone;
        }

        static bool s_BigMapLoaded;

        /// <summary>The big map's layers loaded (once) and chosen, as entering the world does.</summary>
        public static void UseBigMap()
        {
            if (!s_BigMapLoaded) Load(ConfigManager.Instance.BigMap);
            s_BigMapLoaded = true;
            LoaderHelper.Instance.m_LoaderType = LoaderHelper.LoaderType.BigMap;
        }

        /// <summary>Runs frames until done holds (at most 100).</summary>
        public static void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) PlayerLoop.RunFrame(0.02f);
            Assert.True(done());
        }

        const string LuaSide = @"
local calls = {}
local function record(name)
    return function(...)
        local args = {}
        for i = 1, select('#', ...) do args[i] = tostring((select(i, ...))) end
        calls[#calls + 1] = name .. '(' .. table.concat(args, ',') .. ')'
    end
end
for _, name in ipairs({'AddGameEventListener', 'RemoveGameEventListener', 'DispatchEvent', 'OnShowReqMap', 'OnUpdateLocation', 'OnShowUI', 'OnRemoveUI'}) do
    _G[name] = record(name)
end
-- The player's own troops stand at (77,77).
function GetPosHasMyGroup(x, y)
    return x == 77 and y == 77
end
function TakeCalls()
    local s = table.concat(calls, '\n')
    calls = {}
    return s
end
";

        static Dictionary<string, byte[]> Asset(string name, string json) =>
            new Dictionary<string, byte[]> { ["assets/resourcesassets/scriptableobj/" + name] = Encoding.UTF8.GetBytes(json) };

        static string MapLayers(int width, int height, Dictionary<(int, int), (byte show, byte bg, byte mark)> tiles, params string[] objects)
        {
            byte[] show = new byte[width * height], bg = new byte[width * height], mark = new byte[width * height];
            foreach (var t in tiles)
            {
                int i = t.Key.Item1 + t.Key.Item2 * width;
                show[i] = t.Value.show;
                bg[i] = t.Value.bg;
                mark[i] = t.Value.mark;
            }
            return new JObject
            {
                ["m_Script"] = "BigMapNewHashData", ["m_mapWidth"] = width, ["m_mapHeight"] = height, ["m_tileRes"] = new JArray(TileRes),
                ["m_showLayer"] = show, ["m_resLayer"] = new byte[width * height], ["m_markLayer"] = mark, ["m_bgLayer"] = bg,
                ["m_objResList"] = new JArray(objects),
            }.ToString();
        }

        static byte[] Table(string[] fields, params string[] rows)
        {
            var s = new StringBuilder("return {\nfields={");
            foreach (string f in fields) s.Append('"').Append(f).Append("\",");
            s.Append("},\n");
            foreach (string r in rows) s.Append(r).Append(",\n");
            s.Append("index={");
            for (int i = 0; i < rows.Length; i++) s.Append('[').Append(rows[i].Substring(1, rows[i].IndexOf(',') - 1)).Append("]=").Append(i + 1).Append(',');
            s.Append("},\n}\n");
            return Encoding.UTF8.GetBytes(s.ToString());
        }
    }
}
