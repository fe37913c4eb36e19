/*
 * Pins down three parts of MapUtil: the packing of tile ids, the isometric conversion between
 * tiles and world points, and its range and sorting rules. Ids are static arithmetic, and the
 * conversions go through MapUtil.Instance. InMapRange reads LoaderHelper's m_MapMaxX and
 * m_MapMaxY, which the third test sets, so it depends on state shared across the World collection.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class MapUtilTests
    {
        [Fact]
        public void A_tile_id_packs_x_and_y_and_unpacks_to_the_same_tile()
        {
            // 12*10000+34 gives 120034.
            Assert.Equal(120034, MapUtil.GetTileId(12, 34));
            Assert.Equal(120034, MapUtil.GetTileId(new Vector2(12, 34)));
            // Edge tiles at 511 and 0 round-trip in both x and y.
            Assert.Equal(new Vector2(511, 0), MapUtil.GetTilePosByTileId(MapUtil.GetTileId(511, 0)));
            Assert.Equal(new Vector2(0, 511), MapUtil.GetTilePosByTileId(MapUtil.GetTileId(0, 511)));
        }

        [Fact]
        public void Map_and_world_points_convert_isometrically_both_ways()
        {
            var util = MapUtil.Instance;
            // x runs right-down, y left-down: a tile is 2 wide and 1 high.
            Assert.Equal(new Vector2(0, -1), util.ChangeMapPos2WorldPoint(new Vector2(1, 1)));
            // Each x step moves +1 in world x and -0.5 in world y, and each y step moves -1 and
            // -0.5. So (3,5) maps to (3-5, -0.5*(3+5)), which is (-2,-4).
            Assert.Equal(new Vector2(1, -0.5f), util.ChangeMapPos2WorldPoint(new Vector2(1, 0)));
            Assert.Equal(new Vector2(-2, -4), util.ChangeMapPos2WorldPoint(new Vector2(3, 5)));
            Assert.Equal(new Vector2(3, 5), util.ChangeWorldPoint2MapPos(new Vector2(-2, -4)));
            // A world point belongs to the tile whose point lies just below it.
            Assert.Equal(new Vector2(3, 5), util.ChangeWorldPoint2MapPos(new Vector2(-2, -3.7f)));
            // At -4.3 the point is below (3,5)'s point at -4, so it belongs to (4,6), whose point
            // is (-2,-5).
            Assert.Equal(new Vector2(4, 6), util.ChangeWorldPoint2MapPos(new Vector2(-2, -4.3f)));
            // A tile far from the origin converts there and back exactly.
            Assert.Equal(new Vector2(200, 311), util.ChangeWorldPoint2MapPos(util.ChangeMapPos2WorldPoint(new Vector2(200, 311))));
        }

        [Fact]
        public void The_map_range_and_sort_order_follow_the_map_size_and_x()
        {
            LoaderHelper.Instance.m_MapMaxX = 512;
            LoaderHelper.Instance.m_MapMaxY = 50;
            // The maximums are exclusive: 511 and 49 are the last tiles in range.
            Assert.True(MapUtil.InMapRange(511, 49));
            // y 50 equals the maximum, so the tile is out of range.
            Assert.False(MapUtil.InMapRange(new Vector2(100, 50)));
            Assert.False(MapUtil.InMapRange(-1, 0));
            // Higher x draws above; within a column, higher y above.
            Assert.True(MapUtil.GetTileSortingOrder(4, 0) > MapUtil.GetTileSortingOrder(3, 99));
            Assert.True(MapUtil.GetTileSortingOrder(3, 6) > MapUtil.GetTileSortingOrder(new Vector2(3, 5)));
        }
    }
}
