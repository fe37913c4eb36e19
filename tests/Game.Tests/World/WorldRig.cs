using System;
using System.Collections.Generic;
using System.Linq;
using BitBenderGames;
using GameServer;
using Game.Tests.Boot;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    // The world jobs start the whole game (engine, singletons, UI root), so they run one at a time.
    [CollectionDefinition("WorldRun", DisableParallelization = true)]
    public class WorldRunCollection
    {
    }

    /// <summary>
    /// The player's start after login: BootRig's boot (the server stand-in on free ports of 127.0.0.1), the Enter button
    /// clicked and the city stage entered.
    /// </summary>
    internal sealed class WorldRig : IDisposable
    {
        public readonly BootRig Boot = new BootRig();

        /// <summary>The server's socket side: its typed commands, what came in.</summary>
        public TcpPart Server { get { return Boot.Tcp; } }

        public WorldRig()
        {
            Assert.True(Boot.EnterGame(() => Singleton<GameStageMachine>.Instance.GetCurStageType == GameStageType.City));
        }

        /// <summary>A line of Lua, as the player types it.</summary>
        public string Lua(string chunk) { return Boot.Input("lua " + chunk); }

        /// <summary>Runs frames until done() holds; false after 10 s.</summary>
        public bool RunUntil(Func<bool> done) { return Boot.RunUntil(done); }

        /// <summary>Enters the world from the city as the game's Lua does, and waits until its map is shown.</summary>
        public void EnterWorld()
        {
            Lua("CS.GameLuaCaller.ChangeStage(CS.GameStageType.World)");
            Assert.True(RunUntil(() => WorldShown() && Singleton<WorldObjsMgr>.Instance.MapCities.Count > 0));
        }

        /// <summary>How many frames of a message id came in from the client.</summary>
        public int Asked(int msgId) { lock (Server) return Server.Received.Count(r => r.id == msgId); }

        /// <summary>The body of the last frame of a message id that came in from the client.</summary>
        public byte[] LastAsked(int msgId) { lock (Server) return Server.Received.Last(r => r.id == msgId).body; }

        /// <summary>The world stage has loaded and its last map request is answered and drawn.</summary>
        public static bool WorldShown()
        {
            GameStageBase stage = Singleton<GameStageMachine>.Instance.GetCurStage();
            return stage is WorldStage && stage.IsLoadSceneDone && !Singleton<CacheMgr>.Instance.BigMap.IsReqMapData
                && Drawn(Singleton<WorldObjsMgr>.Instance.MapCities.Values) && Drawn(Singleton<WorldObjsMgr>.Instance.MapRes.Values)
                && Drawn(Singleton<WorldObjsMgr>.Instance.MapMonsters.Values) && Drawn(Singleton<WorldObjsMgr>.Instance.MapRelics.Values)
                && Drawn(Singleton<WorldObjsMgr>.Instance.MapWonders.Values) && Drawn(Singleton<WorldObjsMgr>.Instance.MapMarchs.Values);
        }

        static bool Drawn(IEnumerable<WorldObjectBase> objects) { return objects.All(o => o.ObjTrans != null); }

        public void Dispose()
        {
            Boot.Dispose();
        }
    }
}
