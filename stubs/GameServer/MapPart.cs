// Stand-in for the game server's world map: answers the map request (110) from the server's own small world ("map" in world.json) and pushes the map's changes when told to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Client2server;

namespace GameServer
{
    /// <summary>
    /// The world: the player's main city (the world's cityInfo) and the lands of "map", each on its tile; the map is cut
    /// into square blocks of "block" tiles. A map request is answered with the lands of the blocks within "range" tiles
    /// of the asked point that the session was not sent yet (all of them when the client asks IsForce), the blocks it
    /// was sent and that are now out of range to remove, and the marches that start or end in range.
    /// </summary>
    public sealed class MapPart
    {
        const int ShowNearMapId = 110, UpdateLandBelongId = 3014, BigMapRefId = 3171, WalkRobotUpdateId = 3139, WalkRobotShowId = 3140, MonsterDamageId = 3176;
        const int ShowAdd = 1, ShowDel = 2, GatherState = 8, BelongSeconds = 3600;

        readonly TcpPart _tcp;
        readonly int _block, _range;
        readonly Dictionary<long, JsonNode> _players = new Dictionary<long, JsonNode>();
        readonly Dictionary<long, JsonNode> _alliances = new Dictionary<long, JsonNode>();
        readonly Dictionary<(int, int), NewEveryLandInfo> _lands = new Dictionary<(int, int), NewEveryLandInfo>();
        readonly Dictionary<long, WalkRobot> _marches = new Dictionary<long, WalkRobot>();
        readonly Dictionary<Session, HashSet<(int, int)>> _sent = new Dictionary<Session, HashSet<(int, int)>>();
        long _lastMarch;

        MapPart(TcpPart tcp)
        {
            _tcp = tcp;
            JsonNode map = tcp.World["map"];
            _block = (int)map["block"];
            _range = (int)map["range"];
            foreach (JsonNode a in map["alliances"].AsArray()) _alliances[(long)a["id"]] = a;
            foreach (JsonNode p in map["players"].AsArray()) _players[(long)p["id"]] = p;
            long me = (long)tcp.World["playerId"];
            foreach (JsonNode c in tcp.World["cityInfo"].AsArray())
                if ((int)c["cityType"] == MapDefine.CELL_MAIN_CITY)
                    Put(City((int)c["x"], (int)c["y"], me, (int?)_players[me]["cityLv"] ?? 1, 0));
            foreach (JsonNode l in map["lands"].AsArray()) Put(Land(l));
        }

        public static void Register(TcpPart tcp)
        {
            MapPart map = new MapPart(tcp);
            tcp.On(ShowNearMapId, map.OnShowNearMap);
            tcp.Command("owner", map.Owner);
            tcp.Command("clear", map.Clear);
            tcp.Command("mapref", map.Refresh);
            tcp.Command("march", map.March);
            tcp.Command("turn", map.Turn);
            tcp.Command("recall", map.Recall);
            tcp.Command("hit", map.Hit);
        }

        // The land on a tile, null for open ground.
        NewEveryLandInfo LandAt(int x, int y) { NewEveryLandInfo l; return _lands.TryGetValue((x, y), out l) ? l : null; }

        void OnShowNearMap(Session from, int seq, byte[] body)
        {
            NewShowNearMap ask = NewShowNearMap.Deserialize(body);
            HashSet<(int, int)> sent;
            if (!_sent.TryGetValue(from, out sent) || ask.IsForce == 1) _sent[from] = sent = new HashSet<(int, int)>();
            HashSet<(int, int)> near = new HashSet<(int, int)>();
            for (int bx = Math.Max(0, ask.X - _range) / _block; bx <= (ask.X + _range) / _block; bx++)
                for (int by = Math.Max(0, ask.Y - _range) / _block; by <= (ask.Y + _range) / _block; by++)
                    near.Add((bx, by));
            NewShowNearMapRt rt = new NewShowNearMapRt
            {
                Rt = 1,
                Lands = _lands.Values.Where(l => near.Contains((l.GridX, l.GridY)) && !sent.Contains((l.GridX, l.GridY))).ToList(),
                RemoveXY = sent.Where(b => !near.Contains(b)).Select(b => new RemoveXY { X = b.Item1, Y = b.Item2 }).ToList(),
                WalkRobots = new List<WalkRobot>(),
                WalkInfos = _marches.Values.Where(m => near.Contains(Block(m.StartX, m.StartY)) || near.Contains(Block(m.GotoX, m.GotoY))).ToList(),
            };
            sent.Clear();
            sent.UnionWith(near);
            Console.WriteLine("[server] map around " + ask.X + "," + ask.Y + (ask.IsForce == 1 ? " (forced)" : "") + ": " + rt.Lands.Count
                + " lands, " + rt.RemoveXY.Count + " blocks removed, " + rt.WalkInfos.Count + " marches");
            from.Send(ShowNearMapId, seq, NewShowNearMapRt.SerializeToBytes(rt));
        }

        // owner X Y PLAYER: the land passes to the player (a city's lord, a resource's gatherer, a wonder's holder; open
        // ground becomes the player's for an hour).
        string Owner(string[] a)
        {
            int x = int.Parse(a[0]), y = int.Parse(a[1]);
            long id = long.Parse(a[2]);
            JsonNode p = _players[id];
            long alliance = (long)p["alliance"];
            NewEveryLandInfo land = LandAt(x, y);
            if (land == null) land = Put(Tile(x, y, 0, l => l.BelongInfo = new BelongLandInfo
            {
                PlayerId = id, PlayerName = (string)p["name"], AllianceShortName = Short(alliance), BelongOverTime = Now() + BelongSeconds,
            }));
            else if (land.CastleInfo != null) land.CastleInfo = Castle(id, land.CastleInfo.Lv, land.CastleInfo.CurrentPos);
            else if (land.ResInfo != null) { land.ResInfo.PlayerId = id; land.ResInfo.AllianceId = alliance; land.ResInfo.ForceState = GatherState; }
            else if (land.WonderInfo != null)
            {
                land.WonderInfo.PlayerId = id;
                land.WonderInfo.PlayerName = (string)p["name"];
                land.WonderInfo.AllianceId = alliance;
                land.WonderInfo.AllianceName = alliance > 0 ? (string)_alliances[alliance]["name"] : "";
                land.WonderInfo.AllianceShortName = Short(alliance);
            }
            else if (land.BelongInfo != null) { land.BelongInfo.PlayerId = id; land.BelongInfo.PlayerName = (string)p["name"]; land.BelongInfo.AllianceShortName = Short(alliance); }
            else return "the land at " + x + "," + y + " has no owner";
            return PushLands(new UpdateLandBelong { Lands = new List<NewEveryLandInfo> { land }, Dels = new List<CellPoint>() }, "land " + x + "," + y + " now " + p["name"]);
        }

        // clear X Y: the land is gone (a city moved, a resource used up).
        string Clear(string[] a)
        {
            int x = int.Parse(a[0]), y = int.Parse(a[1]);
            if (!_lands.Remove((x, y))) return "no land at " + x + "," + y;
            return PushLands(new UpdateLandBelong { Lands = new List<NewEveryLandInfo>(), Dels = new List<CellPoint> { new CellPoint { X = x, Y = y } } }, "land " + x + "," + y + " cleared");
        }

        // mapref: every client drops its map; the next map request is answered in full.
        string Refresh(string[] a)
        {
            _sent.Clear();
            _tcp.Push(BigMapRefId, BigMapRef.SerializeToBytes(new BigMapRef()));
            return "pushed BigMapRef (" + BigMapRefId + ") to " + _tcp.Sessions.Count + " session(s)";
        }

        // march FX FY TX TY SECONDS [PLAYER]: a march sets out (the player by default); its id is answered.
        string March(string[] a)
        {
            long id = a.Length > 5 ? long.Parse(a[5]) : (long)_tcp.World["playerId"];
            JsonNode p = _players[id];
            long alliance = (long)p["alliance"];
            int tx = int.Parse(a[2]), ty = int.Parse(a[3]);
            NewEveryLandInfo target = LandAt(tx, ty);
            WalkRobot m = new WalkRobot
            {
                WalkOnlyId = ++_lastMarch, GroupId = _lastMarch, PlayerId = id, PlayerName = (string)p["name"], AllianceId = alliance, AllianceShortName = Short(alliance),
                TargetAllianceId = target?.CastleInfo?.AllianceId ?? target?.ResInfo?.AllianceId ?? 0, TargetPlayerName = target?.CastleInfo?.PlayerName ?? "",
                TargetPlayerShortName = target?.CastleInfo?.AllianceShortName ?? "", CellType = target?.CellType ?? 0, GoRunType = 3, RunType = 1,
            };
            Walk(m, int.Parse(a[0]), int.Parse(a[1]), tx, ty, int.Parse(a[4]));
            m.InitialWalkTime = int.Parse(a[4]);
            _marches[m.WalkOnlyId] = m;
            _tcp.Push(WalkRobotShowId, WalkRobotShow.SerializeToBytes(new WalkRobotShow { ShowTye = ShowAdd, WalkRobots = m }));
            return "march " + m.WalkOnlyId + " of " + p["name"] + " from " + a[0] + "," + a[1] + " to " + tx + "," + ty + ": pushed WalkRobotShow (" + WalkRobotShowId + ")";
        }

        // turn ID TX TY SECONDS: the march turns, from where it is now, to another tile.
        string Turn(string[] a)
        {
            WalkRobot m;
            if (!_marches.TryGetValue(long.Parse(a[0]), out m)) return "no march " + a[0];
            double done = Math.Clamp((Now() * 1000.0 - m.StartTime) / (m.OverTime - m.StartTime), 0, 1);
            int x = (int)Math.Round(m.StartX + (m.GotoX - m.StartX) * done), y = (int)Math.Round(m.StartY + (m.GotoY - m.StartY) * done);
            Walk(m, x, y, int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]));
            _tcp.Push(WalkRobotUpdateId, WalkRobotUpdate.SerializeToBytes(new WalkRobotUpdate { WalkRobots = new List<WalkRobot> { m } }));
            return "march " + m.WalkOnlyId + " turns at " + x + "," + y + " to " + a[1] + "," + a[2] + ": pushed WalkRobotUpdate (" + WalkRobotUpdateId + ")";
        }

        // recall ID: the march is over and leaves the map.
        string Recall(string[] a)
        {
            WalkRobot m;
            if (!_marches.TryGetValue(long.Parse(a[0]), out m)) return "no march " + a[0];
            _marches.Remove(m.WalkOnlyId);
            _tcp.Push(WalkRobotShowId, WalkRobotShow.SerializeToBytes(new WalkRobotShow { ShowTye = ShowDel, WalkRobots = m }));
            return "march " + m.WalkOnlyId + " removed: pushed WalkRobotShow (" + WalkRobotShowId + ")";
        }

        // hit X Y DAMAGE: the boss there loses hit points; the land is sent again with what it has left, or cleared at 0.
        string Hit(string[] a)
        {
            int x = int.Parse(a[0]), y = int.Parse(a[1]), damage = int.Parse(a[2]);
            NewEveryLandInfo land = LandAt(x, y);
            if (land?.BossLandInfo == null) return "no boss at " + x + "," + y;
            BossLandInfo boss = land.BossLandInfo;
            damage = Math.Min(damage, boss.BossHp);
            boss.BossHp -= damage;
            _tcp.Push(MonsterDamageId, MonsterDamageInfo.SerializeToBytes(new MonsterDamageInfo { PosX = x, PosY = y, BossId = boss.BossId, CostHp = damage }));
            if (boss.BossHp > 0) return PushLands(new UpdateLandBelong { Lands = new List<NewEveryLandInfo> { land }, Dels = new List<CellPoint>() }, "boss " + boss.BossId + " at " + x + "," + y + " lost " + damage + ", " + boss.BossHp + " left");
            _lands.Remove((x, y));
            return PushLands(new UpdateLandBelong { Lands = new List<NewEveryLandInfo>(), Dels = new List<CellPoint> { new CellPoint { X = x, Y = y } } }, "boss " + boss.BossId + " at " + x + "," + y + " killed");
        }

        string PushLands(UpdateLandBelong update, string what)
        {
            _tcp.Push(UpdateLandBelongId, UpdateLandBelong.SerializeToBytes(update));
            return what + ": pushed UpdateLandBelong (" + UpdateLandBelongId + ") to " + _tcp.Sessions.Count + " session(s)";
        }

        NewEveryLandInfo Land(JsonNode l)
        {
            int x = (int)l["x"], y = (int)l["y"];
            JsonNode c = l["city"], r = l["res"], b = l["boss"], relic = l["relic"], w = l["wonder"];
            if (c != null) return City(x, y, (long)c["player"], (int)c["lv"], (int?)c["title"] ?? 0);
            if (r != null) return Tile(x, y, MapDefine.MapTypeRes, t => t.ResInfo = new ResLandInfo { ResType = (int)r["type"], Lv = (int)r["lv"], ResNum = (int)r["num"] });
            if (b != null) return Tile(x, y, MapDefine.MapTypeWorldBoss, t => t.BossLandInfo = new BossLandInfo { BossId = (int)b["id"], BossHp = (int)b["hp"], DisappearTime = Now() + 60 * (int)b["minutes"] });
            if (relic != null) return Tile(x, y, MapDefine.MapTypeRelic, t => t.RelicInfo = new RelicLandInfo { RelicId = (int)relic["id"] });
            if (w != null) return Tile(x, y, MapDefine.MapTypeWonder, t => t.WonderInfo = new WonderLandInfo { WonderStatus = (int)w["status"], PlayerName = "", AllianceName = "", AllianceShortName = "" });
            throw new FormatException("land at " + x + "," + y + " of no kind");
        }

        NewEveryLandInfo City(int x, int y, long player, int lv, int title)
        {
            return Tile(x, y, MapDefine.MapTypeCity, t => t.CastleInfo = Castle(player, lv, title));
        }

        CastleLandInfo Castle(long player, int lv, int title)
        {
            long alliance = (long)_players[player]["alliance"];
            return new CastleLandInfo
            {
                PlayerId = player, PlayerName = (string)_players[player]["name"], AllianceId = alliance, AllianceName = alliance > 0 ? (string)_alliances[alliance]["name"] : "",
                AllianceShortName = Short(alliance), Lv = lv, CurrentPos = title,
            };
        }

        NewEveryLandInfo Tile(int x, int y, int cellType, Action<NewEveryLandInfo> fill)
        {
            NewEveryLandInfo land = new NewEveryLandInfo { X = x, Y = y, GridX = x / _block, GridY = y / _block, CellType = cellType };
            fill(land);
            return land;
        }

        NewEveryLandInfo Put(NewEveryLandInfo land) { _lands[(land.X, land.Y)] = land; return land; }

        string Short(long alliance) { return alliance > 0 ? (string)_alliances[alliance]["short"] : ""; }

        (int, int) Block(int x, int y) { return (x / _block, y / _block); }

        static void Walk(WalkRobot m, int fx, int fy, int tx, int ty, int seconds)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            m.StartX = fx; m.StartY = fy; m.GotoX = tx; m.GotoY = ty;
            m.StartTime = now;
            m.OverTime = now + seconds * 1000L;
            m.CurrentSpeed = (float)(Math.Sqrt((tx - fx) * (tx - fx) + (ty - fy) * (ty - fy)) / seconds);
        }

        static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }
}
