using System.Linq;
using Client2server;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("WorldRun")]
    public class WorldJobTests
    {
        static BigMapCache Map => Singleton<CacheMgr>.Instance.BigMap;
        static WorldObjsMgr Objects => Singleton<WorldObjsMgr>.Instance;
        static int Tile(int x, int y) => MapUtil.GetTileId(x, y);

        // ChangeStage(World) -> WorldStage: the map layers, the view drawn around the player's city -> 110 -> the lands
        // cached and their objects queued and drawn -> BackStage to the city.
        [Fact]
        public void The_world_is_entered_filled_from_the_server_and_left()
        {
            using (WorldRig rig = new WorldRig())
            {
                rig.Lua("CS.GameLuaCaller.ChangeStage(CS.GameStageType.World)");
                Assert.True(rig.RunUntil(() => WorldRig.WorldShown() && Objects.MapCities.Count > 0));

                Assert.True(Singleton<LoaderHelper>.Instance.IsRead(LoaderHelper.LoaderType.BigMap));
                Assert.True(Singleton<WorldMgr>.Instance.IsInViewTile(Tile(256, 256)));
                // The last request: the view reset around the player's city, forced (the client dropped its lands).
                NewShowNearMap asked = NewShowNearMap.Deserialize(rig.LastAsked(110));
                Assert.Equal((256, 256, 1), (asked.X, asked.Y, asked.IsForce));
                Assert.Equal("Arlen", Map.GetNewTileData(new Vector2(247, 254)).CastleInfo.PlayerName);
                Assert.Equal(new[] { Tile(247, 254), Tile(254, 246), Tile(256, 256) }, Objects.MapCities.Keys.OrderBy(k => k));
                Assert.NotNull(Objects.MapRes[Tile(244, 250)].ObjTrans);
                Assert.NotNull(Objects.MapMonsters[Tile(250, 244)].ObjTrans);
                // The boss (1001) plays its idle frame on the shipped mapMonster prefab's ani child.
                Assert.Equal("idle", Objects.MapMonsters[Tile(250, 244)].ObjTrans.Find("ani").GetComponent<TpSheetUvComp>().PlayClipName);
                Assert.NotNull(Objects.MapRelics[Tile(252, 260)].ObjTrans);
                Assert.NotNull(Objects.MapWonders[Tile(260, 254)].ObjTrans);

                rig.Lua("CS.GameLuaCaller.BackStage()");
                Assert.Equal(GameStageType.City, Singleton<GameStageMachine>.Instance.GetCurStageType);
                Assert.Empty(Objects.MapCities);
                Assert.False(Singleton<WorldMgr>.Instance.IsInViewTile(Tile(256, 256)));
                Assert.Null(Map.GetNewTileData(new Vector2(247, 254)));
            }
        }

        // Each push changes the caches and what is drawn: a land changing owner (3014), a march shown, moved and removed
        // (3140, 3139, 3140), a boss's damage (3176, then its land again), and a map refresh (3171).
        [Fact]
        public void The_servers_pushes_change_the_caches_and_the_drawn_objects()
        {
            using (WorldRig rig = new WorldRig())
            {
                rig.EnterWorld();
                rig.Server.Run("owner 247 254 10001");
                Assert.True(rig.RunUntil(() => Map.GetNewTileData(new Vector2(247, 254)).CastleInfo.PlayerName == "Lord" && WorldRig.WorldShown()));
                WorldObjectCity taken = Objects.MapCities[Tile(247, 254)];
                Assert.Equal("Lord", taken.CastleInfo.PlayerName);
                Assert.Equal(50, taken.CastleInfo.AllianceId);

                rig.Server.Run("march 244 250 256 256 60 10002");
                Assert.True(rig.RunUntil(() => Objects.MapMarchs.ContainsKey(1) && WorldRig.WorldShown()));
                Assert.Equal(256, Troops.GetWalkData(1).GotoX);
                // Arlen's march on the player's city is hostile.
                Assert.Equal(MapDefine.LineColorEnemy, MarchControl.GetLineColor(Objects.MapMarchs[1].ServerData));
                // Its troop plays the enemy's frame on the shipped march prefab's first child.
                Assert.Equal("march_enemy", Objects.MapMarchs[1].ObjTrans.GetChild(0).GetComponent<TpSheetUvComp>().PlayClipName);
                rig.Server.Run("turn 1 250 244 30");
                Assert.True(rig.RunUntil(() => Objects.MapMarchs[1].ServerData.GotoX == 250));
                Assert.Equal(244, Troops.GetWalkData(1).GotoY);
                rig.Server.Run("recall 1");
                Assert.True(rig.RunUntil(() => !Objects.MapMarchs.ContainsKey(1)));
                Assert.Null(Troops.GetWalkData(1));

                BigMapBossHud hud = BossHud();
                rig.Server.Run("hit 250 244 2500");
                Assert.True(rig.RunUntil(() => Map.GetNewTileData(new Vector2(250, 244)).BossLandInfo.BossHp == 7500));
                Assert.Equal("-25.00%", hud.GetChild("WidgetHurt").asCom.GetChild("TxtHurtNum").text);
                Assert.Equal("75.00%", hud.GetChild("ProgHp").asCom.GetChild("TxtPct").text);
                rig.Server.Run("hit 250 244 9000");
                Assert.True(rig.RunUntil(() => !Objects.MapMonsters.ContainsKey(Tile(250, 244))));
                Assert.Null(Map.GetNewTileData(new Vector2(250, 244)));

                rig.Server.Run("mapref");
                Assert.True(rig.RunUntil(() => Objects.MapCities.Count == 0));
                Assert.Null(Map.GetNewTileData(new Vector2(256, 256)));
                Assert.False(Singleton<WorldMgr>.Instance.IsInViewTile(Tile(256, 256)));
            }
        }

        // SwitchPos moves the view: the tiles that left it are recycled, those that came in drawn, and the server is asked
        // again only once the centre moved more than 4 tiles; following a march keeps the view on it.
        [Fact]
        public void The_view_jumps_to_a_point_and_follows_a_march()
        {
            using (WorldRig rig = new WorldRig())
            {
                rig.EnterWorld();
                WorldMgr view = Singleton<WorldMgr>.Instance;
                int asked = rig.Asked(110);
                Assert.True(view.IsInViewTile(Tile(236, 252)));

                rig.Lua("CS.GameLuaCaller.SwitchPos(257, 256, false, false, nil, nil)");
                Assert.False(view.IsInViewTile(Tile(236, 252)));
                Assert.True(view.IsInViewTile(Tile(271, 255)));
                Assert.Equal(asked, rig.Asked(110));

                rig.Lua("CS.GameLuaCaller.SwitchPos(300, 300, true, true, nil, nil)");
                Assert.True(rig.RunUntil(() => Objects.MapCities.ContainsKey(Tile(302, 297)) && WorldRig.WorldShown()));
                Assert.True(view.IsInViewTile(Tile(300, 300)));
                Assert.False(view.IsInViewTile(Tile(256, 256)));
                NewShowNearMap ask = NewShowNearMap.Deserialize(rig.LastAsked(110));
                Assert.Equal((302, 302, 0), (ask.X, ask.Y, ask.IsForce));
                // The blocks around the city left the server's range: their lands are dropped.
                Assert.Null(Map.GetNewTileData(new Vector2(247, 254)));
                Assert.False(Objects.MapCities.ContainsKey(Tile(247, 254)));
                Assert.Equal("[lua] 302\t302", rig.Lua("World.location.x, World.location.y"));

                rig.Server.Run("march 300 300 256 256 3");
                Assert.True(rig.RunUntil(() => Objects.MapMarchs.ContainsKey(1)));
                rig.Lua("CS.GameLuaCaller.LookAtTroop(1)");
                Assert.Equal("[lua] 1", rig.Lua("World.forceLine.WalkOnlyId"));
                // The view goes with the march to the player's city.
                Assert.True(rig.RunUntil(() => Map.MapCenterPos == new Vector2(258, 258)));
                Assert.True(view.IsInViewTile(Tile(256, 256)));
            }
        }

        // The fog areas of mapOpen, their states from the login (GameActivityCache) and Lua, and IsFogArea by point.
        [Fact]
        public void The_fog_covers_its_areas_and_shows_its_state()
        {
            using (WorldRig rig = new WorldRig())
            {
                Assert.Equal("[lua] True\tFalse\tTrue", rig.Lua("CS.GameLuaCaller.IsFogArea(249, 262), CS.GameLuaCaller.IsFogArea(250, 262), CS.GameLuaCaller.IsFogArea(296, 295)"));
                GameActivityCache activity = Singleton<CacheMgr>.Instance.GameActivity;
                // Fog 1 is finished (the login's fogs); fog 2 is locked below lord level 10.
                Assert.Equal(FogState.Finish, activity.GetFogState(1));
                Assert.Equal(FogState.Lock, activity.GetFogState(2));

                rig.EnterWorld();
                TileTransformData centre = Singleton<WorldMgr>.Instance.GetTileTransformData(Tile(247, 260));
                Assert.Equal("relic", centre.FogTra.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Null(centre.FogStateTra);

                rig.Lua("CS.GameLuaCaller.FogStageChanged(2, 2)");
                Assert.Equal(FogState.CanPrize, activity.GetFogState(2));
                rig.Lua("CS.GameLuaCaller.SwitchPos(300, 300, false, false, nil, nil)");
                centre = Singleton<WorldMgr>.Instance.GetTileTransformData(Tile(299, 291));
                Assert.Equal("fog_2", centre.FogTra.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal("fog_box", centre.FogStateTra.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal("迷雾山谷", ((GComponent)Singleton<WorldHUDMgr>.Instance.FindTip(centre.FogHUDId).tipUI).GetChild("TxtName").text);
            }
        }

        // Closing the prize panel of a claimed fog (fog 2, of range 8) turns its centre tile into the relic.
        [Fact]
        public void Closing_the_prize_panel_of_a_claimed_fog_shows_its_relic()
        {
            using (WorldRig rig = new WorldRig())
            {
                rig.EnterWorld();
                rig.Lua("CS.GameLuaCaller.FogStageChanged(2, 2)");
                rig.Lua("CS.GameLuaCaller.SwitchPos(300, 300, false, false, nil, nil)");
                TileTransformData centre = Singleton<WorldMgr>.Instance.GetTileTransformData(Tile(299, 291));
                Assert.Equal("fog_2", centre.FogTra.GetComponent<SpriteRenderer>().sprite.name);

                rig.Lua("CS.GameLuaCaller.GainFogPrizeDone(2)");
                rig.Lua("DispatchEvent(511, '2')");
                Assert.Equal("relic", centre.FogTra.GetComponent<SpriteRenderer>().sprite.name);
            }
        }

        static WorldTroopCache Troops => Singleton<CacheMgr>.Instance.WorldTroop;

        // The boss's hit point label, found among the world's labels.
        static BigMapBossHud BossHud()
        {
            for (int i = 1; ; i++)
                if (Singleton<WorldHUDMgr>.Instance.FindTip(i)?.tipUI is BigMapBossHud hud) return hud;
        }
    }
}
