/*
 * Pooled relic marker: SetData reads the relic's map model config for its sprite, then sets
 * sorting order and location from the tile. AfterInstanceGObj adds a level badge, drawn one order
 * above the tile, chosen by the config's subId.
 */
using UnityEngine;
using Client2server;

/// <summary>
/// 世界地图|遗迹
/// </summary>
public class WorldObjectRelics : WorldObjectBase, PoolItem<RelicLandInfo>
{
    public static WorldDataObjPool<WorldObjectRelics, RelicLandInfo> Pool = new WorldDataObjPool<WorldObjectRelics, RelicLandInfo>("WorldObjectRelics", 20);
    private SpriteRenderer _lvSprite;
    private MapModelSt relicsConfig;
    public RelicLandInfo RelicServerData;

    void PoolItem<RelicLandInfo>.SetData(RelicLandInfo serverData)
    {
        IsInVision = true;
        RelicServerData = serverData;
        relicsConfig = ConfigManager.Instance.GetMapModel((int)Client2server.CellType.RELICS, serverData.RelicId);

        // A missing config is logged, and SetData stops before the sprite and position are set.
        if (relicsConfig == null)
        {
            Debug.LogError("mapModel 表中找不到遗迹资源配置" + serverData.RelicId);
            return;
        }
        
        SpriteName = relicsConfig.model;

        Vector2 pos = MapUtil.GetTilePosByTileId(serverData.TileId);
        ObjLevel = MapUtil.GetTileSortingOrder(pos);
        Location = MapUtil.Instance.ChangeMapPos2WorldPoint(pos);
    }
    
    void PoolItem<RelicLandInfo>.AfterIntoObjectPool()
    {
        RelicServerData = null;
    }

    protected override void AfterInstanceGObj()
    {
        FirstInit();
        WorldResMgr.Instance.SetSprite("mapLv_" + relicsConfig.subId, _lvSprite, "6", ObjLevel + 1);
    }

    void FirstInit()
    {
        // Child 0 is reused as the level sprite if it exists; otherwise a Lv child is created at
        // MapOffsetLv.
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
        Pool.RecoverItem(this);
        // The cached renderer is dropped, so the next use finds it again through FirstInit.
        _lvSprite = null;
    }
}
