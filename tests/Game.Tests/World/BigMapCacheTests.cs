/*
 * Drives BigMapCache through WorldObjsMgr.HandlerNewShowNearMap with hand-built near-map replies.
 * It checks that lands are looked up by tile, replaced when sent again, and dropped when their
 * block is listed for removal. Land and Reply build the messages. The fact sends three replies in
 * order, each asserting on the cache state the previous one left, and then removes the last city
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using Client2server;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class BigMapCacheTests
    {
        /// <summary>
        /// X and Y place the land on a tile. GridX and GridY name the block it belongs to, and a
        /// removal in Reply targets that block. cellType defaults to 0.
        /// </summary>
        static NewEveryLandInfo Land(int x, int y, int gridX, int gridY, int cellType = 0) =>
            new NewEveryLandInfo { X = x, Y = y, GridX = gridX, GridY = gridY, CellType = cellType };

        /// <summary>
        /// Each removed pair becomes a RemoveXY entry holding block coordinates rather than tile
        /// coordinates. The walker lists are empty, so only lands change the cache.
        /// </summary>
        static NewShowNearMapRt Reply(IEnumerable<NewEveryLandInfo> lands, params (int x, int y)[] removed) => new NewShowNearMapRt
        {
            Rt = 1,
            Lands = lands.ToList(),
            RemoveXY = removed.Select(r => new RemoveXY { X = r.x, Y = r.y }).ToList(),
            WalkRobots = new List<WalkRobot>(),
            WalkInfos = new List<WalkRobot>(),
        };

        [Fact]
        public void The_near_map_reply_caches_lands_by_block_and_drops_the_removed_blocks()
        {
            // The caches as CacheMgr.Init makes them (its role cache needs the Lua side).
            CacheMgr.Instance.BigMap = new BigMapCache();
            WorldFixture.UseBigMap();
            BigMapCache cache = CacheMgr.Instance.BigMap;

            WorldObjsMgr.Instance.HandlerNewShowNearMap(Reply(new[]
            {
                Land(10, 10, 2, 2), Land(11, 10, 2, 2, MapDefine.MapTypeCity), Land(40, 40, 8, 8, MapDefine.MapTypeCity),
            }));
            // Lookup by tile position finds the land even though it was sent as part of block
            // (2,2).
            Assert.Equal(MapDefine.MapTypeCity, cache.GetNewTileData(new Vector2(11, 10)).CellType);
            // Tile ids pack as x*10000+y, so (11,10) gives 110010 and (40,40) gives 400040. The
            // ids are sorted because the order GetAllCity returns is not asserted.
            Assert.Equal(new[] { 110010, 400040 }, cache.GetAllCity().Select(l => MapUtil.GetTileId(l.X, l.Y)).OrderBy(i => i));

            // A land sent again replaces the cached one.
            WorldObjsMgr.Instance.HandlerNewShowNearMap(Reply(new[] { Land(11, 10, 2, 2, MapDefine.MapTypeRes) }));
            // The land at (11,10) is resent as a resource, so only 400040 is still a city. The
            // newer land overwrote the old one rather than being added beside it.
            Assert.Equal(new[] { 400040 }, cache.GetAllCity().Select(l => MapUtil.GetTileId(l.X, l.Y)));

            // Removing block (2,2) drops both of its lands; the other block stays.
            WorldObjsMgr.Instance.HandlerNewShowNearMap(Reply(new NewEveryLandInfo[0], (2, 2)));
            Assert.Null(cache.GetNewTileData(new Vector2(10, 10)));
            // The id overload misses as well, so both lookups read the same removal.
            Assert.Null(cache.GetNewTileData(MapUtil.GetTileId(11, 10)));
            Assert.NotNull(cache.GetNewTileData(new Vector2(40, 40)));

            // Removes a single tile by id without any reply, which leaves no city.
            cache.RemoveNewTileData(MapUtil.GetTileId(40, 40));
            Assert.Empty(cache.GetAllCity());
        }
    }
}
