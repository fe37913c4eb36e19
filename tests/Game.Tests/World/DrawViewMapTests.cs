using Client2server;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class DrawViewMapTests
    {
        [Fact]
        public void Moving_the_centre_draws_the_tiles_that_came_into_view_and_recycles_those_that_left()
        {
            WorldFixture.UseBigMap();
            CacheMgr.Instance.BigMap = new BigMapCache();
            CacheMgr.Instance.WorldTroop = new WorldTroopCache();
            CacheMgr.Instance.Role = new RoleCache();
            ModuleMgr.Instance.MapOpen = new MapOpenModule();
            // The world scene as its prefab holds it: the march line's mesh, and the main camera.
            var scene = new GameObject("WorldScene");
            var line = new GameObject("MarchLine");
            line.transform.SetParent(scene.transform);
            line.AddComponent<MeshRenderer>();
            line.AddComponent<MeshFilter>();
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            WorldMgr.Instance.TransWorldScene = scene.transform;
            WorldMgr.Instance.InitScene();
            MonoBehaviourSingleton<NetworkManager>.CreateInstance();
            WorldFixture.LuaCalls();

            // A relic known from an earlier reply, at a tile just right of the first view.
            var entering = new Vector2(263, 246);
            CacheMgr.Instance.BigMap.ChangeNewTileData(new NewEveryLandInfo
            {
                X = 263, Y = 246, RelicInfo = new RelicLandInfo { RelicId = 5 },
            });
            var leaving = new Vector2(228, 244);
            WorldMgr world = WorldMgr.Instance;

            CacheMgr.Instance.BigMap.MapCenterPos = new Vector2(250, 250);
            world.DrawViewMap(false);
            Assert.True(world.IsInViewTile(MapUtil.GetTileId(250, 250)));
            Assert.True(world.IsInViewTile(MapUtil.GetTileId(leaving)));
            Assert.False(world.IsInViewTile(MapUtil.GetTileId(entering)));
            TileTransformData centre = world.GetTileTransformData(MapUtil.GetTileId(250, 250));
            Assert.Equal(new Vector2(250, 250), centre.MapPos);
            Assert.Equal(MapUtil.Instance.ChangeMapPos2WorldPoint(centre.MapPos), (Vector2)centre.Cell.position);
            // The server is asked for what lies around the new centre.
            Assert.Equal(new Vector2(250, 250), CacheMgr.Instance.BigMap.LastReqPos);
            Assert.Equal("OnShowReqMap(true)", WorldFixture.LuaCalls());

            CacheMgr.Instance.BigMap.MapCenterPos = new Vector2(251, 250);
            world.DrawViewMap(false);
            // Tiles still in view are kept as they were; the one that left is gone, the one that came in is drawn with its land.
            Assert.Same(centre, world.GetTileTransformData(MapUtil.GetTileId(250, 250)));
            Assert.False(world.IsInViewTile(MapUtil.GetTileId(leaving)));
            Assert.True(world.IsInViewTile(MapUtil.GetTileId(entering)));
            Assert.True(WorldObjsMgr.Instance.MapRelics.ContainsKey(MapUtil.GetTileId(entering)));
            // A step of one tile asks nothing new of the server.
            Assert.Equal(new Vector2(250, 250), CacheMgr.Instance.BigMap.LastReqPos);
            Assert.Equal("", WorldFixture.LuaCalls());

            CacheMgr.Instance.BigMap.MapCenterPos = new Vector2(250, 250);
            world.DrawViewMap(false);
            Assert.False(WorldObjsMgr.Instance.MapRelics.ContainsKey(MapUtil.GetTileId(entering)));

            world.ClearAllTile();
            Assert.False(world.IsInViewTile(MapUtil.GetTileId(250, 250)));
            UnityEngine.Object.DestroyImmediate(MonoBehaviourSingleton<NetworkManager>.Instance.gameObject);
        }
    }
}
