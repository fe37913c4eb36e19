using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Client2server;
using Game.Tests.Boot;
using game.main;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The battles as the game starts them, from the player's start: the start panel, the login, then a line of Lua
    /// (GameLuaCaller) or a report the server stand-in sends, through BattleReportModule, the Battle stage and
    /// ServerLogic, HeroLogic or SlgLogic, on the shipped tables.
    /// </summary>
    [Collection("Boot")]
    public class BattleJobTests
    {
        // Floor 1 of the tutorial instance (battle type 2): the knight (unique skill 101) and the archer against a bandit,
        // then against a bandit and his chief.
        const string TwoRounds = "{battleType=2, ranSeed=7, floorId=1, defNum=2, atkHeros={{heroProtoId=1001,lv=5,advLv=1,awake=1,skill1=101," +
            "heroEquipVos={{heroTrophiesId=1,advLv=1}}},{heroProtoId=1002,lv=5,advLv=1,awake=0}}, defHeros={defTeam1={{heroProtoId=2001,lv=3}}," +
            " defTeam2={{heroProtoId=2001,lv=3},{heroProtoId=2002,lv=4}}}}";

        static ServerLogic Server { get { return MonoBehaviourSingleton<ServerLogic>.Instance; } }
        static HeroLogic Hero { get { return MonoBehaviourSingleton<HeroLogic>.Instance; } }
        static BattleReportModule Reports { get { return Singleton<ModuleMgr>.Instance.BatReport; } }

        static BootRig LoggedIn()
        {
            BootRig rig = new BootRig();
            Assert.True(rig.EnterGame(() => GameFramework.NetworkManager.LoginState == 3 && Singleton<GameStageMachine>.Instance.GetCurStageType == GameStageType.City));
            return rig;
        }

        /// <summary>
        /// Runs the test from the player's start (logged in) with what only the siege scene holds, engine scenes being
        /// unwritten: made here as it holds it. The scene SlgBattle has the camera rig, the model root and the wall that
        /// SlgLogic and CameraAgent find by name. The scene is blank again afterwards.
        /// </summary>
        static void WithBattleArt(Action<BootRig> test)
        {
            PlayerLoop.RegisterScene("SlgBattle", () =>
            {
                GameObject rig = new GameObject("CameraParent");
                GameObject camera = new GameObject("Camera");
                camera.transform.SetParent(rig.transform);
                camera.AddComponent<Camera>();
                new GameObject("ModelRoot").AddComponent<Animation>();
                new GameObject("BgRoot");
                new GameObject("Wall");
            });
            try
            {
                using (BootRig rig = LoggedIn())
                {
                    test(rig);
                }
            }
            finally { PlayerLoop.RegisterScene("SlgBattle", () => { }); }
        }

        /// <summary>Runs frames of 0.05 s until done() holds; false after 30 s of real time.</summary>
        static bool Until(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 30000)
            {
                PlayerLoop.RunFrame(0.05f);
                if (done()) return true;
                System.Threading.Thread.Sleep(1);
            }
            return false;
        }

        static bool Fighting() { return Hero != null && Hero.DoActioning; }

        static IEnumerable<FightRecord> Records(int behaviour) { return Server.Record.Where(r => r.Request.BehaviorType == behaviour); }

        static long Property(FightRecord record, int type) { return record.Request.IntPropertys.Single(p => p.PropertyType == type).PropertyValue; }

        // The round's result (300) once BattleCore has finished it (LogFightFinish, 114).
        static int? Finish() { return Records(114).Select(r => (int?)Property(r, 300)).SingleOrDefault(); }

        static byte[] Received(BootRig rig, int id)
        {
            lock (rig.Tcp) return rig.Tcp.Received.Where(r => r.id == id).Select(r => r.body).LastOrDefault();
        }

        static string Send(BootRig rig, int id, string message, string fields = "")
        {
            return rig.Input("lua m = CS.Client2server." + message + "() " + fields + " return CS.ComLuaCaller.SendMsg(" + id + ", CS.Client2server." + message + ".SerializeToBytes(m))");
        }

        [Fact]
        public void A_client_fight_runs_its_rounds_in_BattleCore_and_sends_the_instance_fight_with_a_report_a_round()
        {
            WithBattleArt(rig =>
            {
                rig.Input("lua CS.GameLuaCaller.ClientFight(" + TwoRounds + ")");
                // HeroLogic plays each round as BattleCore runs it, and at its end (LogFightFinish) goes on to the next; after
                // the last the result goes to the server.
                Assert.True(Until(() => Received(rig, 1471) != null));
                Assert.True(Server.IsOver);
                InstanceFight sent = InstanceFight.Deserialize(Received(rig, 1471));
                Assert.Equal((1, 2), (sent.FloorId, sent.Report.Count));
                // Each round's report ends with its result, logged once; the fight's result is the last round's.
                int[] results = sent.Report.Select(r => (int)Property(r.Records.Last(), 300)).ToArray();
                Assert.All(sent.Report, r => Assert.Single(r.Records, x => x.Request.BehaviorType == 114));
                Assert.Equal(results, sent.Report.Select(r => r.FightResult));
                Assert.Equal(results[1], sent.FightResult);
                // Round 2 starts with the attackers as round 1 left them.
                long KnightHp(HeroFightReport r) => r.Entitys.First().IntPropertys.Single(p => p.PropertyType == 50).PropertyValue;
                Assert.True(KnightHp(sent.Report[1]) < KnightHp(sent.Report[0]));

                // The server's reply (InstanceFightRt) shows the result on the hero fight's UI: won (9) or lost (19).
                string shown = results[1] == 2 ? "9" : "19";
                Assert.True(Until(() => rig.Input("lua return BattleEvents['503_" + shown + "']").StartsWith("[lua] " + shown + "_")));

                // The answered floor can be fought again as it was (PlayHeroFight 2: Play1471Fight).
                BattleVo fought = Reports.GetPlayingVO();
                List<FightRecord> last = Server.Record;
                rig.Input("lua CS.GameLuaCaller.PlayHeroFight(2, 1)");
                Assert.True(Until(() => Fighting() && Server.Record != last && Server.Round == 1));
                Assert.Same(fought, Reports.GetPlayingVO());
            });
        }

        [Fact]
        public void The_unique_skill_waits_for_its_morale_and_a_reset_starts_the_fight_again()
        {
            WithBattleArt(rig =>
            {
                rig.Input("lua CS.GameLuaCaller.ClientFight({battleType=2, ranSeed=3, floorId=1, defNum=1, atkHeros={{heroProtoId=1001,lv=5,advLv=1,awake=1,skill1=101}}, defHeros={defTeam1={{heroProtoId=2002,lv=6}}}})");
                Assert.True(Until(Fighting));
                // The floor's base morale (50) is below the skill's cost (100): the click fails (LogLaunchUniqueSkillFailed, 117).
                rig.Input("lua CS.GameLuaCaller.TryDoBigSkill(1)");
                Assert.Single(Records(117));
                // A hit adds 50: the next click casts it (LogSingSkill, 106).
                Assert.True(Until(() => Server.GetRoundEntitys(1)[0].IntPropertys.Single(p => p.PropertyType == 51).PropertyValue >= 100));
                rig.Input("lua CS.GameLuaCaller.TryDoBigSkill(1)");
                Assert.Equal(101, Property(Records(106).Single(r => r.SenderId == 1), 206));
                // Its effect (1: three times the attack) hits the defender at once.
                Assert.True(Property(Records(109).Single(r => r.SenderId == 1), 200) > 300);

                rig.Input("lua CS.GameLuaCaller.RestHeroFight()");
                Assert.Equal(1, Server.Round);
                Assert.Empty(Records(106));
                Assert.False(Hero.DoActioning);
                Assert.True(Until(Fighting));
            });
        }

        [Fact]
        public void The_guide_hero_fight_replays_its_report_to_its_end()
        {
            WithBattleArt(rig =>
            {
                // Text/heroFightGuideJson: GetHeroFightReportRt as protobuf, built from its text source.
                rig.Input("lua CS.GameLuaCaller.PlayGuideHeroFight(nil)");
                Assert.True(Until(Fighting));
                BattleVo vo = Reports.GetPlayingVO();
                Assert.False(vo.isClient);
                Assert.Equal((1, 1), (Server.Round, Server.MaxRound));
                Assert.Same(vo.HeroReport[0].Records, Server.Record);
                Assert.Equal("[lua] 5_1_1", rig.Input("lua return BattleEvents['503_5']"));
                // The defender (2) falls; the round's end closes the fight: a replay (battle type 4) closes its panels and
                // goes back to the city.
                Assert.True(Until(() => Singleton<GameStageMachine>.Instance.GetCurStageType == GameStageType.City));
                Assert.Equal(2, Server.RoundFightResult);
                Assert.Equal("[lua] 20", rig.Input("lua return BattleEvents['503_20']"));
            });
        }

        static SlgLogic Slg { get { return MonoBehaviourSingleton<SlgLogic>.Instance; } }

        /// <summary>Lets soldiers of the side and army type fall, as the troops do, while the budget allows; how many fell.</summary>
        static int Spend(bool left, int armyType)
        {
            int n = 0;
            for (; Slg.TryDead(left, armyType); n++) Slg.DoDead(left, armyType);
            return n;
        }

        [Fact]
        public void The_guide_siege_plays_its_planned_casualties_to_its_result_table()
        {
            WithBattleArt(rig =>
            {
                rig.Input("lua Seen = {} AddGameEventListener(505, function(text) Seen[#Seen + 1] = text end)");
                // Text/slgGuideJson: the attacker (left, 1300 men) wins against 800; no wall.
                // The soldiers draw on the engine's random: a seed that ends in the push (PushOverDo, MoveToEnd).
                UnityEngine.Random.InitState(2);
                rig.Input("lua CS.GameLuaCaller.PlayGuideJson()");
                Assert.True(Until(() => rig.Input("lua return ShownUI.SlgResult ~= nil") == "[lua] True"));
                Assert.True(Slg.LeftWin && Slg.Over);
                Assert.False(Slg.HaveWall);
                Assert.Equal("[lua] 1\t320\t800\tTrue\t1", rig.Input("lua local t = ShownUI.SlgResult return t.result, t.leftLossNum, t.rightLossNum, t.isCage, t.lordProtoId"));
                // Men fall only as the plan allows: each side's counter (FreshSLGNum) went down, never below its after-fight
                // strength (980 and 0).
                string[] counters = rig.Input("lua local l, r for _, t in ipairs(Seen) do if t:find('^4_1_') then l = t elseif t:find('^4_0_') then r = t end end return l, r").Substring(6).Split('\t');
                Assert.InRange(int.Parse(counters[0].Substring(4)), 980, 1299);
                Assert.InRange(int.Parse(counters[1].Substring(4)), 0, 799);
            });
        }

        [Fact]
        public void A_siege_against_no_troops_ends_at_once_with_its_result_table()
        {
            WithBattleArt(rig =>
            {
                rig.Input("lua CS.GameLuaCaller.PlaySlg('{\"fightResult\":2,\"atkFightPlayerInfo\":{\"playerName\":\"Lord\",\"allianceName\":\"Dawn\"}," +
                    "\"defFightPlayerInfo\":{\"playerName\":\"Raider\",\"allianceName\":\"Dusk\"},\"soliderForceInfo\":[{\"leftOrRight\":0,\"protoId\":102," +
                    "\"bingliBeforeFight\":500,\"bingliAfterFight\":400}],\"heroForceInfo\":[{\"leftOrRight\":0,\"protoId\":1,\"king\":true}," +
                    "{\"leftOrRight\":1,\"protoId\":4,\"king\":true}]}')");
                Assert.True(Until(() => rig.Input("lua return ShownUI.SlgResult ~= nil") == "[lua] True"));
                // Seen from the right (ViewSide 1); the defender's king is caged, none of his men being left; the lord
                // shown is the attacker's king.
                Assert.Equal("[lua] 1\t100\t0\tTrue\t1", rig.Input("lua local t = ShownUI.SlgResult return t.result, t.leftLossNum, t.rightLossNum, t.isCage, t.lordProtoId"));
                Assert.True(Slg.Over);
                Assert.Equal(2, Spend(true, 1));
            });
        }

        [Fact]
        public void Report_messages_are_kept_by_the_report_module_and_played()
        {
            WithBattleArt(rig =>
            {
                Send(rig, 450, "AllMails");
                var mails = (System.Collections.IDictionary)typeof(BattleReportModule).GetField("dicMailInfo_450", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Reports);
                Assert.True(Until(() => mails.Count == 2));

                // Report 1: a siege the player (10001) defended, seen from the defender's side.
                Send(rig, 104, "GetDetailFightInfo", "m.ReportId = 1");
                Assert.True(Until(() => Reports.GetPlayingVO() != null));
                BattleVo siege = Reports.GetPlayingVO();
                Assert.Equal((BattleReportModule.BattleType.Slg, 1002, 2), (siege.BType, siege.SceneVo.id, siege.ViewSide));

                // The arena fight against the stored defender: lost in round 2, the rank stays.
                Send(rig, 720, "JjcFight", "m.DefPlayerId = 20002 m.DefRank = 3");
                Assert.True(Until(() => Reports.GetPlayingVO() != siege && Fighting()));
                BattleVo arena = Reports.GetPlayingVO();
                Assert.Equal((2, 2, 12, 12), (arena.HeroReport.Count, arena.ResultUIData.result, arena.ResultUIData.nowRank, arena.ResultUIData.lastRank));
                Assert.Equal(1001, arena.ResultUIData.heros.Single().protoId);

                // Asked again, the siege plays from the module's store.
                Send(rig, 104, "GetDetailFightInfo", "m.ReportId = 1");
                Assert.True(Until(() => Reports.GetPlayingVO() == siege));

                // A hero fight report (105) plays in the scene SendMsg105 named.
                rig.Input("lua CS.GameLuaCaller.SendMsg105({sceneId=2001})");
                Send(rig, 105, "GetHeroFightReport");
                Assert.True(Until(() => Reports.GetPlayingVO() != siege && Fighting()));
                Assert.Equal(arena.HeroReport.Select(r => r.Records.Count), Reports.GetPlayingVO().HeroReport.Select(r => r.Records.Count));
                Assert.Equal(2, Server.MaxRound);
            });
        }

        /// <summary>A client battle started on ServerLogic as BattleStage starts it, from the battle table given in Lua.</summary>
        static ServerLogic Client(string battle)
        {
            XLua.LuaFunction load = Singleton<LuaMgr>.Instance.GetFuncByName<XLua.LuaFunction>("load");
            BattleVo vo = ScriptableObject.CreateInstance<BattleVo>();
            vo.luaInitData = (XLua.LuaTable)((XLua.LuaFunction)load.Call("return " + battle, "=battle")[0]).Call()[0];
            vo.isClient = true;
            vo.battleType = vo.luaInitData.Get<int>("battleType");
            vo.ranSeed = vo.luaInitData.Get<int>("ranSeed");
            ServerLogic logic = MonoBehaviourSingleton<ServerLogic>.CreateInstance();
            logic.Init(vo);
            return logic;
        }

        static string Dump(ServerLogic logic)
        {
            return string.Join("\n", logic.Record.Select(r => r.Frame + " " + r.SenderId + ">" + r.ReceiverId + " " + r.Request.BehaviorType + " " +
                string.Join(",", r.Request.IntPropertys.Select(p => p.PropertyType + "=" + p.PropertyValue))));
        }

        [Fact]
        public void Client_rounds_roll_by_the_battles_seed_and_each_runs_on_its_own_clock()
        {
            using (BootRig rig = new BootRig())
            {
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
                string Round1(int seed)
                {
                    ServerLogic logic = Client(TwoRounds.Replace("ranSeed=7", "ranSeed=" + seed));
                    logic.UpdateLogic(30f);
                    return Dump(logic);
                }
                Assert.Equal(Round1(7), Round1(7));
                Assert.NotEqual(Round1(7), Round1(8));
                // A later battle fields its own attackers: two knights now.
                IEnumerable<long> Attackers(ServerLogic l) => l.GetRoundEntitys(1).Select(e => e.IntPropertys.ToDictionary(p => p.PropertyType, p => p.PropertyValue))
                    .Where(p => p[24] == 0).Select(p => p[20]);
                Assert.Equal(new long[] { 1001, 1001 }, Attackers(Client(TwoRounds.Replace("heroProtoId=1002", "heroProtoId=1001"))));
                // The units that appear, for HeroLogic to load: every hero of every team; in a report, each entity with a
                // unit type (22), under its own id (20).
                Assert.Equal(new[] { 1001, 1002, 2001, 2001, 2002 }, Client(TwoRounds).GetAllAppearUnitBaseId());
                FightEntity Unit(params (int type, long value)[] p) => new FightEntity { IntPropertys = p.Select(x => new IntProperty { PropertyType = x.type, PropertyValue = x.value }).ToList() };
                BattleVo report = ScriptableObject.CreateInstance<BattleVo>();
                report.HeroReport = new List<HeroFightReport> { new HeroFightReport { Entitys = new List<FightEntity> { Unit((22, 1), (20, 1001)), Unit((20, 2001)) } } };
                ServerLogic replay = MonoBehaviourSingleton<ServerLogic>.CreateInstance();
                replay.Init(report);
                Assert.Equal(new[] { 1001 }, replay.GetAllAppearUnitBaseId());

                ServerLogic two = Client(TwoRounds);
                two.UpdateLogic(30f);
                two.NextRound(Finish().Value);
                // Half a second on the next round's clock: its first five ticks.
                two.UpdateLogic(0.5f);
                Assert.NotEmpty(two.Record);
                Assert.InRange(two.Record.Max(r => r.Frame), 1, 5);
            }
        }
    }
}
