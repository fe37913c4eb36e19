/*
 * Shows and removes alliance mark icons on world map tiles. The role cache holds which tiles are
 * marked, and a pooled transform on each tile's TileTransformData draws the icon. InitAllianceMark
 * only fills the cache, so icons appear when AddAllianceMark or CheckTileMark runs for a tile.
 * DelAllianceMark clears the cache entry and recycles any drawn icon.
 */
using UnityEngine;
using XLua;

/// <summary>
/// 世界地图标记哪个联盟的格子
/// </summary>
public class WorldMarkMgr : Singleton<WorldMarkMgr>
{
    /// <summary>
    /// 初始化加载
    /// </summary>
    public void InitAllianceMark(LuaTable mark)
    {
        Singleton<CacheMgr>.Instance.Role.AddallianceMark(mark);
    }

    /// <summary>
    /// 增加联盟标记
    /// </summary>
    /// <param name="mark"></param>
    public void AddAllianceMark(LuaTable mark)
    {
        Singleton<CacheMgr>.Instance.Role.AddallianceMark(mark);

        int tileId = MapUtil.GetTileId(mark.Get<int>("x"), mark.Get<int>("y"));

        // The returned data may be null, in which case nothing is drawn yet the cache still holds
        // the mark.
        TileTransformData traData = Singleton<WorldMgr>.Instance.GetTileTransformData(tileId);
        //显示之
        ShowTileMark(traData);
    }

    /// <summary>
    /// 内部-表现图标标记
    /// </summary>
    /// <param name="traData"></param>
    void ShowTileMark(TileTransformData traData)
    {
        // Checking MarkTra for null stops a second pooled cell being stacked on an already marked
        // tile.
        if (traData != null && traData.MarkTra == null)
        {
            Transform tar = Singleton<WorldPoolMgr>.Instance.GetCellFromPool();
            traData.MarkTra = tar;
            // The Vector2 sum becomes a Vector3 with z of 0, placing the icon offset from the
            // tile's pixel position.
            traData.MarkTra.position = traData.PixPos + new Vector2(0.3f,0.6f);

            Singleton<WorldResMgr>.Instance.SetSprite("UnionMark", traData.MarkTra, WorldMapLayer.LayerAdd, 0);
        }
    }

    /// <summary>
    /// 检查格子标记
    /// </summary>
    /// <param name="traData"></param>
    public void CheckTileMark(TileTransformData traData)
    {
        if (traData == null)
            return;

        int tileId = MapUtil.GetTileId(traData.MapPos);
        bool isMark = Singleton<CacheMgr>.Instance.Role.IsAllianceMark(tileId);
        // Only adds icons; unmarked tiles are left as they are.
        if (isMark)
        {
            ShowTileMark(traData);
        }
    }

    /// <summary>
    /// 移除格子标记
    /// </summary>
    public void DelAllianceMark(LuaTable mark)
    {
        Singleton<WorldMgr>.Instance.RemoveTileInfoPanel();
        int x = mark.Get<int>("x");
        int y = mark.Get<int>("y");
        Singleton<CacheMgr>.Instance.Role.DelallianceMark(new Vector2(x, y));
        //系统提示
        GameUtil.ShowSystemMsg("biaoji3", null);

        int tileId = MapUtil.GetTileId(x, y);
        TileTransformData traData = Singleton<WorldMgr>.Instance.GetTileTransformData(tileId);
        // The icon is recycled only if the tile is currently drawn; the cache entry was already
        // removed above.
        if (traData != null && traData.MarkTra != null)
        {
            //回收
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(traData.MarkTra);
            traData.MarkTra = null;
        }
    }
}
