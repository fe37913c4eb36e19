/*
 * Pooled wonder marker: SetData takes the sprite from the tile position and sets sorting order and
 * location. AfterInstanceGObj turns status effects on or off, and ShowHud creates or removes the
 * marker's HUD.
 */
using DG.Tweening;
using UnityEngine;
using Client2server;

/// <summary>
/// 世界地图|奇迹 
/// </summary>
public class WorldObjectWonder : WorldObjectBase, PoolItem<WonderLandInfo>
{
    public static WorldDataObjPool<WorldObjectWonder, WonderLandInfo> Pool = new WorldDataObjPool<WorldObjectWonder, WonderLandInfo>("WorldObjectWonder", 20);
    public WonderLandInfo WonderServerData;

    void PoolItem<WonderLandInfo>.AfterIntoObjectPool()
    {
        WonderServerData = null;
    }

    void PoolItem<WonderLandInfo>.SetData(WonderLandInfo serverData)
    {
        WonderServerData = serverData;
        IsInVision = true;
        Vector2 pos = MapUtil.GetTilePosByTileId(serverData.TileId);
        SpriteName = WonderHelper.Instance.GetPictureByPos(pos);
        ObjLevel = MapUtil.GetTileSortingOrder(pos);
        Location = MapUtil.Instance.ChangeMapPos2WorldPoint(pos);
    }

    protected override void AfterInstanceGObj()
    {
        // Each effect is on only for its matching status. The two timed ones also need
        // StatusOverTime to be later than the current second, and they get it as their end time.
        int time = TimeUtil.Instance.GetTimeSec();
        WorldResMgr.Instance.UpdateTileEff(this, 10027, WonderServerData.WonderStatus == (int)SpaceWonderStatus.SpaceWonderStatus_Open, false, -1);
        WorldResMgr.Instance.UpdateTileEff(this, 10011, WonderServerData.WonderStatus == (int)SpaceWonderStatus.SpaceWonderStatus_Locked && WonderServerData.StatusOverTime > time, false, WonderServerData.StatusOverTime);
        WorldResMgr.Instance.UpdateTileEff(this, 10010,   WonderServerData.WonderStatus == (int)SpaceWonderStatus.SpaceWonderStatus_Finished && WonderServerData.StatusOverTime > time, false, WonderServerData.StatusOverTime);
}

    public void ShowHud(bool isShow)
    {
        if (isShow)
        {
            // Any existing HUD is removed first, so repeated calls keep only one. Hiding leaves
            // HudHandle at its old value.
            WorldHUDMgr.Instance.RemoveHUD(HudHandle);
            HudHandle = WorldHUDMgr.Instance.CreateHUD(this);
        }
        else
        {
            WorldHUDMgr.Instance.RemoveHUD(HudHandle);
        }
    }

    protected override void BeforeRecover()
    {
        Pool.RecoverItem(this);
    }
}
