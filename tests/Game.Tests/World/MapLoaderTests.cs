/*
 * Loads map layer data through WorldFixture and reads it back through LoaderHelper and the
 * loaders. It checks image names by layer; mark, flip and map types by tile; and object entries by
 * tile id. Each test sets LoaderHelper.m_LoaderType to BigMap. The tutorial test shows that
 * loading its layers resets LoaderHelper's map bounds, and MapUtil.InMapRange then reads those
 * bounds.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class MapLoaderTests
    {
        [Fact]
        public void The_big_map_layers_load_and_answer_by_tile()
        {
            WorldFixture.Load(ConfigManager.Instance.BigMap);
            LoaderHelper.Instance.m_LoaderType = LoaderHelper.LoaderType.BigMap;
            LoaderHelper helper = LoaderHelper.Instance;

            Assert.Equal("w12", helper.GetTileImgName(MapDefine.MapLayerShow, new Vector2(3, 4)));
            // The same tile gives different names on the show layer and the background layer.
            Assert.Equal("r00", helper.GetTileImgName(MapDefine.MapLayerBg, new Vector2(3, 4)));
            // Plain grass, the first name, and tiles off the map read as blank.
            Assert.Equal("blank", helper.GetTileImgName(MapDefine.MapLayerShow, new Vector2(4, 3)));
            // x 512 is off the map and reads as blank rather than failing.
            Assert.Equal("blank", helper.GetTileImgName(MapDefine.MapLayerShow, new Vector2(512, 4)));
            Assert.Equal(MapDefine.MarkWater, helper.GetMarkType(new Vector2(5, 6)));
            Assert.Equal((int)UpsideDownType.UpsideDownTypeY, helper.GetFlipType(new Vector2(7, 8)));
            // No land name is listed with a type, so every tile on the map reads as grass.
            Assert.Equal(MapDefine.MapTypeGrass, helper.GetMapType(MapDefine.MapLayerShow, new Vector2(10, 20)));
            // A tile off the map gives -1 instead of a land type.
            Assert.Equal(-1, helper.GetMapType(MapDefine.MapLayerShow, new Vector2(-1, 0)));

            var objects = ConfigManager.Instance.BigMap.GetObjLayer(MapUtil.GetTileId(3, 4));
            // Each object entry for the tile is an int array that starts with the tile's x and y.
            // This tile has two entries.
            Assert.Equal(new[] { new[] { 3, 4, 7 }, new[] { 3, 4, 8 } }, objects);
            // A tile with no objects gives null, not an empty list.
            Assert.Null(ConfigManager.Instance.BigMap.GetObjLayer(MapUtil.GetTileId(4, 3)));
        }

        [Fact]
        public void The_tutorial_map_sets_the_map_size_from_its_layers()
        {
            LoaderHelper.Instance.m_LoaderType = LoaderHelper.LoaderType.BigMap;
            WorldFixture.Load(ConfigManager.Instance.NewbieMap);
            // The bounds now equal the tutorial map's width and height.
            Assert.Equal(WorldFixture.NewbieWidth, LoaderHelper.Instance.m_MapMaxX);
            Assert.Equal(WorldFixture.NewbieHeight, LoaderHelper.Instance.m_MapMaxY);
            NewbieMapLoader loader = ConfigManager.Instance.NewbieMap;
            Assert.Equal("w12", loader.GetTileImgName(MapDefine.MapLayerShow, new Vector2(19, 9)));
            Assert.Equal("heitudi", loader.GetTileImgName(MapDefine.MapLayerShow, new Vector2(5, 0)));
            // x 25 lies beyond the tutorial map, so it reads as blank.
            Assert.Equal("blank", loader.GetTileImgName(MapDefine.MapLayerShow, new Vector2(25, 0)));
            // InMapRange reads the bounds that the tutorial load just set, so x 20 falls outside
            // them.
            Assert.False(MapUtil.InMapRange(20, 0));
        }
    }
}
