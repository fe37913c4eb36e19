/*
 * Pooled resource field marker. SetData picks the sprite from the tile's cell type, resource type
 * and level, and sets sorting order and location. AfterInstanceGObj adds a level badge and a
 * gathering flag while ForceState is ForceState_8, and hides the object while a boss on the same
 * tile is not idle. BeforeRecover undoes the flag and the hiding before returning the object to
 * Pool.
 */
using UnityEngine;
using Client2server;

/// <summary>
/// 世界地图|资源田 
/// </summary>
public class WorldObjectRes : WorldObjectBase, PoolItem<ResLandInfo>
{
    public static WorldDataObjPool<WorldObjectRes, ResLandInfo> Pool = new WorldDataObjPool<WorldObjectRes, ResLandInfo>("WorldObjectRes", 20);
    public ResLandInfo ResServerData;
    private SpriteRenderer _lvSprite;
    private Transform _isGathering;
    
    void PoolItem<ResLandInfo>.AfterIntoObjectPool()
    {
        ResServerData = null;
    }

    void PoolItem<ResLandInfo>.SetData(ResLandInfo serverData)
    {
        ResServerData = serverData;
        IsInVision = true;
        var _tileConfig = CacheMgr.Instance.BigMap.GetNewTileData(serverData.TileId);
        // If the tile or model is not found, SpriteName keeps its previous value.
        if (_tileConfig != null)
        {
            MapModelSt mapConfig = ConfigManager.Instance.GetMapModel(_tileConfig.CellType, ResServerData.ResType, ResServerData.Lv);
            if (mapConfig != null)
            {
                SpriteName = mapConfig.model; 
            }
        }        
        Vector2 pos = MapUtil.GetTilePosByTileId(serverData.TileId);
        ObjLevel = MapUtil.GetTileSortingOrder(pos);
        Location = MapUtil.Instance.ChangeMapPos2WorldPoint(pos);
    }
    
    protected override void AfterInstanceGObj()
    {
        FirstInit();
        WorldResMgr.Instance.SetSprite("mapLv_" + ResServerData.Lv, _lvSprite, "6", ObjLevel + 1);

        // A flag is added only when none is attached yet and the field is in ForceState_8.
        if (_isGathering == null && ResServerData.ForceState == (int)AllianceForceState.ForceState_8)
        {
            string _spriteName = "";
            long unionId = CacheMgr.Instance.Role.MAllianceInfo.Id;
            long roleId = CacheMgr.Instance.Role.PlayerId;

            // flag_2 marks the player's own field, flag_3 a field of the same alliance, and flag_1
            // any other. unionId must be above 0, so two players without an alliance do not match.
            if (ResServerData.PlayerId == roleId)
            {
                _spriteName = "flag_2";
            }
            else if (ResServerData.AllianceId == unionId &&unionId>0)
            {
                _spriteName = "flag_3";
            }
            else
            {
                _spriteName = "flag_1";
            }
            _isGathering = WorldPoolMgr.Instance.GetSpriteFromPool();
            _isGathering.SetParent(ObjTrans);
            _isGathering.localPosition = Vector3.zero;
            WorldResMgr.Instance.SetSprite(_spriteName, _isGathering, "6", ObjLevel + 1);
        }
        else if (_isGathering != null && ResServerData.ForceState != (int)AllianceForceState.ForceState_8)
        {
            WorldPoolMgr.Instance.RemoveSpriteToPool(_isGathering);
            _isGathering = null;
        }

        // The object is hidden while a boss on this tile plays a non-idle state; BeforeRecover
        // reactivates it.
        if (WorldBossActionMgr.Instance.GetBossPlayState(ResServerData.TileId) != BossPlayState.Idle)
        {
            ObjTrans.gameObject.SetActive(false);
        }
    }

    void FirstInit()
    {
        if (ObjTrans.childCount > 0)
        {
            _lvSprite = ObjTrans.GetChild(0).GetComponent<SpriteRenderer>();
        }
        else
        {
            GameObject go0 = new GameObject("Lv");
            go0.transform.SetParent(this.ObjTrans);
            _lvSprite = go0.AddComponent<SpriteRenderer>();
            _lvSprite.transform.localPosition = MapDefine.MapOffsetLv;
            _lvSprite.transform.localEulerAngles = Vector3.zero;
        }
    }

    protected override void BeforeRecover()
    {
        // Flag and visibility are reset before Pool.RecoverItem, so a reused object starts without
        // either.
        if (_isGathering != null)
        {
            WorldPoolMgr.Instance.RemoveSpriteToPool(_isGathering);
            _isGathering = null;
        }

        if (ObjTrans != null)
        {
            ObjTrans.gameObject.SetActive(true);
        }

        Pool.RecoverItem(this);
        _lvSprite = null;
    }
}
