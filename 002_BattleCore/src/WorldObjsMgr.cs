/*
 * Keeps the client's world-map objects in step with server messages. Map-area replies and
 * ownership updates are first written into the big map cache, then turned into pooled world
 * objects. Those objects sit in per-kind dictionaries keyed by tile id (marches by their long id),
 * and each new one is queued for drawing through CommandDispather. An update normally recovers the
 * old object and adds a fresh one, while monsters and marches can be updated in place. A set of
 * pending tile ids lets tree sprites next to occupied tiles be swapped even when the tile's
 * transforms only appear later.
 */
using UnityEngine;
using SGF3140;
using System.Collections.Generic;


public class WorldObjsMgr : Singleton<WorldObjsMgr>
{

    /// <summary>
    /// Each dictionary holds at most one object per key. The Add methods skip keys that are already
    /// present, so replacing an object must go through the matching Update method.
    /// </summary>
    private readonly Dictionary<int, WorldObjectMonster> _mapMonsters;
    private readonly Dictionary<int, WorldObjectRelics> _mapRelics;
    private readonly Dictionary<int, WorldObjectCity> _mapCities;
    private readonly Dictionary<int, WorldObjectRes> _mapRes;
    private readonly Dictionary<int, WorldObjectWonder> _mapWonders;
    private readonly Dictionary<long, WorldObjectMarch> _mapMarchs;
    private readonly Dictionary<long, WorldObjectBelong> _mapBelong;
    /// <summary>
    /// 不用显示树的点
    /// </summary>
    private readonly Dictionary<int, int> _dicNoShowTree = new Dictionary<int, int>();

    public WorldObjsMgr()
    {
        this._mapMonsters = new Dictionary<int, WorldObjectMonster>();
        this._mapRelics = new Dictionary<int, WorldObjectRelics>();
        this._mapCities = new Dictionary<int, WorldObjectCity>();
        this._mapRes = new Dictionary<int, WorldObjectRes>();
        this._mapWonders = new Dictionary<int, WorldObjectWonder>();
        this._mapMarchs = new Dictionary<long, WorldObjectMarch>();
        this._mapBelong = new Dictionary<long, WorldObjectBelong>();
    }


    //WorldMap MapObject
    public Dictionary<int, WorldObjectMonster> MapMonsters
    { get { return _mapMonsters; } }

    /// <summary>
    /// These accessors return the live dictionaries, so a caller that adds or removes entries
    /// changes this manager's state directly.
    /// </summary>
    public Dictionary<int, WorldObjectRelics> MapRelics
    { get { return _mapRelics; } }

    public Dictionary<int, WorldObjectCity> MapCities
    { get { return _mapCities; } }

    public Dictionary<int, WorldObjectRes> MapRes
    { get { return _mapRes; } }

    public Dictionary<int, WorldObjectWonder> MapWonders
    { get { return _mapWonders; } }

    public Dictionary<long, WorldObjectMarch> MapMarchs
    { get { return _mapMarchs; } }

    public Dictionary<long, WorldObjectBelong> MapBelong
    { get { return _mapBelong; } }

    #region On ShowNearMap

    /// <summary>
    /// Sends a request only when the center is in map range and either the refresh is forced or the
    /// center has moved more than 4 from the last request. With the last request at (100,100), a
    /// center of (103,103) is about 4.24 away and sends; (102,102) is about 2.83 away and does
    /// nothing.
    /// </summary>
    public void DoReqShowNearMap(Vector2 mapCenterPos, bool isForceRef)
    {
        if (!MapUtil.InMapRange(mapCenterPos.x, mapCenterPos.y))
            return;

        if (isForceRef || Vector2.Distance(mapCenterPos, Singleton<CacheMgr>.Instance.BigMap.LastReqPos) > 4f)
        {
            // The flag and LastReqPos are set before sending, so calls arriving before the reply
            // measure distance from this new center. HandlerNewShowNearMap clears the flag.
            Singleton<CacheMgr>.Instance.BigMap.IsReqMapData = true;
            Singleton<CacheMgr>.Instance.BigMap.LastReqPos = mapCenterPos;
            Client2server.NewShowNearMap request = new Client2server.NewShowNearMap();
            // The int cast truncates, so a center of (12.7, 8.3) is sent as (12, 8).
            request.X = (int)mapCenterPos.x;
            request.Y = (int)mapCenterPos.y;
            request.IsForce = isForceRef ? 1 : 0;
            if (isForceRef)
            {
                // A forced request empties the big map cache first, so the reply rebuilds it from
                // scratch.
                Singleton<CacheMgr>.Instance.BigMap.ForceReqClearMap();
            }
            MonoBehaviourSingleton<GameFramework.NetworkManager>.Instance.Send(110, request);
        }
    }


    /// <summary>
    /// Handles the reply in a fixed order. Removed tiles leave the view and the cache, listed lands
    /// are then cached and shown, robot and player marches are added, and finally a click or jump
    /// made while waiting is resolved.
    /// </summary>
    public void HandlerNewShowNearMap(Client2server.NewShowNearMapRt newShowNearMapRt)
    {
        Singleton<CacheMgr>.Instance.BigMap.IsReqMapData = false;

        List<Client2server.RemoveXY> listRemove = newShowNearMapRt.RemoveXY;
        foreach (Client2server.RemoveXY item in listRemove)
        {
            int tileId = MapUtil.GetTileId(item.X, item.Y);
            // RemoveTileFromView is called without forceRemove here, so a city on the tile plays
            // its move-out and stays in MapCities instead of being recovered.
            RemoveTileFromView(tileId);
            Singleton<CacheMgr>.Instance.BigMap.RemBigTileCache(item.X, item.Y);
        }


        List<Client2server.NewEveryLandInfo> landInfos = newShowNearMapRt.Lands;
        foreach (Client2server.NewEveryLandInfo item in landInfos)
        {
            // Caching comes before ShowTileByLandInfo. That method returns early for tiles outside
            // the view, so off-screen lands are still cached.
            Singleton<CacheMgr>.Instance.BigMap.ChangeNewTileData(item);
            ShowTileByLandInfo(item);
        }

        List<Client2server.WalkRobot> walkRobots = newShowNearMapRt.WalkRobots;
        foreach (Client2server.WalkRobot item in walkRobots)
        {
            // Both lists go through AddWorldMarch. A boss attack may be taken by
            // WorldBossActionMgr, and an id already shown is updated or skipped.
            AddWorldMarch(item);
        }

        List<Client2server.WalkRobot> walkInfos = newShowNearMapRt.WalkInfos;
        foreach (Client2server.WalkRobot item in walkInfos)
        {
            AddWorldMarch(item);
        }

        if (WorldCameraMgr.IsClickMap && WorldCameraMgr.ClickTilePos != MapDefine.NO_SELECT_POS)//之前点击，现在才收到信息
        {
            // The flag is cleared before the panel opens, so the deferred panel appears once per
            // click.
            WorldCameraMgr.IsClickMap = false;
            Singleton<WorldMgr>.Instance.AddTileInfoPanel(WorldCameraMgr.ClickTilePos, true);
        }
        else if (Singleton<CacheMgr>.Instance.BigMap.Jump2PosSelect != MapDefine.NO_SELECT_POS)
        {
            // Reached only when no click is pending. The jump target is not cleared here.
            Singleton<WorldMgr>.Instance.AddClickLandEffect(Singleton<CacheMgr>.Instance.BigMap.Jump2PosSelect);
        }
    }

    /// <summary>
    /// 更新地块归属
    /// </summary>
    /// <param name="updateLand"></param>
    public void HandlerUpdateLandBelong(Client2server.UpdateLandBelong updateLand)
    {

        // A deleted cell is always dropped from the cache and has its boss death played. Its view
        // objects are removed only when the tile is currently in view.
        List<Client2server.CellPoint> dels = updateLand.Dels;
        foreach (Client2server.CellPoint item in dels)
        {
            int tileId = MapUtil.GetTileId(item.X, item.Y);
            Singleton<CacheMgr>.Instance.BigMap.RemoveNewTileData(tileId);
            Singleton<WorldBossActionMgr>.Instance.PlayDie(tileId);

            if (!Singleton<WorldMgr>.Instance.IsInViewTile(tileId))
                continue;

            RemoveTileFromView(tileId);
        }

        List<Client2server.NewEveryLandInfo> landInfos = updateLand.Lands;
        foreach (Client2server.NewEveryLandInfo item in landInfos)
        {
            int tileId = MapUtil.GetTileId(item.X, item.Y);
            // The cache is updated even for off-screen tiles; only in-view tiles get their objects
            // replaced.
            Singleton<CacheMgr>.Instance.BigMap.ChangeNewTileData(item);

            if (!Singleton<WorldMgr>.Instance.IsInViewTile(tileId))
                continue;

            // Only the first non-null info is applied, in the order boss, relic, castle, resource,
            // wonder, ownership. TileId is written into the info because the server sends X and Y,
            // while the dictionaries are keyed by tile id.
            if (item.BossLandInfo != null)
            {
                item.BossLandInfo.TileId = tileId;
                UpdateWorldMonster(item.BossLandInfo);
            }
            else if (item.RelicInfo != null)
            {
                item.RelicInfo.TileId = tileId;
                UpdateWorldRelic(item.RelicInfo);
            }
            else if (item.CastleInfo != null)
            {
                item.CastleInfo.TileId = tileId;
                UpdateWorldCity(item.CastleInfo);
            }
            else if (item.ResInfo != null)
            {
                // A resource cell of the resource-boss type also plays the boss death on this tile
                // before the resource object is rebuilt.
                if (item.CellType == (int)Client2server.CellType.WORLD_MAP_RES_BOSS)
                    Singleton<WorldBossActionMgr>.Instance.PlayDie(tileId);

                item.ResInfo.TileId = tileId;
                UpdateWorldRes(item.ResInfo);
            }
            else if (item.WonderInfo != null)
            {
                item.WonderInfo.TileId = tileId;
                UpdateWorldWonder(item.WonderInfo);
            }
            else if (item.BelongInfo != null)
            {
                item.BelongInfo.TileId = tileId;
                UpdateWorldBelong(item.BelongInfo);
            }

            // Runs for every in-view land, including one that carries no info. CheckNeedShowBlank
            // returns early when CellType is zero or less.
            Singleton<WorldObjsMgr>.Instance.CheckNeedShowBlank(true, item, MapDefine.NO_SELECT_POS);
        }

    }

    /// <summary>
    /// Adds but never replaces: every Add skips a tile already in its dictionary, so showing the
    /// same land twice keeps the first object.
    /// </summary>
    public void ShowTileByLandInfo(Client2server.NewEveryLandInfo landInfo)
    {
        int tileId = MapUtil.GetTileId(landInfo.X, landInfo.Y);
        if (!Singleton<WorldMgr>.Instance.IsInViewTile(tileId))
            return;

        if (landInfo.BossLandInfo != null)
        {
            landInfo.BossLandInfo.TileId = tileId;
            // The boss is registered with WorldBossActionMgr before its object is created.
            Singleton<WorldBossActionMgr>.Instance.AddBossCache(landInfo.BossLandInfo);
            AddWorldMonster(landInfo.BossLandInfo);
        }
        else if (landInfo.RelicInfo != null)
        {
            landInfo.RelicInfo.TileId = tileId;
            AddWorldRelic(landInfo.RelicInfo);
        }
        else if (landInfo.CastleInfo != null)
        {
            landInfo.CastleInfo.TileId = tileId;
            AddWorldCity(landInfo.CastleInfo);
        }
        else if (landInfo.ResInfo != null)
        {
            landInfo.ResInfo.TileId = tileId;
            AddWorldRes(landInfo.ResInfo);
        }
        else if (landInfo.WonderInfo != null)
        {
            landInfo.WonderInfo.TileId = tileId;
            AddWorldWonder(landInfo.WonderInfo);
        }
        else if (landInfo.BelongInfo != null)
        {
            landInfo.BelongInfo.TileId = tileId;
            AddWorldBelong(landInfo.BelongInfo);
        }

        Singleton<WorldObjsMgr>.Instance.CheckNeedShowBlank(true, landInfo, MapDefine.NO_SELECT_POS);
    }


    /// <summary>
    /// show世界地图上的行军
    /// </summary>
    /// <param name="walkRobotShowMsg">Walk robot.</param>
    public void HandlerUpdateWalkRobot(Client2server.WalkRobotShow walkRobotShowMsg)
    {
        Debug.LogFormat("收到消息3140");
        // Only the ADD and DEL show types are handled; any other value is ignored.
        int type = walkRobotShowMsg.ShowTye;
        if (type == (int)ARMY_STATUS.ADD)//增加
        {
            Debug.LogFormat("行军线变化【3140】新增:{0}", walkRobotShowMsg.WalkRobots.WalkOnlyId);
            AddWorldMarch(walkRobotShowMsg.WalkRobots);
        }
        else if (type == (int)ARMY_STATUS.DEL)//删除
        {
            Debug.LogFormat("行军线变化【3140】删除:{0}", walkRobotShowMsg.WalkRobots.WalkOnlyId);
            RemoveWorldMarch(walkRobotShowMsg.WalkRobots);
        }
    }
    #endregion

    #region BelongLand


    /// <summary>
    /// Takes an object from the pool for the server data, stores it under its tile id and queues it
    /// for drawing. It does nothing if the tile already has one. The caller must set TileId first.
    /// </summary>
    private void AddWorldBelong(Client2server.BelongLandInfo serverData)
    {
        if (!MapBelong.ContainsKey(serverData.TileId))
        {
            WorldObjectBelong worldObjectRes = WorldObjectBelong.Pool.GetItem(serverData);
            MapBelong.Add(serverData.TileId, worldObjectRes);
            CommandDispather.Instance.AddDrawObjectCommand(worldObjectRes);
        }
    }

    /// <summary>
    /// Replaces rather than updates. The old object is removed and returned to its pool before the
    /// Add, since the Add would otherwise skip the occupied tile.
    /// </summary>
    public void UpdateWorldBelong(Client2server.BelongLandInfo serverData)
    {
        WorldObjectBelong worldObjectRes;
        MapBelong.TryGetValue(serverData.TileId, out worldObjectRes);
        if (worldObjectRes != null)
        {
            MapBelong.Remove(serverData.TileId);
            worldObjectRes.RecoverObject();
        }
        AddWorldBelong(serverData);
    }
    #endregion
    #region Monster

    private void AddWorldMonster(Client2server.BossLandInfo monsterServerData)
    {
        if (!MapMonsters.ContainsKey(monsterServerData.TileId))
        {
            WorldObjectMonster worldObjectMonster = WorldObjectMonster.Pool.GetItem(monsterServerData);
            MapMonsters.Add(monsterServerData.TileId, worldObjectMonster);
            CommandDispather.Instance.AddDrawObjectCommand(worldObjectMonster);
        }
    }

    /// <summary>
    /// When a monster already exists, one of three cases applies. While its boss action is not
    /// Idle, only the stored data is swapped, so the animation keeps running. With the same BossId
    /// it updates in place. With a different BossId it is removed and recovered. The Add at the end
    /// therefore creates an object only in that last case, or when none existed.
    /// </summary>
    public void UpdateWorldMonster(Client2server.BossLandInfo monsterServerData)
    {
        WorldObjectMonster worldObjectCity;
        MapMonsters.TryGetValue(monsterServerData.TileId, out worldObjectCity);
        if (worldObjectCity != null)
        {
            if (Singleton<WorldBossActionMgr>.Instance.GetBossPlayState(monsterServerData.TileId) != BossPlayState.Idle)
            {
                worldObjectCity.MonsterServerData = monsterServerData;
            }
            else if (worldObjectCity.MonsterServerData.BossId == monsterServerData.BossId)
            {
                worldObjectCity.UpdateData(monsterServerData);
            }
            else
            {
                MapMonsters.Remove(monsterServerData.TileId);
                worldObjectCity.RecoverObject();
            }
        }

        AddWorldMonster(monsterServerData);
    }

    public void UpdateWorldMonsterHp(Client2server.MonsterDamageInfo msg)
    {
        // The hit is shown only if a monster object sits on that tile; otherwise the message has
        // no effect.
        int tileId = MapUtil.GetTileId(msg.PosX, msg.PosY);
        WorldObjectMonster worldObjectCity;
        MapMonsters.TryGetValue(tileId, out worldObjectCity);
        if (worldObjectCity != null)
        {
            worldObjectCity.ShowBossHurt(msg.CostHp);
        }
    }
    #endregion

    #region Relics
    private void AddWorldRelic(Client2server.RelicLandInfo relicsLandInfo)
    {
        if (!MapRelics.ContainsKey(relicsLandInfo.TileId))
        {
            WorldObjectRelics worldObjectRes = WorldObjectRelics.Pool.GetItem(relicsLandInfo);
            MapRelics.Add(relicsLandInfo.TileId, worldObjectRes);
            CommandDispather.Instance.AddDrawObjectCommand(worldObjectRes);
        }
    }

    /// <summary>
    /// Same replace pattern as UpdateWorldBelong.
    /// </summary>
    public void UpdateWorldRelic(Client2server.RelicLandInfo relicsLandInfo)
    {
        WorldObjectRelics worldObjectRes;
        MapRelics.TryGetValue(relicsLandInfo.TileId, out worldObjectRes);
        if (worldObjectRes != null)
        {
            MapRelics.Remove(relicsLandInfo.TileId);
            worldObjectRes.RecoverObject();
        }
        AddWorldRelic(relicsLandInfo);
    }
    #endregion

    #region March


    /// <summary>
    /// Delegates to AddWorldMarch, which refreshes an existing march in place when its OverTime has
    /// changed.
    /// </summary>
    public void UpdateWorldMarch(Client2server.WalkRobot marchServerData)
    {
        AddWorldMarch(marchServerData);
    }

    public void AddWorldMarch(Client2server.WalkRobot marchServerData)
    {
        // When WorldBossActionMgr takes the march as a boss attack, it is neither cached nor drawn
        // here.
        if (Singleton<WorldBossActionMgr>.Instance.PlayAtk(marchServerData))
            return;

        // The line is cached in every stage, but objects are made only in the World stage. A march
        // received elsewhere is therefore in WalkLines but not in MapMarchs.
        Singleton<CacheMgr>.Instance.WorldTroop.AddLineCache(marchServerData);
        if (Singleton<GameStageMachine>.Instance.GetCurStageType == GameStageType.World)
        {
            if (MapMarchs.ContainsKey(marchServerData.WalkOnlyId))
            {
                var lineObj = MapMarchs[marchServerData.WalkOnlyId];
                // An existing march is refreshed only when its OverTime differs. An equal
                // OverTime, or an object with no ServerData, only logs a warning.
                if (lineObj.ServerData != null && marchServerData.OverTime != lineObj.ServerData.OverTime)
                {
                    lineObj.UpdateData(marchServerData);
                }
                else
                {
                    Debug.LogWarningFormat("添加行军线，重复编号:{0}", marchServerData.WalkOnlyId);
                }

            }
            else
            {
                WorldObjectMarch lineObj = WorldObjectMarch.Pool.GetItem(marchServerData);
                MapMarchs.Add(marchServerData.WalkOnlyId, lineObj);
                CommandDispather.Instance.AddDrawObjectCommand(lineObj);
            }
        }
    }

    private void RemoveWorldMarch(Client2server.WalkRobot marchServerData)
    {
        long id = marchServerData.WalkOnlyId;
        // The cached line is removed in every stage, matching how AddWorldMarch caches in every
        // stage.
        Singleton<CacheMgr>.Instance.WorldTroop.WalkLines.Remove(id);

        if (Singleton<GameStageMachine>.Instance.GetCurStageType == GameStageType.World)
        {
            WorldObjectMarch lineObj = null;
            MapMarchs.TryGetValue(id, out lineObj);
            if (lineObj != null)
            {
                MapMarchs.Remove(id);
                lineObj.RecoverObject();
            }
            else
            {
                Debug.LogWarningFormat("移除行军线，重复编号:{0}", id);
            }
        }
    }

    public void UpdateAllianceMarch()
    {
    }

    public void OnUpdate()
    {
        //time by sec
        double serverTime = Singleton<TimeUtil>.Instance.GetTime() / (double)1000f;

        //==行军中士兵状态切换共用一个计时器
        foreach (KeyValuePair<long, WorldObjectMarch> var in MapMarchs)
        {
            // Every march gets the same time value. UpdateArmyPos must not add or remove MapMarchs
            // entries, because changing a Dictionary during foreach throws
            // InvalidOperationException.
            var.Value.UpdateArmyPos(serverTime);
        }

    }

    #endregion

    #region City


    /// <summary>
    /// After the Add, the move-in animation plays if this tile equals MoveCityInTileId. This check
    /// runs whether or not a new object was created.
    /// </summary>
    private void AddWorldCity(Client2server.CastleLandInfo cityServerData)
    {
        if (!MapCities.ContainsKey(cityServerData.TileId))
        {
            WorldObjectCity worldCity = WorldObjectCity.Pool.GetItem(cityServerData);
            MapCities.Add(cityServerData.TileId, worldCity);
            CommandDispather.Instance.AddDrawObjectCommand(worldCity);
        }

        if (Singleton<CacheMgr>.Instance.BigMap.MoveCityInTileId == cityServerData.TileId)
        {
            MoveCityIn(cityServerData.TileId);
        }
    }

    /// <summary>
    /// An existing city is recovered and rebuilt. If no city was on the tile, it counts as one that
    /// moved in: the tile is stored as MoveCityInTileId, and AddWorldCity then plays ShowMoveIn on
    /// the new object.
    /// </summary>
    public void UpdateWorldCity(Client2server.CastleLandInfo cityServerData)
    {
        WorldObjectCity worldObjectCity;
        MapCities.TryGetValue(cityServerData.TileId, out worldObjectCity);
        if (worldObjectCity != null)
        {
            this.MapCities.Remove(cityServerData.TileId);
            worldObjectCity.RecoverObject();
        }
        else
        {
            //没找到就是迁城过来的了
            Debug.LogWarning("迁城上来了");
            Singleton<CacheMgr>.Instance.BigMap.MoveCityInTileId = cityServerData.TileId;
        }
        AddWorldCity(cityServerData);
    }

    public void MoveCityIn(int tileId)
    {
        WorldObjectCity worldObjectCity;
        MapCities.TryGetValue(tileId, out worldObjectCity);
        if (worldObjectCity != null)
        {
            worldObjectCity.ShowMoveIn();
        }
    }

    /// <summary>
    /// Only cities with an AllianceId above zero have their HUD reset.
    /// </summary>
    public void UpdateCityAlliance()
    {
        foreach (KeyValuePair<int, WorldObjectCity> var in MapCities)
        {
            if (var.Value.CastleInfo.AllianceId > 0)
            {
                var.Value.ResetHud();
            }
        }
    }
    #endregion

    #region Res

    private void AddWorldRes(Client2server.ResLandInfo resServerData)
    {
        if (!MapRes.ContainsKey(resServerData.TileId))
        {
            WorldObjectRes worldObjectRes = WorldObjectRes.Pool.GetItem(resServerData);

            MapRes.Add(resServerData.TileId, worldObjectRes);
            CommandDispather.Instance.AddDrawObjectCommand(worldObjectRes);
        }
    }


    public void UpdateWorldRes(Client2server.ResLandInfo resServerData)
    {
        WorldObjectRes worldObjectRes;
        MapRes.TryGetValue(resServerData.TileId, out worldObjectRes);
        if (worldObjectRes != null)
        {
            MapRes.Remove(resServerData.TileId);
            worldObjectRes.RecoverObject();
        }
        AddWorldRes(resServerData);
    }
    #endregion
    #region Wonder

    private void AddWorldWonder(Client2server.WonderLandInfo wonderServerData)
    {
        if (!MapWonders.ContainsKey(wonderServerData.TileId))
        {
            WorldObjectWonder worldObjectRes = WorldObjectWonder.Pool.GetItem(wonderServerData);

            MapWonders.Add(wonderServerData.TileId, worldObjectRes);
            CommandDispather.Instance.AddDrawObjectCommand(worldObjectRes);
        }
    }

    public void UpdateWorldWonder(Client2server.WonderLandInfo wonderServerData)
    {
        WorldObjectWonder worldObjectRes;
        MapWonders.TryGetValue(wonderServerData.TileId, out worldObjectRes);
        if (worldObjectRes != null)
        {
            MapWonders.Remove(wonderServerData.TileId);
            worldObjectRes.RecoverObject();
        }
        AddWorldWonder(wonderServerData);
    }
    #endregion

    #region MempryGC




    /// <summary>
    /// Clears one tile. WorldBossActionMgr checks first. A city is recovered when forceRemove is
    /// set; otherwise it stays in MapCities, plays a move-out and is stored as MoveCityOutTileId.
    /// Relics, resources and wonders are recovered, then the tree blanking around the tile is
    /// undone and any pending entry is dropped.
    /// </summary>
    public void RemoveTileFromView(int tileId, bool forceRemove = false)
    {
        Singleton<WorldBossActionMgr>.Instance.CheckNextPlay(tileId, forceRemove);

        WorldObjectCity worldObjectCity = null;
        MapCities.TryGetValue(tileId, out worldObjectCity);
        if (worldObjectCity != null)
        {
            if (forceRemove)//强行移除显示
            {
                MapCities.Remove(tileId);
                worldObjectCity.RecoverObject();
            }
            else
            {
                Singleton<CacheMgr>.Instance.BigMap.MoveCityOutTileId = tileId;
                worldObjectCity.ShowMoveOut();
            }
        }

        WorldObjectRelics worldObjectRes = null;
        MapRelics.TryGetValue(tileId, out worldObjectRes);
        if (worldObjectRes != null)
        {
            MapRelics.Remove(tileId);
            worldObjectRes.RecoverObject();
        }

        WorldObjectRes worldObjectResTmp = null;
        MapRes.TryGetValue(tileId, out worldObjectResTmp);
        if (worldObjectResTmp != null)
        {
            MapRes.Remove(tileId);
            worldObjectResTmp.RecoverObject();
        }

        WorldObjectWonder worldObjectWonder = null;
        MapWonders.TryGetValue(tileId, out worldObjectWonder);
        if (worldObjectWonder != null)
        {
            MapWonders.Remove(tileId);
            worldObjectWonder.RecoverObject();
        }

        //移除地表显示
        Vector2 mapPos = MapUtil.GetTilePosByTileId(tileId);
        // Passing false with a position instead of land data makes CheckNeedShowBlank restore the
        // surrounding sprites rather than blank them.
        Singleton<WorldObjsMgr>.Instance.CheckNeedShowBlank(false, null, mapPos);
        _dicNoShowTree.Remove(tileId);
    }

    /// <summary>
    /// Ignored outside the World stage; inside it, every tile is cleared.
    /// </summary>
    public void HandlerBigMapRef(Client2server.BigMapRef msg)
    {
        if (Singleton<GameStageMachine>.Instance.GetCurStageType != GameStageType.World)
        {
            return;
        }
        Singleton<WorldMgr>.Instance.ClearAllTile();
    }

    /// <summary>
    /// Order matters. Tiles are cleared first, the view is switched to (x, y) through Lua, and then
    /// a forced request empties the cache and asks for the area again.
    /// </summary>
    public void ResetMap(int x, int y)
    {
        Debug.Log("ResetMap");
        Singleton<WorldMgr>.Instance.ClearAllTile();
        GameLuaCaller.SwitchPos(x, y, false, true, null, null);
        DoReqShowNearMap(new Vector2((float)x, (float)y), true);
    }

    /// <summary>
    /// bOnlyTree 仅改变树的,这个范围大点
    /// </summary>
    /// <param name="mapPos"></param>
    private void DoChangeMapResBlank(Vector2 mapPos, bool bBlank, bool onlyTree = false)
    {
        // With bBlank true, onlyTree swaps the tree sprite for treeRoot and full mode activates
        // ShowTra. With false, onlyTree restores the original image and full mode hides ShowTra
        // unless NoDelShow is set. In tree-only mode, tiles whose showLayer image does not start
        // with tree_ are skipped.
        int tileId = MapUtil.GetTileId(mapPos);

        //以前是森林的多一个判断
        if (onlyTree)
        {
            string imgName = Singleton<LoaderHelper>.Instance.GetTileImgName("showLayer", mapPos);
            if (!imgName.StartsWith("tree_"))
                return;
        }

        // Without a ShowTra the change cannot be applied yet. A blank is remembered in
        // _dicNoShowTree and an unblank forgets it.
        TileTransformData tileChange = Singleton<WorldMgr>.Instance.GetTileTransformData(tileId);

        //树后来动态创建了
        if (tileChange != null && tileChange.ShowTra != null)
        {
            Client2server.NewEveryLandInfo mapTileInfo = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(tileId);

            // The pending entry is dropped because the change is applied now.
            _dicNoShowTree.Remove(tileId);
            // Restoring is refused while the tile still holds cached data with a positive CellType
            // or CheckIsCity returns above zero, so an occupied tile keeps its current state.
            if (!bBlank && mapTileInfo != null )
            {
                //城因为也是外面发协议的
                if (mapTileInfo.CellType > 0 )
                    return;

                if (Singleton<CacheMgr>.Instance.BigMap.CheckIsCity(mapPos) > 0)
                    return;
            }

            if (onlyTree)
            {
                string imgName = Singleton<LoaderHelper>.Instance.GetTileImgName("showLayer", mapPos);
                // A blanked tile shows treeRoot; unblanking reloads the tile's own image name.
                string res = bBlank ? "treeRoot" : imgName;
                Singleton<WorldResMgr>.Instance.SetSprite(res, tileChange.ShowTra, "4", MapUtil.GetTileSortingOrder(mapPos));
            }
            else if (!bBlank)//怕改变后端地块,这个被多隐藏一次，但不会影响其他效果
            {
                if (!tileChange.NoDelShow)
                {
                    tileChange.ShowTra.gameObject.SetActive(false);
                }
            }
            else
            {
                tileChange.ShowTra.gameObject.SetActive(true);
            }
        }
        else
        {
            if (bBlank)
            {
                if (!_dicNoShowTree.ContainsKey(tileId))
                    _dicNoShowTree[tileId] = 1;
            }
            else
            {
                _dicNoShowTree.Remove(tileId);
            }
        }
    }

    /// <summary>
    /// 初始化时的判断，那时候没有世界对象数据，也就是论坛探索一圈到达该点要发协议才判断
    /// </summary>
    public void CheckNeedShowBlankNoData(Vector2 pos)
    {
        // Tiles with cached data have their ShowTra activated through full blank mode. A blank
        // recorded while the tile had no transforms is then applied in tree-only mode and taken
        // out of the set.
        if (Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(pos) != null)
        {
            DoChangeMapResBlank(pos, true);
        }

        //优化，超过还是要判断的
        int tileId = MapUtil.GetTileId(pos);
        if (_dicNoShowTree.ContainsKey(tileId))
        {
            DoChangeMapResBlank(pos, true, true);
            _dicNoShowTree.Remove(tileId);
        }
    }

    /// <summary>
    /// 处理地图的木桩遮挡问题
    /// </summary>
    /// <param name="bBlank"></param>
    public void CheckNeedShowBlank(bool bBlank, Client2server.NewEveryLandInfo curLandInfo, Vector2 delPos)
    {
        // With bBlank true a land is required. With false, delPos is used and curLandInfo is
        // ignored.
        if (bBlank && curLandInfo == null)
            return;

        if (!bBlank)//考虑到移除时有可能被绕过，这种情况要排除
        {
            int tileId = MapUtil.GetTileId(delPos);
            if (_dicNoShowTree.ContainsKey(tileId))
            {
                _dicNoShowTree.Remove(tileId);
            }
        }

        Vector2 curPos = bBlank ? new Vector2(curLandInfo.X, curLandInfo.Y) : delPos;

        // Lands with a CellType of zero or less are not blanked. For removals, the pending entry
        // at delPos has already been cleared above.
        if (bBlank && curLandInfo.CellType <= 0)
            return;

        // With maxRow at 1 the loop runs once and bHor is 0. For curPos (10,20), the tile itself
        // changes in full mode, and (11,20), (10,21) and (11,21) change in tree-only mode.
        int maxRow = 1;//策划觉得消耗太大，限制成一木桩吧
        int fange;
        for (fange = 1; fange <= maxRow; ++fange)
        {
            DoChangeMapResBlank(new Vector2(curPos.x, curPos.y), bBlank);
            // bHor becomes 1 only on a second pass, which would need maxRow of at least 2; topPos
            // would then be (x+2, y+1).
            int bHor = fange == 2 ? 1 : 0;//圈数是2的木桩要斜着走会多一格
            Vector2 topPos = new Vector2(curPos.x + fange, curPos.y + bHor);
            DoChangeMapResBlank(topPos, bBlank, true);
            Vector2 leftPos = new Vector2(curPos.x + bHor, curPos.y + fange);
            DoChangeMapResBlank(leftPos, bBlank, true);
            Vector2 leftTopPos = new Vector2(curPos.x + fange, curPos.y + fange);
            DoChangeMapResBlank(leftTopPos, bBlank, true);
        }
    }


    #endregion


}
