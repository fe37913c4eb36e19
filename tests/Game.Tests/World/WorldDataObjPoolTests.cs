/*
 * Checks that the relic pool reuses objects. GetItem fills an object from the server data, giving
 * it a sprite name and a world location from the tile. RecoverObject empties the object and makes
 * it the next one handed out. ClearPool drops what the pool held.
 */
using Client2server;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class WorldDataObjPoolTests
    {
        [Fact]
        public void A_recovered_map_object_is_emptied_and_handed_out_again_with_new_data()
        {
            // The big map's layers are loaded once and selected, so tile ids and world points are
            // taken on that map.
            WorldFixture.UseBigMap();
            var first = new RelicLandInfo { RelicId = 5, TileId = MapUtil.GetTileId(3, 4) };
            WorldObjectRelics relic = WorldObjectRelics.Pool.GetItem(first);
            Assert.Same(first, relic.RelicServerData);
            Assert.Equal("relic_5", relic.SpriteName);
            Assert.Equal((Vector3)MapUtil.Instance.ChangeMapPos2WorldPoint(new Vector2(3, 4)), relic.Location);

            relic.RecoverObject();
            Assert.Null(relic.RelicServerData);
            var second = new RelicLandInfo { RelicId = 5, TileId = MapUtil.GetTileId(6, 7) };
            // The recovered object comes back, now carrying the second data and its tile (6,7).
            Assert.Same(relic, WorldObjectRelics.Pool.GetItem(second));
            Assert.Same(second, relic.RelicServerData);
            // Out of the pool, a second request gets its own object.
            Assert.NotSame(relic, WorldObjectRelics.Pool.GetItem(first));

            relic.RecoverObject();
            WorldObjectRelics.Pool.ClearPool();
            // After ClearPool even a recovered object is not handed out again.
            Assert.NotSame(relic, WorldObjectRelics.Pool.GetItem(second));
        }
    }
}
