using System.Linq;
using Client2server;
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
                Assert.NotNull(Objects.MapRelics[Tile(252, 260)].ObjTrans);
                Assert.NotNull(Objects.MapWonders[Tile(260, 254)].ObjTrans);

                rig.Lua("CS.GameLuaCaller.BackStage()");
                Assert.Equal(GameStageType.City, Singleton<GameStageMachine>.Instance.GetCurStageType);
                Assert.Empty(Objects.MapCities);
                Assert.False(Singleton<WorldMgr>.Instance.IsInViewTile(Tile(256, 256)));
                Assert.Null(Map.GetNewTileData(new Vector2(247, 254)));
            }
        }
    }
}
