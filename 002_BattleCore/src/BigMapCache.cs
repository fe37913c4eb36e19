/*
 * Caches world map data that arrives in batches, in three tables. One holds land cells keyed by
 * tile id, one maps each big block to the tile ids of the cells loaded under it, and one maps
 * tiles to main city ids. Incoming cell lists go through ChangeNewLandDatas, which stores or
 * replaces each cell and files it under its block the first time it is seen. Removal lists go
 * through DeleteTileDates, which drops the cells filed under the key for each given position. Each
 * EnterGameRt event clears all three tables, and the IsReqMapData flag drives a loading indicator
 * in Lua.
 */
using Client2server;
using GameFramework.EventSystem;
using System.Collections.Generic;
using UnityEngine;

//批次加载城市相关请求处理
public class BigMapCache : BaseCache
{
    private bool _isReqMapData;
    public Vector2 MapCenterPos;

    public Vector2 MapCenterPix;

    //保存地图单元数据
    private readonly Dictionary<int, NewEveryLandInfo> _dicNewTileData = new Dictionary<int, NewEveryLandInfo>();

    //大块对应的小快
    private readonly Dictionary<int, List<int>> _bigTile2MapPos = new Dictionary<int, List<int>>();

    //新地图主城位置key=TileId,value=主城id
    private readonly Dictionary<int, int> _mapCity = new Dictionary<int, int>();

    public int MoveCityInTileId = -1;
    public int MoveCityOutTileId = -1;

    /// <summary>
    /// Both start at MapDefine.NO_SELECT_POS, which serves as the no-position marker, and
    /// ResetCache puts them back to it.
    /// </summary>
    public Vector2 LastReqPos = MapDefine.NO_SELECT_POS;
    public Vector2 ChgSceneSwitchPos = MapDefine.NO_SELECT_POS;

    public Vector2 Jump2PosSelect = new Vector2();

    /// <summary>
    /// 刚进来 是否在请求地图数据。。这状态只和世界有关。
    /// </summary>
    public bool IsReqMapData
    {
        get { return _isReqMapData; }
        // Setting true shows the indicator at once. Setting false removes any pending close timer
        // before adding a one-shot 0.2 second timer, so several false writes in a row close it
        // once, 0.2 seconds after the last write.
        set
        { 
            _isReqMapData = value;
            if (_isReqMapData)
            {
                Singleton<LuaMgr>.Instance.ShowReqMap(value);
            }
            else
            {
                FairyGUI.Timers.inst.Remove(LaterCloseReqMap);
                FairyGUI.Timers.inst.Add(0.2f, 1, LaterCloseReqMap);
            }
        }
    }

    private void LaterCloseReqMap(object x)
    {
        Singleton<LuaMgr>.Instance.ShowReqMap(false);
    }

    public override void OnInit()
    {
        // Each EnterGameRt event triggers ResetCache, so entering the game always starts from an
        // empty map cache.
        Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.EnterGameRt, OnEnterGameRt);
    }

    private void OnEnterGameRt()
    {
        ResetCache();
    }

    public void ResetCache()
    {
        // The tables are cleared first. Writing false through the property then schedules the
        // delayed indicator hide even when no request was running.
        ForceReqClearMap();
        IsReqMapData = false;
        LastReqPos = MapDefine.NO_SELECT_POS;
        ChgSceneSwitchPos = MapDefine.NO_SELECT_POS;
    }

    public void ForceReqClearMap()
    {
        _dicNewTileData.Clear();
        _bigTile2MapPos.Clear();
        _mapCity.Clear();
    }

    public NewEveryLandInfo GetNewTileData(Vector2 mapPos)
    {
        int tileId = MapUtil.GetTileId(mapPos);
        return GetNewTileData(tileId);
    }

    /// <summary>
    /// Only the first insert for a tile id calls Add2BigTile. A later update just replaces the
    /// stored object, so this path never files the same cell twice in its block list.
    /// </summary>
    public void ChangeNewTileData(NewEveryLandInfo everyLandInfo)
    {
        int tileId = MapUtil.GetTileId(everyLandInfo.X, everyLandInfo.Y);
        if (!_dicNewTileData.ContainsKey(tileId))
        {
            _dicNewTileData.Add(tileId, everyLandInfo);

            Add2BigTile(everyLandInfo.X, everyLandInfo.Y, everyLandInfo.GridX, everyLandInfo.GridY);
        }
        else
        {
            _dicNewTileData[tileId] = everyLandInfo;
        }
    }

    /// <summary>
    /// Returns the main city id stored for the tile at pos, or 0 when the tile has no entry. The
    /// coordinates are cast to int first, so (10.7, 3.2) looks up tile (10, 3).
    /// </summary>
    public int CheckIsCity(Vector2 pos)
    {
        int tileResult = MapUtil.GetTileId((int)pos.x, (int)pos.y);
        int result;
        if (_mapCity.ContainsKey(tileResult))
            result = _mapCity[tileResult];
        else return (0);
        return (result);
    }
    public void AddNpcCity(Vector2 pos)
    {
    }

    /// <summary>
    /// Acts only when pos is the anchor tile, meaning the city id stored for it equals its own tile
    /// id. It then removes the four tiles from pos to pos+(1,1) from the city table and skips any
    /// that are not present.
    /// </summary>
    public void DeleteMapExtend(Vector2 pos)
    {
        int tileId = MapUtil.GetTileId((int)pos.x, (int)pos.y);
        int mainCity = CheckIsCity(pos);

        if (tileId != mainCity)
            return;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                int currtileId = MapUtil.GetTileId((int)pos.x + i, (int)pos.y + j);
                if (_mapCity.ContainsKey(currtileId))
                {
                    _mapCity.Remove(currtileId);
                }
            }
        }
    }
    public NewEveryLandInfo GetNewTileData(int tileId)
    {
        return _dicNewTileData.ContainsKey(tileId) ? _dicNewTileData[tileId] : null;
    }

    /// <summary>
    /// Clears any city footprint anchored at the tile before dropping the cell; the id stays in its
    /// block's list in _bigTile2MapPos.
    /// </summary>
    public void RemoveNewTileData(int tileId)
    {

        DeleteMapExtend(MapUtil.GetTilePosByTileId(tileId));

        if (_dicNewTileData.ContainsKey(tileId))
        {
            _dicNewTileData.Remove(tileId);
        }
    }

    /// <summary>
    /// Blocks are keyed by the tile id of the grid coordinates and list the tile ids of the map
    /// coordinates, and a list is created on first use. Calling this directly twice for the same
    /// cell lists its id twice.
    /// </summary>
    public void Add2BigTile(int x, int y, int gridX, int gridY)
    {
        int tileId = MapUtil.GetTileId(gridX, gridY);
        List<int> tileIds;
        if (_bigTile2MapPos.ContainsKey(tileId))
        {
            tileIds = _bigTile2MapPos[tileId];
        }
        else
        {
            tileIds = new List<int>();
            _bigTile2MapPos[tileId] = tileIds;
        }
        int currTileId = MapUtil.GetTileId(x, y);
        tileIds.Add(currTileId);
    }

    /// <summary>
    ///   删除指定tile块的地块
    ///   X Y 实际地图坐标
    /// </summary>
    public void RemBigTileCache(int x, int y)
    {
        // Looking up a position that has no list creates and stores an empty one, so the loop
        // below does nothing for it.
        int tileId = MapUtil.GetTileId(x, y);

        List<int> tileIds;
        if (_bigTile2MapPos.ContainsKey(tileId))
        {
            tileIds = _bigTile2MapPos[tileId];
        }
        else
        {
            tileIds = new List<int>();
            _bigTile2MapPos[tileId] = tileIds;
        }

        int currTileId = MapUtil.GetTileId(x, y);

        // Each listed cell that is still cached is removed along with any city footprint anchored
        // at it.
        foreach (var i in tileIds)
        {
            if (_dicNewTileData.ContainsKey(i))
            {
                _dicNewTileData.Remove(i);
                DeleteMapExtend(MapUtil.GetTilePosByTileId(i));
            }
        }

        // currTileId equals tileId here, so only an id equal to the key is removed from the list.
        // The other ids stay listed even though their cells were just dropped.
        tileIds.Remove(currTileId);
    }

    public void ChangeNewLandDatas(List<NewEveryLandInfo> tileInfos)
    {
        int infosCount = tileInfos.Count;
        for (int i = 0; i < infosCount; i++)
        {
            ChangeNewTileData(tileInfos[i]);
        }
    }

    //删除地块信息
    public void DeleteTileDates(List<RemoveXY> removeXYs)
    {
        // A null or empty list is ignored.
        if (removeXYs != null && removeXYs.Count > 0)
        {
            foreach (var removexy in removeXYs)
            {
                RemBigTileCache(removexy.X, removexy.Y);
            }
        }

    }


    public int GetState(NewEveryLandInfo mapCell)
    {
        return 3;
    }

    /// <summary>
    /// Builds a fresh list on each call holding every cached cell whose CellType is City, in
    /// dictionary enumeration order. The list is empty when nothing is loaded.
    /// </summary>
    public List<NewEveryLandInfo> GetAllCity()
    {
        List<NewEveryLandInfo> listData = new List<NewEveryLandInfo>();
        foreach (KeyValuePair<int, NewEveryLandInfo> pair in _dicNewTileData)
        {
            if (pair.Value.CellType != (int) MapElementType.City)
                continue;
            listData.Add(pair.Value);
        }
        return listData;
    }
}
