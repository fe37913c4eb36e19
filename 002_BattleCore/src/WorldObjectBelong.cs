/*
 * Represents an ownership-covered tile, drawn as the "blank" sprite, whose pooled data fixes its
 * tile position, sort order and world point from the tile id. After drawing, it shows tile effect
 * 10008 only while the ownership end time lies after the current time. Recovery returns it to the
 * static pool.
 */
using Client2server;
using DG.Tweening;
using UnityEngine;


public class WorldObjectBelong : WorldObjectBase, PoolItem<BelongLandInfo>
{
    public static WorldDataObjPool<WorldObjectBelong, BelongLandInfo> Pool =
        new WorldDataObjPool<WorldObjectBelong, BelongLandInfo>("WorldObjectBelong", 20);

    public BelongLandInfo BelongInfo;
    public Vector2 MapPos;


    #region 归属覆盖

    void PoolItem<BelongLandInfo>.AfterIntoObjectPool()
    {
        BelongInfo = null;
    }

    void PoolItem<BelongLandInfo>.SetData(BelongLandInfo serverData)
    {
        BelongInfo = serverData;
        IsInVision = true;
        // A non-empty SpriteName with no prefab path sends InstanceGObj down the sprite branch.
        SpriteName = "blank";        

        MapPos = MapUtil.GetTilePosByTileId(serverData.TileId);
        ObjLevel = MapUtil.GetTileSortingOrder(MapPos);
        Location = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(MapPos);


    }

    protected override void AfterInstanceGObj()
    {
        var time = Singleton<TimeUtil>.Instance.GetTimeSec();
        // The flag is true only while BelongOverTime is in the future; the end time is passed
        // along with it.
        Singleton<WorldResMgr>.Instance.UpdateTileEff(this, 10008, BelongInfo.BelongOverTime > time, false,
            BelongInfo.BelongOverTime);
    }

    #endregion

    protected override void BeforeRecover()
    {
        Pool.RecoverItem(this);
    }
}
