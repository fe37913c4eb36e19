/*
 * Checks the land types WonderHelper gives around wonder and monster zones, and the NPC-block
 * lookups. It then checks the order of sources GameLuaCaller.GetMapType consults. The second fact
 * puts a server land into BigMapCache and sees it win at (5,6). It then removes the land and sees
 * the layer data underneath.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class WonderHelperTests
    {
        static int Land(int x, int y) => WonderHelper.Instance.GetLandTypeByPos(new Vector2(x, y));

        [Fact]
        public void Wonder_and_monster_zones_give_their_land_types()
        {
            // Wonder 1 (type 1) at (100,100): small zone 103..106 with its NPC block at 104..105, mid zone 102..107.
            Assert.Equal(MapDefine.MapTypeBigWonder, Land(104, 104));
            Assert.Equal(MapDefine.MapTypeBorderWonder, Land(105, 105));
            Assert.Equal(MapDefine.MapTypeBorderWonder, Land(103, 106));
            // In a type-1 wonder's mid zone, outside the small zone, the tile reads BlackBig.
            Assert.Equal(MapDefine.MapTypeBlackBig, Land(102, 107));
            // x 108 is past the mid zone's end at 107, so no land type is given.
            Assert.Equal(0, Land(108, 104));
            // Wonder 2 is of the other type.
            Assert.Equal(MapDefine.MapTypeSmallWonder, Land(204, 204));
            // A type-2 wonder's mid zone reads Black instead of BlackBig.
            Assert.Equal(MapDefine.MapTypeBlack, Land(202, 202));
            // The monster zone: its base tile, then the forbidden area, then the snow, all ends included.
            Assert.Equal(MapDefine.MapTypeBoss, Land(304, 304));
            Assert.Equal(MapDefine.MapTypeBossBorder, Land(306, 303));
            Assert.Equal(MapDefine.MapTypeBossArea, Land(309, 300));
            // x 310 is one past the snow's last tile at 309.
            Assert.Equal(0, Land(310, 300));

            // Any tile of an NPC block names the block's first tile.
            Assert.Equal(MapUtil.GetTileId(104, 104), WonderHelper.Instance.GetNpcTileId(new Vector2(105, 104)));
            Assert.Equal(MapUtil.GetTileId(304, 304), WonderHelper.Instance.GetNpcTileId(new Vector2(305, 305)));
            // (103,103) is in the small zone but not in the NPC block, so the lookup gives 0.
            Assert.Equal(0, WonderHelper.Instance.GetNpcTileId(new Vector2(103, 103)));
            Assert.Equal("wonderBig", WonderHelper.Instance.GetPictureByPos(new Vector2(104, 104)));
        }
    
        [Fact]
        public void A_tiles_map_type_puts_server_lands_before_marks_wonders_and_layers()
        {
            WorldFixture.UseBigMap();
            CacheMgr.Instance.BigMap = new BigMapCache();
            CacheMgr.Instance.BigMap.ChangeNewTileData(new Client2server.NewEveryLandInfo { X = 5, Y = 6, CellType = MapDefine.MapTypeMonster });
            // The server land's CellType wins over the wonder, mark and layer data.
            Assert.Equal(MapDefine.MapTypeMonster, GameLuaCaller.GetMapType(5, 6));
            CacheMgr.Instance.BigMap.RemoveNewTileData(MapUtil.GetTileId(5, 6));
            // With the server land gone, (5,6) falls back to water, the tile MapLoaderTests reads
            // as MarkWater.
            Assert.Equal(MapDefine.MapTypeWater, GameLuaCaller.GetMapType(5, 6));
            Assert.Equal(MapDefine.MapTypeBlock, GameLuaCaller.GetMapType(9, 9));
            // A wonder zone answers before the map layers.
            Assert.Equal(MapDefine.MapTypeBigWonder, GameLuaCaller.GetMapType(104, 104));
            // (10,20) reads as plain grass, as LoaderHelper gives in MapLoaderTests.
            Assert.Equal(MapDefine.MapTypeGrass, GameLuaCaller.GetMapType(10, 20));
        }
    }
}
