// Stand-in for the game server's battle reports: the mails (450), a report's details (104), hero fight reports (105), arena fights (720) and instance fights (1471), answered from its report store (<data>/Server/reports.json) and the reports the client sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Client2server;

namespace GameServer
{
    /// <summary>
    /// The store: "mails" (MailInfo by property name), "reports" (each with its ReportId and ReportType, and either
    /// "SlgReport", the siege report as the client reads it, or "HeroFightReport", the rounds of a hero fight; an arena
    /// report also names its defender, DefPlayerId and DefRank) and "arenaRank", the player's rank in the arena. The
    /// hero fight reports the client sends with an instance fight join the reports, under the next free id.
    /// </summary>
    public static class ReportPart
    {
        const int AllMails = 450, DetailFightInfo = 104, HeroFightReportId = 105, JjcFight = 720, InstanceFight = 1471;
        // A hero fight round's FightResult when the attacker (left, red) won.
        const int RedWin = 2;

        public static void Register(TcpPart tcp, string data)
        {
            JsonObject store = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(data, "Server", "reports.json")));
            JsonArray reports = (JsonArray)store["reports"];

            tcp.On(AllMails, (from, seq, body) =>
            {
                AllMails ask = Client2server.AllMails.Deserialize(body);
                List<MailInfo> mails = store["mails"].AsArray().Select(m => m.Deserialize<MailInfo>()).Where(m => ask.MailType == 0 || m.Type == ask.MailType).ToList();
                from.Send(AllMails, seq, AllMailsRt.SerializeToBytes(new AllMailsRt { Rt = 1, MailInfo = mails }));
            });

            tcp.On(DetailFightInfo, (from, seq, body) =>
            {
                GetDetailFightInfo ask = GetDetailFightInfo.Deserialize(body);
                JsonNode report = reports.FirstOrDefault(r => (long)r["ReportId"] == ask.ReportId);
                GetDetailFightInfoRt rt = new GetDetailFightInfoRt { Rt = report != null ? 1 : 0, ReportId = ask.ReportId };
                if (report != null)
                {
                    rt.ReportType = (int)report["ReportType"];
                    rt.SoliderFightReport = report["SlgReport"]?.ToJsonString() ?? "";
                    rt.HeroFightReport = Rounds(report);
                }
                from.Send(DetailFightInfo, seq, GetDetailFightInfoRt.SerializeToBytes(rt));
            });

            // The rounds asked for are those of the latest hero fight the store holds.
            tcp.On(HeroFightReportId, (from, seq, body) =>
            {
                JsonNode report = reports.LastOrDefault(r => r["HeroFightReport"] != null);
                GetHeroFightReportRt rt = new GetHeroFightReportRt { Rt = report != null ? 1 : 0, Report = report != null ? Rounds(report) : new List<HeroFightReport>() };
                from.Send(HeroFightReportId, seq, GetHeroFightReportRt.SerializeToBytes(rt));
            });

            // The fight against the arena's defender is the stored one; a win takes the defender's rank.
            tcp.On(JjcFight, (from, seq, body) =>
            {
                JjcFight ask = Client2server.JjcFight.Deserialize(body);
                JsonNode report = reports.FirstOrDefault(r => r["DefPlayerId"] != null && (long)r["DefPlayerId"] == ask.DefPlayerId);
                JjcFightRt rt = new JjcFightRt { Rt = report != null ? 1 : 0, OldRank = (int)store["arenaRank"], NowRank = (int)store["arenaRank"] };
                if (report != null)
                {
                    rt.Report = Rounds(report);
                    bool win = rt.Report.Last().FightResult == RedWin;
                    rt.FightResult = win ? 1 : 2;
                    if (win && (int)report["DefRank"] < rt.OldRank) store["arenaRank"] = rt.NowRank = (int)report["DefRank"];
                    rt.HeroInfos = Heroes(rt.Report);
                }
                from.Send(JjcFight, seq, JjcFightRt.SerializeToBytes(rt));
            });

            // The client fought an instance floor itself: its rounds are stored, and the reply gives a star for each round won.
            tcp.On(InstanceFight, (from, seq, body) =>
            {
                InstanceFight fight = Client2server.InstanceFight.Deserialize(body);
                long id = reports.Max(r => (long)r["ReportId"]) + 1;
                reports.Add(new JsonObject { ["ReportId"] = id, ["ReportType"] = 0, ["FloorId"] = fight.FloorId, ["HeroFightReport"] = JsonSerializer.SerializeToNode(fight.Report) });
                Console.WriteLine("[server] instance fight: floor " + fight.FloorId + ", result " + fight.FightResult + ", " + fight.Report.Count + " round(s) stored as report " + id);
                InstanceFightRt rt = new InstanceFightRt
                {
                    Rt = 1,
                    FloorId = fight.FloorId,
                    FightResult = fight.FightResult,
                    MeetCondition = fight.Report.Where(r => r.FightResult == RedWin).Select(r => 1).ToList(),
                    Reward = "",
                    HeroInfos = Heroes(fight.Report),
                };
                from.Send(InstanceFight, seq, InstanceFightRt.SerializeToBytes(rt));
            });
        }

        static List<HeroFightReport> Rounds(JsonNode report) { return report["HeroFightReport"]?.Deserialize<List<HeroFightReport>>(); }

        // The attacker's heroes (side 0) as the first round starts: proto id 20, level 26, star 35, awakening 36.
        static List<HeroInfoForReport> Heroes(List<HeroFightReport> rounds)
        {
            return rounds.Take(1).SelectMany(r => r.Entitys).Select(e => e.IntPropertys.ToDictionary(p => p.PropertyType, p => (int)p.PropertyValue))
                .Where(p => p.GetValueOrDefault(24) == 0)
                .Select(p => new HeroInfoForReport { ProtoId = p.GetValueOrDefault(20), Lv = p.GetValueOrDefault(26), StarLv = p.GetValueOrDefault(35), Grade = p.GetValueOrDefault(36) }).ToList();
        }
    }
}
