/*
 * Represents a castle tile, drawn as a sprite named by the map model config for type 4 at the
 * castle's level. After drawing, it finds or builds a child level badge, updates the cover and
 * status tile effects, attaches or releases a prison marker, and plays move-in or move-out fades
 * when the BigMap cache names this tile. The cache id is reset to -1 so each animation plays once.
 * Recovery releases the marker, ends running fades with alpha restored to 1, and returns the
 * object to its pool.
 */
using Client2server;
using DG.Tweening;
using UnityEngine;


//水晶对象
public class WorldObjectCity : WorldObjectBase, PoolItem<CastleLandInfo>
{
    public static WorldDataObjPool<WorldObjectCity, CastleLandInfo> Pool =
        new WorldDataObjPool<WorldObjectCity, CastleLandInfo>("WorldObjectCity", 20);

    public CastleLandInfo CastleInfo;
    public Vector2 MapPos;

    /// <summary>
    /// Renderer of the level badge child; cleared when the object is pooled.
    /// </summary>
    private SpriteRenderer _lvSprite;
  
    /// <summary>
    /// Pooled sprite marking that the castle holds prisoners. It is kept across redraws and
    /// released only when the list empties or on recovery.
    /// </summary>
    private Transform _prisonInfoSprite;

    #region 水晶城堡

    void PoolItem<CastleLandInfo>.SetData(CastleLandInfo serverData)
    {
        CastleInfo = serverData;
        IsInVision = true;

        // Fallback used when no map model exists for this level.
        string modelId = "playerCity3";
        var mapModel = Singleton<ConfigManager>.Instance.GetMapModel(4, CastleInfo.Lv);
        if (mapModel != null)
        {
            modelId = mapModel.model;
        }

        SpriteName = modelId;
        MapPos = MapUtil.GetTilePosByTileId(serverData.TileId);
        ObjLevel = MapUtil.GetTileSortingOrder(MapPos);
        Location = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(MapPos);
    }

    protected override void AfterInstanceGObj()
    {
        FirstInit();
        // The badge sorts one step above the castle.
        Singleton<WorldResMgr>.Instance.SetSpriteAndOrder("mapLv_" + CastleInfo.Lv, _lvSprite, ObjLevel + 1);

        var time = Singleton<TimeUtil>.Instance.GetTimeSec();
        // Effect 10009 is flagged while CoverOverTime is in the future; 10011 when CastleStatus is
        // 3; 10010 when it is 4.
        Singleton<WorldResMgr>.Instance.UpdateTileEff(this, 10009, CastleInfo.CoverOverTime > time, false,
            CastleInfo.CoverOverTime);
        Singleton<WorldResMgr>.Instance.UpdateTileEff(this, 10011, CastleInfo.CastleStatus == 3);
        Singleton<WorldResMgr>.Instance.UpdateTileEff(this, 10010, CastleInfo.CastleStatus == 4);


        
        // A marker is fetched only when none is held yet, so repeated redraws keep a single one.
        if (CastleInfo.PrisonInfos != null && CastleInfo.PrisonInfos.Count > 0 && _prisonInfoSprite == null)
        {
            _prisonInfoSprite = WorldPoolMgr.Instance.GetSpriteFromPool();
            Singleton<WorldResMgr>.Instance.SetSprite("HasPrison", _prisonInfoSprite, "7",0);
        }
        else if (CastleInfo.PrisonInfos == null || CastleInfo.PrisonInfos.Count == 0)
        {
            if (_prisonInfoSprite != null)
            {
                WorldPoolMgr.Instance.RemoveSpriteToPool(_prisonInfoSprite);
                _prisonInfoSprite = null;
            }
        }


        // Both checks run on every draw, so a pending move animation starts as soon as the object
        // is visible.
        DoShowMoveIn();
        DoShowMoveOut();
    }

    /// <summary>
    /// Reuses child 0 as the badge when a pooled transform already has one; otherwise builds an
    /// "Lv" child at MapOffsetLv on sorting layer "6".
    /// </summary>
    private void FirstInit()
    {
        if (ObjTrans.childCount > 0)
        {
            _lvSprite = ObjTrans.GetChild(0).GetComponent<SpriteRenderer>();
        }
        else
        {
            var lvObj = new GameObject("Lv");
            lvObj.transform.SetParent(ObjTrans);
            _lvSprite = lvObj.AddComponent<SpriteRenderer>();
            _lvSprite.transform.localPosition = MapDefine.MapOffsetLv;
            _lvSprite.transform.localEulerAngles = Vector3.zero;
            _lvSprite.sortingLayerName = "6";
        }
    }

    #endregion


    #region 迁城

    /// <summary>
    /// Guarded on ObjTrans because the animation needs the drawn transform and renderer.
    /// </summary>
    public void ShowMoveIn()
    {
        if (ObjTrans != null)
            DoShowMoveIn();
    }

    public void ShowMoveOut()
    {
        if (ObjTrans != null)
            DoShowMoveOut();
    }

    private void DoShowMoveIn()
    {
        if (CastleInfo == null)
            return;

        if (Singleton<CacheMgr>.Instance.BigMap.MoveCityInTileId == CastleInfo.TileId)
        {
            //触发迁入动画
            Singleton<WorldResMgr>.Instance.UpdateTileEff(this, 10002, true, false, Singleton<TimeUtil>.Instance.GetTimeSec()+3);
            _lvSprite.gameObject.SetActive(false);
            var renderer = ObjTrans.GetComponent<SpriteRenderer>();
            // Turns transparent at once, then after a 3 s delay fades in over 2 s and shows the
            // badge again when done; the badge is hidden until then.
            renderer.DOFade(0, 0);
            renderer.DOFade(1, 2).OnComplete(() =>
            {
                _lvSprite.gameObject.SetActive(true);
            }).SetDelay(3);

            Singleton<CacheMgr>.Instance.BigMap.MoveCityInTileId = -1;
        }
    }

    private void DoShowMoveOut()
    {
        if (CastleInfo == null)
            return;

        if (Singleton<CacheMgr>.Instance.BigMap.MoveCityOutTileId == CastleInfo.TileId)
        {
            //触发迁出动画
            Singleton<WorldResMgr>.Instance.UpdateTileEff(this, 10001, true, false, Singleton<TimeUtil>.Instance.GetTimeSec()+3);
            var renderer = ObjTrans.GetComponent<SpriteRenderer>();
            // Fades out over 2 s, then removes the tile from view.
            renderer.DOFade(0, 2).OnComplete(() =>
            {
                Singleton<WorldObjsMgr>.Instance.RemoveTileFromView(CastleInfo.TileId, true);
            });

            Singleton<CacheMgr>.Instance.BigMap.MoveCityOutTileId = -1;
        }
    }

    #endregion

    public void ResetHud()
    {
        Singleton<WorldHUDMgr>.Instance.RemoveHUD(HudHandle);
        HudHandle = Singleton<WorldHUDMgr>.Instance.CreateHUD(this);
    }

    /// <summary>
    /// Hiding removes the HUD but leaves the old handle value in HudHandle.
    /// </summary>
    public void ShowHud(bool isShow)
    {
        if (isShow)
        {
            Singleton<WorldHUDMgr>.Instance.RemoveHUD(HudHandle);
            HudHandle = Singleton<WorldHUDMgr>.Instance.CreateHUD(this);
        }
        else
        {
            Singleton<WorldHUDMgr>.Instance.RemoveHUD(HudHandle);
        }
    }

    protected override void BeforeRecover()
    {
        if (_prisonInfoSprite != null)
        {
            WorldPoolMgr.Instance.RemoveSpriteToPool(_prisonInfoSprite);
            _prisonInfoSprite = null;
        }

        if (ObjTrans != null)
        {
            var renderer = ObjTrans.GetComponent<SpriteRenderer>();
            if (renderer)
            {
                // Killing with complete set to true finishes any running fades, which runs their
                // OnComplete callbacks. Alpha is then forced to 1 so the pooled sprite is not left
                // transparent.
                DOTween.Kill(renderer, true);
                var color = renderer.color;
                color.a = 1;
                renderer.color = color;
            }
        }

        Pool.RecoverItem(this);
    }

    /// <summary>
    /// Only data references are cleared; the prison marker was already released in BeforeRecover.
    /// </summary>
    void PoolItem<CastleLandInfo>.AfterIntoObjectPool()
    {
        CastleInfo = null;
        _lvSprite = null;
    }
}
