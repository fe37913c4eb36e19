/*
 * Draws and handles the fog areas of the world map. Each config entry in DicMapOpen gives a fog's
 * id, its lower-left tile (unitPos) and the side of its square (unitRange). RefFogArea runs on the
 * enter-game result and fills a tile-to-fog-id table. FindMapOpenVoByPos, IsInFogArea and
 * ShowMapOpen all read that table, so they find nothing before it runs. ShowMapOpen uses the fog
 * state cached in CacheMgr to draw sprites on each fog's centre tile, and clicks on those sprites
 * move the camera and then act on that state. Two event handlers update the centre sprites later:
 * one on a lord level-up, and one when the prize panel closes after OnGainFogPrizeDone has
 * recorded the fog.
 */
using game.main;
using System;
using System.Collections.Generic;
using GameFramework.EventSystem;
using UnityEngine;
using XLua;

//-----------------------------------------------------
// 功能描述：迷雾
// 文件名：Scripts/Modules/MapOpenModule.cs
//-----------------------------------------------------
public class MapOpenModule : BaseModule
{
    // 所有迷雾的配置(中心坐标，迷雾id)
    private Dictionary<int, MapOpenSt> _dicMapOpenCfg = null;

    //key=tileId, value=迷雾id
    private readonly Dictionary<int, int> _dicFogArea = new Dictionary<int, int>();

    // 领完奖励的迷雾
    private int _prizeSiteId = 0;

    //加特效id
    private const int FlogAddEffectId = 10020;

    //移除特效id
    private const int FlogRemoveEffectId = 10021;

    /// <summary>
    /// Sprite names passed to WorldResMgr.SetSprite. The lock and prize-box names go on the state
    /// icon above the fog. The finished name replaces the fog sprite itself.
    /// </summary>
    private const string FogStateIconLock = "fog_Lock";

    private const string FogStateIconBattle = "playerCity1";

    private const string FogStateIconFinsh = "relic";

    private const string FogStateCanPrizeBox = "fog_box";

    public MapOpenModule()
    {
    }

    public override void OnInit()
    {
        // The enter-game result is what builds the fog-area table through RefFogArea.
        Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.EnterGameRt, OnEnterGameRt);
        Singleton<LuaEventMgr>.Instance.AddEventListener(LuaEventType.LordLevelUp, OnLordLevelUp);
        Singleton<LuaEventMgr>.Instance.AddEventListener(LuaEventType.ClosePrizePanel, OnClosePrizePanel);
    }

    // 进游戏返回结果
    void OnEnterGameRt()
    {
        RefFogArea();
    }

    public void ShowMapOpen(TileTransformData tileData)
    {
        Vector2 mapPos = tileData.MapPos;
        // Tiles outside every fog area return here. Tiles inside an area that are not its centre
        // get nothing drawn either, because of the check below.
        MapOpenSt mapOpenData = FindMapOpenVoByPos(mapPos);
        if (mapOpenData == null)
        {
            return;
        }

        if (IsFogCenter(tileData.MapPos))
        {
            FogState fogState = Singleton<CacheMgr>.Instance.GameActivity.GetFogState(mapOpenData.unitId);

            if (fogState == FogState.Lock)
            {
                // Sort offsets of 2 for the fog and 3 for the icon keep the icon drawn above the
                // fog. The (0, 0.5) offset places the icon half a unit above the tile's world
                // point.
                tileData.FogTra = AddTile(mapOpenData.unitModel, Vector2.zero, tileData, 2);
                tileData.FogStateTra = AddTile(FogStateIconLock, new Vector2(0.0f, 0.5f), tileData, 3);
            }
            else if (fogState == FogState.CanFight)
            {
                // CanFight draws only the fog model. Finish swaps the model for the relic sprite.
                // Neither of them creates a state icon.
                tileData.FogTra = AddTile(mapOpenData.unitModel, Vector2.zero, tileData, 2);
            }
            else if (fogState == FogState.CanPrize)
            {
                tileData.FogTra = AddTile(mapOpenData.unitModel, Vector2.zero, tileData, 2);
                tileData.FogStateTra = AddTile(FogStateCanPrizeBox, new Vector2(0.0f, 0.5f), tileData, 3);
            }
            else if (fogState == FogState.Finish)
            {
                tileData.FogTra = AddTile(FogStateIconFinsh, Vector2.zero, tileData, 2);
            }

            // The HUD is anchored to FogTra, the fog sprite just set, and its id is kept on the
            // tile data.
            WorldObjectFog objMonsterCity = new WorldObjectFog(mapOpenData.unitId);
            objMonsterCity.ObjTrans = tileData.FogTra;
            //设置3d文字位置
            tileData.FogHUDId =
                Singleton<WorldHUDMgr>.Instance.CreateHUD(objMonsterCity);
        }
    }

    private Transform AddTile(string stateImg, Vector2 pos, TileTransformData traData, int sortOrderAdd)
    {
        // An empty sprite name returns null without taking a pool cell, so FogTra or FogStateTra
        // can stay null when a config has no unitModel.
        if (string.IsNullOrEmpty(stateImg)) return null;

        Transform cellTrans = Singleton<WorldPoolMgr>.Instance.GetCellFromPool();
        Singleton<WorldResMgr>.Instance.SetSprite(stateImg, cellTrans, "9", sortOrderAdd);

        // The cell's position is the tile's world point plus the offset. For example, an offset of
        // (0, 0.5) lifts the cell half a unit above the tile.
        Vector2 worldPoint = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(traData.MapPos);
        cellTrans.position = worldPoint + pos;

        // The Trigger layer, the FogState tag and the BoxCollider are what make the cell
        // clickable; pooled cells keep their collider, so one is only added when missing. The name
        // carries the fog id that OnClickFogStateIcon reads.
        cellTrans.name = "FogState" + FindMapOpenVoByPos(traData.MapPos).unitId;
        cellTrans.gameObject.layer = LayerMask.NameToLayer("Trigger");
        cellTrans.gameObject.tag = "FogState";
        if (cellTrans.gameObject.GetComponent<BoxCollider>() == null)
            cellTrans.gameObject.AddComponent<BoxCollider>();

        return cellTrans;
    }

    public void OnClickFog(GameObject goFog)
    {
        // The name is expected to be "mapOpenFog" followed by the id, as AddFogEff names its
        // effect. int.Parse throws if what remains is not an integer. The camera then moves to the
        // fog's centre.
        string fogId = goFog.name.Replace("mapOpenFog", "");
        int mapOpenId = int.Parse(fogId);
        MapOpenSt mapOpenVo;
        Singleton<ConfigManager>.Instance.DicMapOpen.TryGetValue(mapOpenId, out mapOpenVo);
        if (mapOpenVo == null) return;

        Vector2 cenerPos = GetFogCenterPos(mapOpenVo.unitPos.x, mapOpenVo.unitPos.y, mapOpenVo.unitRange);
        Singleton<WorldActionMgr>.Instance.SwitchPosition(cenerPos, true, false, false, 0, null);
    }

    public void OnClickFogStateIcon(GameObject goFogState)
    {
        // The name is expected to be "FogState" followed by the id, as AddTile names its cells.
        string fogId = goFogState.name.Replace("FogState", "");
        int intFogId = int.Parse(fogId);

        MapOpenSt mapOpenSt;
        Singleton<ConfigManager>.Instance.DicMapOpen.TryGetValue(intFogId, out mapOpenSt);
        if (mapOpenSt == null) return;
        FogState fogState = Singleton<CacheMgr>.Instance.GameActivity.GetFogState(intFogId);
        Vector2 centerMapPos = GetFogCenterPos(mapOpenSt.unitPos.x, mapOpenSt.unitPos.y, mapOpenSt.unitRange);
        int tileId = MapUtil.GetTileId(centerMapPos);
        // If the centre tile has no transform data, nothing happens for any state.
        TileTransformData tileData = Singleton<WorldMgr>.Instance.GetTileTransformData(tileId);
        if (tileData != null)
        {
            switch (fogState)
            {
                    case FogState.Lock:
                    {
                        // Every branch first moves the camera to the fog centre and runs its
                        // action in the callback after the move. Here the Lua lock panel is opened
                        // with the fog id at table index 1.
                        Singleton<WorldActionMgr>.Instance.SwitchPosition(centerMapPos, true, false, false, 0, () =>
                        {
                            LuaTable param = Singleton<LuaMgr>.Instance.CreateLuaTable();
                            param.Set(1, intFogId);
                            Singleton<LuaMgr>.Instance.VoidCallFunc("OnShowUI", "MapOpenLockPanel", param);
                        });
                        break;
                    }
                    case FogState.CanFight:
                    {
                        // CanFight and Finish set IsClickMap before the move and then open the
                        // tile info panel at the centre.
                        WorldCameraMgr.IsClickMap = true;
                        Singleton<WorldActionMgr>.Instance.SwitchPosition(centerMapPos, true, false, false, 0, () =>
                        {
                            Singleton<WorldMgr>.Instance.AddTileInfoPanel(centerMapPos, true);
                        });
                        break;
                    }
                    case FogState.CanPrize:
                    {
                        Singleton<WorldActionMgr>.Instance.SwitchPosition(centerMapPos, true, false, false, 0, () =>
                        {
                            // The fog id is sent to the Lua side as a string.
                            Singleton<LuaEventMgr>.Instance.DispatchLuaEvent(LuaEventType.GainFogPrize, Convert.ToString(intFogId));
                        });
                        break;
                    }
                    case FogState.Finish:
                    {
                        WorldCameraMgr.IsClickMap = true;
                        Singleton<WorldActionMgr>.Instance.SwitchPosition(centerMapPos, true, false, false, 0, () =>
                        {
                            Singleton<WorldMgr>.Instance.AddTileInfoPanel(centerMapPos, true);
                        });
                        break;
                    }
            }
        }
    }

    public void OnGainFogPrizeDone(int fogId)
    {
        // Records which fog's prize was taken, so the next ClosePrizePanel event plays its
        // removal. The value 0 means no removal is pending.
        _prizeSiteId = fogId;
    }

    void OnLordLevelUp(object eventData)
    {
        LuaTable param = (LuaTable) eventData;
        // The event table holds the previous level at index 1 and the new level at index 2.
        int preLevel = param.Get<int, int>(1);
        int curLevel = param.Get<int, int>(2);

        // Level-ups outside the World stage change no sprites.
        if (Singleton<GameStageMachine>.Instance.GetCurStageType != GameStageType.World) return;

        Dictionary<int, MapOpenSt> dicFogCfg = Singleton<ConfigManager>.Instance.DicMapOpen;
        foreach (var mapOpenSt in dicFogCfg.Values)
        {
            Vector2 fogCenterPos = GetFogCenterPos(mapOpenSt.unitPos.x, mapOpenSt.unitPos.y, mapOpenSt.unitRange);
            int tileId = MapUtil.GetTileId(fogCenterPos);
            // Only fogs whose centre tile is in view are updated here.
            if (!Singleton<WorldMgr>.Instance.IsInViewTile(tileId)) continue;

            int fogId = mapOpenSt.unitId;
            FogState fogState = Singleton<CacheMgr>.Instance.GameActivity.GetFogState(fogId);
            if (fogState != FogState.CanFight) continue;
                
            int levelLimit = mapOpenSt.preconditionLv;
            // Only fogs whose required level was crossed by this level-up change. With a limit of
            // 10, going from 9 to 10 updates the fog, while going from 10 to 11 skips it.
            if (preLevel < levelLimit && curLevel >= levelLimit)
            {
                TileTransformData tileData = Singleton<WorldMgr>.Instance.GetTileTransformData(tileId);
                // This reads FogTra of the centre tile's data without a null check, and searches
                // its children for one tagged FogState.
                GameObject goFogState = Singleton<GameObjectUtil>.Instance.FindChildByTag(tileData.FogTra.gameObject,"FogState");
                if (goFogState != null)
                {
                    SpriteRenderer sr = goFogState.GetComponent<SpriteRenderer>();
                    if (sr != null)
                    {
                        SpriteAtlasInfo atlasInfo = Singleton<WorldResMgr>.Instance.GetSpriteInfoByName(mapOpenSt.unitModel);
                        sr.sprite = atlasInfo.GetSprite();
                        // The object is renamed to the model name after its sprite is swapped.
                        goFogState.name = mapOpenSt.unitModel;
                    }
                }
            }
        }
    }

    void OnClosePrizePanel(object eventData)
    {
        // The pending id is cleared before any lookup, so a second close event does nothing.
        if (_prizeSiteId == 0) return;
        int siteId = _prizeSiteId;
        _prizeSiteId = 0;

        MapOpenSt mapOpenSt;
        Singleton<ConfigManager>.Instance.DicMapOpen.TryGetValue(siteId, out mapOpenSt);
        if (mapOpenSt == null) return;

        // The lookup uses the fog centre tile, where the state icon lives.
        Vector2 tilePos = GetFogCenterPos(mapOpenSt.unitPos.x, mapOpenSt.unitPos.y, mapOpenSt.unitRange);
        TileTransformData tileData;
        if (Singleton<WorldMgr>.Instance.TryGetTileData(tilePos, out tileData))
        {
            // Only fogs that still have a state icon play the removal, meaning those drawn as Lock
            // or CanPrize.
            if (tileData.FogStateTra != null)
            {
                GameObject goTitle = tileData.Cell.gameObject;

                // The fog sprite is hidden and swapped to the relic sprite while the removal
                // effect plays. The callback then returns the icon cell to the pool and shows the
                // fog again.
                tileData.FogTra.gameObject.SetActive(false);
                Singleton<WorldResMgr>.Instance.SetSprite(FogStateIconFinsh, tileData.FogTra, "5", 0);

                AddFogEff(goTitle, FlogRemoveEffectId, false, true, mapOpenSt, () =>
                {
                    Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(tileData.FogStateTra);
                    tileData.FogTra.gameObject.SetActive(true);
                });
            }
        }
    }

    void AddFogEff(GameObject goTitle, int effectId, bool loop, bool autoDestroy, MapOpenSt mapOpenVo, Action action = null)
    {
        // The effect is parented to the tile cell, and the setup below runs once the effect object
        // is available.
        Singleton<EffectMgr>.Instance.AddParticleEffectById(effectId, goTitle, "13", 0, loop, autoDestroy, Vector3.one, goEff =>
        {               
            goEff.transform.localPosition = Vector3.zero;
            goEff.name = "mapOpenFog" + mapOpenVo.unitId;
            // The scale follows the fog's size: a range of 4 gives scale 1, and a range of 8 gives
            // scale 2.
            goEff.transform.localScale = Vector3.one * (mapOpenVo.unitRange/4.0f);
            if (action != null)
            {
                action();
            }
        });
    }

    public void FogStateChanged(int fogId, int fogState)
    {
        // The int is cast to FogState without a range check and stored in CacheMgr, which the draw
        // and click code read.
        FogState fState = (FogState) fogState;
        Singleton<CacheMgr>.Instance.GameActivity.FogStateChanged(fogId, fState);
    }

    //传的是tilePos
    public bool IsInFogArea(Vector2 mapPos)
    {
        // Before RefFogArea has run, the table is empty and this returns false for every tile.
        int tileId = MapUtil.GetTileId(mapPos);
        return _dicFogArea.ContainsKey(tileId);
    }

    private void RefFogArea()
    {
        // The table is rebuilt from scratch each time, so entries from an earlier fill do not
        // linger.
        _dicFogArea.Clear();

        Dictionary<int, MapOpenSt> dicMapOpen = Singleton<ConfigManager>.Instance.DicMapOpen;
        foreach (MapOpenSt mapOpenVo in dicMapOpen.Values)
        {
            Vector2_Int leftDownPos = mapOpenVo.unitPos;
            int rangeDis = mapOpenVo.unitRange;
            // Covers range × range tiles from the lower-left corner. For example, unitPos (10,20)
            // with range 3 marks x 10 to 12 and y 20 to 22, nine tiles. Dictionary.Add throws if
            // two fogs share a tile.
            for (int i = 0; i < rangeDis; i++)
            {
                for (int j = 0; j < rangeDis; j++)
                {
                    _dicFogArea.Add(MapUtil.GetTileId(leftDownPos.x + i, leftDownPos.y + j), mapOpenVo.unitId);
                }
            }
        }
    }


    public bool IsFogCenter(Vector2 tilePos)
    {
        // The centre table is built once, on the first call, and is not rebuilt later. Add throws
        // if two fogs have the same centre tile.
        if (_dicMapOpenCfg == null)
        {
            _dicMapOpenCfg = new Dictionary<int, MapOpenSt>();
            Dictionary<int, MapOpenSt> dicMapOpen = Singleton<ConfigManager>.Instance.DicMapOpen;
            foreach (MapOpenSt mapOpenVo in dicMapOpen.Values)
            {
                Vector2 mapOpenCenterPos = GetFogCenterPos(mapOpenVo.unitPos.x, mapOpenVo.unitPos.y, mapOpenVo.unitRange);
                int tileId = MapUtil.GetTileId(mapOpenCenterPos);
                _dicMapOpenCfg.Add(tileId, mapOpenVo);
            }
        }

        int tId = MapUtil.GetTileId(tilePos);
        return _dicMapOpenCfg.ContainsKey(tId);
    }

    private MapOpenSt FindMapOpenVoByPos(Vector2 mapPos)
    {
        int tileId = MapUtil.GetTileId(mapPos);
        int mapOpenId;
        // Returns null when the tile belongs to no fog, or when its fog id has no config entry.
        if (!_dicFogArea.TryGetValue(tileId, out mapOpenId))
        {
            return null;
        }

        MapOpenSt mapOpenVo;
        if (!Singleton<ConfigManager>.Instance.DicMapOpen.TryGetValue(mapOpenId, out mapOpenVo))
        {
            return null;
        }

        return mapOpenVo;
    }

    /// <summary>
    /// 根据区域左下角坐标得到区域的中心点
    /// </summary>
    /// <param name="startX"></param>
    /// <param name="startY"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    private Vector2 GetFogCenterPos(int startX, int startY, int range)
    {
        // Uses integer division. A range of 5 gives step 2, so the centre is (x+2, y+2). A range
        // of 4 gives step 1, the lower-left of the middle four tiles. A range of 1 gives the
        // corner itself.
        int step = (range - 1) / 2;
        return new Vector2(startX + step, startY + step);
    }

    /// <summary>
    /// 可不可以领奖
    /// </summary>
    public void FogIsCanPrize(Vector2 pos, out bool bFinsh,out int fogID)
    {
        // The position must lie inside a fog area, because the config found here is used without a
        // null check.
        MapOpenSt mapOpenVo = FindMapOpenVoByPos(pos);
        FogState fogState = Singleton<CacheMgr>.Instance.GameActivity.GetFogState(mapOpenVo.unitId);
        bFinsh = (fogState == FogState.CanPrize);
        fogID = mapOpenVo.unitId;
    }
}
