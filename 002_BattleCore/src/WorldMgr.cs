/*
 * Builds and maintains the visible part of the big world map in a Unity scene. InitScene must run
 * after TransWorldScene is set, because it parents a map-object root, a world object pool and a
 * march line under that transform. Each call to DrawViewMap lays a fixed diagonal grid of tiles
 * around the cached map center. It draws tiles that are new to the view, returns tiles that left
 * the view to their pools, and then asks for nearby map data. _dicCurViewTiles is the shared
 * record of displayed tiles, read by the click, lookup and clear methods. Clicking places a shared
 * cursor object and opens Lua panels, and the last clicked position is kept in pos so
 * RemoveTileInfoPanel can restore the HUD it hid.
 */
using UnityEngine;
using System.Collections.Generic;
using Client2server;

public class WorldMgr : Singleton<WorldMgr>
{

    //map root
    //地图场景根节点
    private Transform _transWorldScene;
    public Transform TransWorldScene
    {
        get
        {
            return _transWorldScene;
        }

        set
        {
            _transWorldScene = value;
        }
    }

    //MapObject Parent Object
    //地图物件的父物体
    private Transform _transMapObjectsRoot;
    public Transform TransMapObjectsRoot
    {
        get
        {
            return _transMapObjectsRoot;
        }

        set
        {
            _transMapObjectsRoot = value;
        }
    }


    /// <summary>
    /// Tiles currently on screen, keyed by MapUtil tile id; each value holds the pooled cells drawn
    /// for that tile and is handed back through TileTransformPool.RemoveToPool when the tile leaves
    /// the view or the map is cleared.
    /// </summary>
    private readonly Dictionary<int, TileTransformData> _dicCurViewTiles = new Dictionary<int, TileTransformData>();
    /// <summary>
    /// Scratch set for DrawViewMap, cleared at the start of each call: true means the tile was
    /// shown before this redraw and has not been revisited yet, so it is removed afterwards.
    /// </summary>
    private readonly Dictionary<int, bool> _dicTempTileIds = new Dictionary<int, bool>();


    /// <summary>
    /// The root, pool component and march line are built only on the first call, while
    /// TransMapObjectsRoot is still null; the pool fill and the HUD and pool manager setup run on
    /// every call.
    /// </summary>
    public void InitScene()
    {
        if (TransMapObjectsRoot == null)
        {
            TransMapObjectsRoot = new GameObject("MapObjectsRoot").transform;
            // worldPositionStays is false, so the root keeps a zero local transform under the
            // world scene instead of being offset to keep its world position.
            TransMapObjectsRoot.SetParent(TransWorldScene, false);
            // 增加世界对象池
            TransMapObjectsRoot.gameObject.AddComponent<WorldGoPool>();

            
            // 加载行军线对象
            Transform goLine = TransWorldScene.Find("MarchLine");
            // The lines after this block use goLine, so they rely on the load callback having
            // assigned it by the time ReadSimpleResSync returns.
            if (goLine == null)
            {
                ResFunc.ReadSimpleResSync<GameObject>(this, ResExtType.Prefab, "Prefab/WorldMap/MarchLine", null, (gameObject, reqID) =>
                {
                    goLine = gameObject.transform;
                    goLine.name = "MarchLine";
                    goLine.transform.SetParent(TransWorldScene);
                    goLine.transform.localPosition = Vector3.zero;
                }, true);
            }

            MeshRenderer meshRender = goLine.GetComponent<MeshRenderer>();
            meshRender.sortingLayerName = "11";
            
            MarchLineMgr marchLineMgr = goLine.gameObject.AddComponent<MarchLineMgr>();
            marchLineMgr.SetFollowTarget(Camera.main.transform, new Vector2(25f, 13f), new Vector2(0, 0));
        }

        // 填充各类对象池
        MemoryPoolMgr.Instance.Fill();
        WorldHUDMgr.Instance.Init();
        WorldPoolMgr.Instance.InitScene();
    }

    /// <summary>
    /// The walk covers 17 × 19 × 2 = 646 grid positions on a rotated lattice: x = startX + disX +
    /// disZ and y = startZ - disX + disZ + u. For example, with startX = 0 and startZ = 0, disX =
    /// 1, disZ = 2, u = 1 gives (3, 2). Stepping u fills the second row of each diagonal band.
    /// </summary>
    public void DrawViewMap(bool forceRef)
    {
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]WorldMgr:DrawViewMap ---");
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]WorldMgr:DrawViewMap --- CreateTile");
        // Any pending jump selection is dropped when the view is redrawn.
        CacheMgr.Instance.BigMap.Jump2PosSelect = MapDefine.NO_SELECT_POS;// 清除标记点
        Vector2 pos = CacheMgr.Instance.BigMap.MapCenterPos;
        // 基准地块位置
        float startX = pos.x - 16 - 1 + MapDefine.LogicPosOffsetX;
        float startZ = pos.y - 1 + MapDefine.LogicPosOffsetY;
        // Every tile shown before this pass starts marked for removal.
        _dicTempTileIds.Clear();
        foreach (int key in _dicCurViewTiles.Keys)
        {
            _dicTempTileIds.Add(key, true);
        }
        for (int disX = 0; disX <= 16; disX++)
        {
            for (int disZ = 0; disZ <= 18; disZ++)
            {
                for (int u = 0; u <= 1; u++)
                {
                    Vector2 mapPos = new Vector2(startX + disX + disZ, startZ - disX + disZ + u);
                    int id = MapUtil.GetTileId(mapPos);
                    // Tiles still in range are unmarked and kept as they are. New tiles are added
                    // to _dicCurViewTiles inside CreateTile but never to the scratch set, so this
                    // pass cannot remove them.
                    if (_dicCurViewTiles.ContainsKey(id))
                    {
                        _dicTempTileIds[id] = false;
                    }
                    else
                    {

                        UnityEngine.Profiling.Profiler.BeginSample("[Debug]CreateTile func");
                        // 创建地块
                        CreateTile(mapPos, id);
                        UnityEngine.Profiling.Profiler.EndSample();

                    }

                }

            }

        }
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]WorldMgr:DrawViewMap --- RemoveTile");
        // 删除旧节点
        foreach (KeyValuePair<int, bool> item in _dicTempTileIds)
        {
            // Removing from _dicCurViewTiles here is allowed because the loop enumerates the
            // separate scratch dictionary. Each tile is recycled, its boss cache is dropped and
            // its world objects are force-removed.
            if (item.Value)
            {
                int key = item.Key;
                // 回收节点进入对象池
                TileTransformPool.Instance.RemoveToPool(_dicCurViewTiles[key]);
                _dicCurViewTiles.Remove(item.Key);
                //隐藏地块上的Boss信息
                Singleton<WorldBossActionMgr>.Instance.RemoveBossCache(key);
                Singleton<WorldObjsMgr>.Instance.RemoveTileFromView(key, true);// 显示上时强制删除对象
            }
        }
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]WorldMgr:DrawViewMap --- SendMsg");
        // 请求周围地块的信息
        WorldObjsMgr.Instance.DoReqShowNearMap(CacheMgr.Instance.BigMap.MapCenterPos, forceRef);
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.EndSample();
    }

    //创建地块
    void CreateTile(Vector2 mapPos, int tileId)
    {
        Transform tra = WorldPoolMgr.Instance.GetCellFromPool();

        TileTransformData tileData = TileTransformPool.Instance.GetTileData();
        _dicCurViewTiles[tileId] = tileData;

        if (tra != null)
        {
            tileData.MapPos = mapPos;
            tileData.PixPos = MapUtil.Instance.ChangeMapPos2WorldPoint(mapPos);
            tileData.Cell = tra;

            // The surface is chosen before the cell is moved, but the layer cells placed inside
            // already use tileData.PixPos.
            ShowTileSurface(tra, tileData);

            tra.position = tileData.PixPos;
        }

        NewEveryLandInfo landInfo = CacheMgr.Instance.BigMap.GetNewTileData(tileId);
        if (landInfo != null)
        {
            // 检查是否是缓存数据
            WorldObjsMgr.Instance.ShowTileByLandInfo(landInfo);
        }


    }

    /// <summary>
    /// The checks run in order. Out-of-range tiles get only the edge sprite and skip every lookup.
    /// A mark type of 1 draws water with no extra layers. The ice branch draws ice plus layers.
    /// Every other tile gets ground, layers, an optional fog overlay and a tile-mark check.
    /// </summary>
    void ShowTileSurface(Transform tra, TileTransformData tileData)
    {
        Vector2 mapPos = tileData.MapPos;
        SpriteRenderer spr = tra.GetComponent<SpriteRenderer>();

        bool canShow = MapUtil.InMapRange(mapPos);
        // 地图外显示边缘图，与3d无异
        if (!canShow)
        {
            WorldResMgr.Instance.SetSprite("dibiaobianyuan", tra, "1", 0);
            return;
        }

        int landType = WonderHelper.Instance.GetLandTypeByPos(mapPos);
        int markType = LoaderHelper.Instance.GetMarkType(mapPos);

        if (markType == 1)
        {
            ShowWater(tra, tileData);

        }
        else if (landType == 61) // 冰地，加载冰贴图
        {
            ShowIce(tra, tileData);
            SetShowLayer(tileData);
        }
        else
        {
            WorldResMgr.Instance.SetSprite("dibiao", spr, "2", 0);
            SetShowLayer(tileData);// 渲染额外层次

            // add 处理雾城
            if (Singleton<ModuleMgr>.Instance.MapOpen.IsInFogArea(tileData.MapPos))
            {
                ShowFog(tileData);
            }
            // 处理tile内Mark（文字）
            Singleton<WorldMarkMgr>.Instance.CheckTileMark(tileData);
        }
    }

    /// <summary>
    /// Adds up to three extra pooled cells (bgLayer, showLayer and resLayer), each stored on
    /// tileData. A layer whose image name is empty or "blank" is skipped.
    /// </summary>
    void SetShowLayer(TileTransformData tileData)
    {
        Vector2 pos = tileData.MapPos;
        int sortOrder = MapUtil.GetTileSortingOrder(pos);

        string bgLayerName = LoaderHelper.Instance.GetTileImgName("bgLayer", pos);

        if (!string.IsNullOrEmpty(bgLayerName) && bgLayerName != "blank")
        {
            Transform tra = WorldPoolMgr.Instance.GetCellFromPool();
            tileData.BgTra = tra;
            tra.position = tileData.PixPos;


            // 有铺平地，区分竖平地旋转
            WorldResMgr.Instance.SetFlipByType(tra, pos);
            WorldResMgr.Instance.SetSprite(bgLayerName, tra, "3", sortOrder);

            //是否是道路
            if (bgLayerName.Length == 3 && bgLayerName.StartsWith("w"))
            {
                WorldResMgr.Instance.ReplaceMaterialRoadSurface(tra);
            }
        }


        string showLayerName = LoaderHelper.Instance.GetTileImgName("showLayer", pos);

        if (!string.IsNullOrEmpty(showLayerName) && showLayerName != "blank")
        {
            Transform tra = WorldPoolMgr.Instance.GetCellFromPool();
            tileData.ShowTra = tra;
            // The "heitudi" image sets NoDelShow, and the resLayer branch below does the same.
            if (showLayerName == "heitudi")
            {
                tileData.NoDelShow = true;
            }
            tra.position = tileData.PixPos;
            WorldResMgr.Instance.SetSprite(showLayerName, tra, "4", sortOrder);

            //空地也当成对象处理
            Singleton<WorldObjsMgr>.Instance.CheckNeedShowBlankNoData(pos);


            // 如果是config_sprite_atlas表中，加载的精灵是立体图，并且需要镜头跟随， rotation和相机父物体一致
            SpriteAtlasInfo spriteInfo = WorldResMgr.Instance.GetSpriteInfoByName(showLayerName);
            // Upright sprites copy the camera root's local rotation so they face the camera; flat
            // ones keep the identity rotation.
            tra.transform.rotation = spriteInfo.IsUp ? Quaternion.Euler(WorldCameraMgr.Instance.GetCameraRoot().localEulerAngles) : Quaternion.identity;
            
        }


        string resLayerName = LoaderHelper.Instance.GetTileImgName("resLayer", pos);

        if (!string.IsNullOrEmpty(resLayerName) && resLayerName != "blank")
        {
            Transform tra = WorldPoolMgr.Instance.GetCellFromPool();
            tileData.ResTra = tra;
            if (resLayerName == "heitudi")
            {
                tileData.NoDelShow = true;
            }
            tra.position = tileData.PixPos;
            // The resource layer uses the same "4" sorting layer as showLayer but one order lower,
            // so it draws behind the showLayer sprite of the same tile.
            WorldResMgr.Instance.SetSprite(resLayerName, tra, "4", sortOrder - 1);

        }
    }

    void ShowIce(Transform tra, TileTransformData tileData)
    {
        int sortOrder = MapUtil.GetTileSortingOrder(tileData.MapPos);
        WorldResMgr.Instance.SetSprite("snow1111_1", tra, "2", sortOrder);
    }


    /// <summary>
    /// With no bgLayer name nothing is drawn and the cell keeps whatever sprite it had. "r00" turns
    /// the base cell into black ground. Any other name is drawn on the base cell, prefixed with "h"
    /// on even grid cells ("x1" becomes "hx1"), and a second pooled black cell at order -1 goes
    /// into ShowTra.
    /// </summary>
    void ShowWater(Transform tra, TileTransformData tileData)
    {

        string bgLayerName = LoaderHelper.Instance.GetTileImgName("bgLayer", tileData.MapPos);

        if (string.IsNullOrEmpty(bgLayerName))
        {
            return;
        }
        int sortOrder = MapUtil.GetTileSortingOrder(tileData.MapPos);
        if (bgLayerName.Equals("r00"))
        {
            WorldResMgr.Instance.SetSprite("blackGround", tra, "1", sortOrder);
        }
        else
        {
            // 偶数行
            string sorting = "4";

            string newName = bgLayerName;

            if (MapUtil.IsEvenGrid(tileData.MapPos))
            {
                newName = "h" + bgLayerName;
            }


            WorldResMgr.Instance.SetSprite(newName, tra, sorting, sortOrder);
            //额外显示黑色
            Transform blackTra = WorldPoolMgr.Instance.GetCellFromPool();
            tileData.ShowTra = blackTra;
            blackTra.position = tileData.PixPos;
            WorldResMgr.Instance.SetSprite("blackGround", tileData.ShowTra, "1", -1);
        }
    }

    // 添加迷雾
    void ShowFog(TileTransformData tileData)
    {
        Singleton<ModuleMgr>.Instance.MapOpen.ShowMapOpen(tileData);
    }

    /// <summary>
    /// 生成鼠标点击UI指示
    /// </summary>
    /// <param name="mapPos">点击坐标</param>
    public void AddTileInfoPanel(Vector2 mapPos,bool luaPanel = true)
    {
        // Clears the previous cursor, panels and hidden HUD before recording the new click. A
        // NO_SELECT_POS or out-of-map click stops after this clear.
        RemoveTileInfoPanel();
        WorldCameraMgr.ClickTilePos = mapPos;
        bool inMap = MapUtil.InMapRange(mapPos.x, mapPos.y);

        if (mapPos != MapDefine.NO_SELECT_POS && inMap)
        {
            WorldCameraMgr.IsClickMap = true;
            WorldResMgr.Instance.GetTileClickObj((clickObj) =>
            {
                //是否预制件替换
                int cityId = CacheMgr.Instance.BigMap.CheckIsCity(mapPos);

                // 如果点击处是城镇，则强制光标位置
                Vector3 forceWeight = Vector3.one;
                Vector3 offset = new Vector3(0, 0.5f, -0.03f);
                // City and NPC tiles snap mapPos, a variable captured by this callback, to their
                // anchor tile and use a doubled cursor with no vertical offset. The NPC lookup
                // runs on the already snapped position.
                if (cityId > 0)
                {
                    mapPos = MapUtil.GetTilePosByTileId(cityId);
                    offset = new Vector3(0, 0.0f, -0.03f);
                    forceWeight = Vector3.one * 2;
                }

                int npcId = WonderHelper.Instance.GetNpcTileId(mapPos);
                if (npcId > 0)
                {
                    mapPos = MapUtil.GetTilePosByTileId(npcId);

                    offset = new Vector3(0, 0.0f, -0.03f);
                    forceWeight = Vector3.one * 2;
                }

                // 地块上有未消失的野怪时隐藏光标
                NewEveryLandInfo tileLandInfo = GameLuaCaller.GetEveryLandInfo((int)mapPos.x, (int)mapPos.y);
                // A boss counts only while its DisappearTime is later than the current server
                // seconds; such a tile hides the cursor and opens monster info instead of the land
                // panel.
                bool hasBoss = tileLandInfo != null && tileLandInfo.BossLandInfo != null && tileLandInfo.BossLandInfo.DisappearTime > GameLuaCaller.GetSecTime();
                if (!hasBoss)
                {
                    Vector3 pos = MapUtil.Instance.ChangeMapPos2WorldPoint(mapPos);
                    clickObj.transform.parent = TransMapObjectsRoot;
                    clickObj.transform.position = offset + pos;
                    clickObj.transform.localScale = forceWeight;
                    clickObj.SetActive(true);
                }
                else
                {
                    clickObj.SetActive(false);
                }

                // While map data is being requested, no panel opens and ClickTilePos stays set.
                if (!CacheMgr.Instance.BigMap.IsReqMapData)
                {
                    //防止数据被覆盖，起始在执行btn点击时添加
                    if (luaPanel)
                    {
                        if (hasBoss)
                        {
                            LuaMgr.Instance.VoidCallFunc("OpenMonsterInfo", (int)mapPos.x, (int)mapPos.y);
                        }
                        else
                        {
                            ShowClickLandUIPanel(mapPos);
                        }
                    }

                    WorldCameraMgr.ClickTilePos = MapDefine.NO_SELECT_POS;
                }
            });
            WorldResMgr.Instance.SetSwitchPosEff(false, null);
        }
    }
    /// <summary>
    /// 跳转设置点击效果
    /// </summary>
    /// <param name="mapPos"></param>
    public void AddClickLandEffect(Vector2 mapPos)
    {
        if (CacheMgr.Instance.BigMap.IsReqMapData)
        {
             CacheMgr.Instance.BigMap.Jump2PosSelect = mapPos;
            
        }
        else
        {
            //是否预制件替换
            int cityId = CacheMgr.Instance.BigMap.CheckIsCity(mapPos);
            if (cityId > 0)
            {
                mapPos = MapUtil.GetTilePosByTileId(cityId);
            }
            int tileId = MapUtil.GetTileId(mapPos);
            TileTransformData tileData;
            if (_dicCurViewTiles.TryGetValue(tileId, out tileData))
            {
                if (!Singleton<ModuleMgr>.Instance.MapOpen.IsInFogArea(mapPos))
                {
                    WorldResMgr.Instance.SetSwitchPosEff(true, tileData.Cell.gameObject);
                }
                // luaPanel is false here, so this places the cursor but opens no Lua panel.
                AddTileInfoPanel(mapPos, false);

                WorldCameraMgr.IsClickMap = false;
                CacheMgr.Instance.BigMap.Jump2PosSelect = MapDefine.NO_SELECT_POS;
            }
        }
    }

    /// <summary>
    /// Last position passed to ShowClickLandUIPanel; it is (0, 0) until the first click, and
    /// RemoveTileInfoPanel reads it to restore the HUD.
    /// </summary>
    private Vector2 pos;
    /// <summary>
    /// Swaps the march popup for the ClickLand panel and hides the HUD of any city or wonder
    /// registered on the clicked tile id.
    /// </summary>
    private void ShowClickLandUIPanel(Vector2 mapPos)
    {
        pos = mapPos;
        LuaMgr.Instance.LuaTableCallFunc("OnRemoveUI", "MarchPopPanel");
        LuaMgr.Instance.VoidCallFunc("OnShowUI", "ClickLand", mapPos);
        int tileId = MapUtil.GetTileId((int)mapPos.x,(int)mapPos.y);
        WorldObjectCity city = null;
        Singleton<WorldObjsMgr>.Instance.MapCities.TryGetValue(tileId,out city);
        if (city != null)
        {
            city.ShowHud(false);
        }

        WorldObjectWonder wonder = null;
        Singleton<WorldObjsMgr>.Instance.MapWonders.TryGetValue(tileId,out wonder);
        if(wonder != null)
        {
            wonder.ShowHud(false);
        }
    }

    public bool IsInViewTile(int tileId)
    {
        return _dicCurViewTiles.ContainsKey(tileId);
    }

    public TileTransformData GetTileTransformData(int tileId)
    {
        TileTransformData data = null;
        _dicCurViewTiles.TryGetValue(tileId, out data);
        return data;
    }
    // 清理占用的地图数据
    public void ClearAllTile()
    {
        // 清理缓存数据
        CacheMgr.Instance.BigMap.ResetCache();
        CacheMgr.Instance.WorldTroop.ResetCache();
        // 当前地图地块处理
        foreach (int key in _dicCurViewTiles.Keys)
        {
            TileTransformPool.Instance.RemoveToPool(_dicCurViewTiles[key]);
            Singleton<WorldObjsMgr>.Instance.RemoveTileFromView(key, true);// 显示上时强制删除对象
            Singleton<WorldBossActionMgr>.Instance.RemoveBossCache(key);
        }
        // 当前行军路线处理
        foreach (KeyValuePair<long, WorldObjectMarch> tempTroop in Singleton<WorldObjsMgr>.Instance.MapMarchs)
        {
            tempTroop.Value.RecoverObject();
        }
        Singleton<WorldObjsMgr>.Instance.MapMarchs.Clear();
        _dicCurViewTiles.Clear();
    }

    /// <summary>
    /// Finds only tiles currently in view, using the same id mapping as DrawViewMap.
    /// </summary>
    public bool TryGetTileData(Vector2 gridPos, out TileTransformData data)
    {
        int id = MapUtil.GetTileId(gridPos);
        return _dicCurViewTiles.TryGetValue(id, out data);
    }
    /// <summary>
    /// Hides the cursor, closes three panels and shows again the city or wonder HUD that
    /// ShowClickLandUIPanel hid at pos.
    /// </summary>
    public void RemoveTileInfoPanel()
    {
        WorldResMgr.Instance.GetTileClickObj((clickObj) =>
        {
            clickObj.SetActive(false);
        });
        LuaMgr.Instance.LuaTableCallFunc("OnRemoveUI", "MarchPopPanel");
        LuaMgr.Instance.VoidCallFunc("OnRemoveUI", "ClickLand");
        LuaMgr.Instance.LuaTableCallFunc("OnRemoveUI", "ClickLine");

        int tileId = MapUtil.GetTileId((int)pos.x, (int)pos.y);
        WorldObjectCity city = null;
        Singleton<WorldObjsMgr>.Instance.MapCities.TryGetValue(tileId, out city);
        if (city != null)
        {
            city.ShowHud(true);
        }
        WorldObjectWonder wonder = null;
        Singleton<WorldObjsMgr>.Instance.MapWonders.TryGetValue(tileId, out wonder);
        if (wonder != null)
        {
            wonder.ShowHud(true);
        }
    }
}
