/*
 * Pooled world boss marker on the world map. SetData stores the server data, resets the play state
 * to Idle, chooses the prefab path and places the marker at its tile plus MonsterOffset.
 * AfterInstanceGObj then wires a MonsterControl and a shadow onto ObjTrans and applies the stored
 * state. UpdateData and ShowBossHurt push hit points and damage into the boss HUD, and
 * BeforeRecover hands the object back to Pool.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Profiling;
using Client2server;

/// <summary>
/// 世界地图|世界boss 
/// </summary>
public class WorldObjectMonster : WorldObjectBase, PoolItem<BossLandInfo>
{
    public static WorldDataObjPool<WorldObjectMonster, BossLandInfo> Pool = new WorldDataObjPool<WorldObjectMonster, BossLandInfo>("WorldObjectMonster", 20);
    public BossLandInfo MonsterServerData;
    private BossPlayState _playState;
    private GameObject _shadowGo;
    private MonsterControl _monsterCtl;

    void PoolItem<BossLandInfo>.SetData(BossLandInfo serverData)
    {
        _playState = BossPlayState.Idle;
        MonsterServerData = serverData;
        IsInVision = true;
        MapModelSt boss = ConfigManager.Instance.GetMapModel((int)Client2server.CellType.WORLD_BOSS, serverData.BossId);
        // Without a config the call returns early, leaving the prefab path, proto id and Location
        // from earlier use.
        if (boss == null) { return; };
        // A configured path of "0" falls back to the default monster prefab.
        PrefabBundlePath = boss.prefabPath.Equals("0") ? "Prefab/WorldMap/mapMonster" : boss.prefabPath;
        MonsterProtoId = serverData.BossId;
        Vector2 pos = MapUtil.GetTilePosByTileId(serverData.TileId);
        Location = MapUtil.Instance.ChangeMapPos2WorldPoint(pos) + MapDefine.MonsterOffset;
    }

    public void UpdateData(BossLandInfo serverData)
    {
        MonsterServerData = serverData;
        MonsterProtoId = serverData.BossId;
        // The HUD is touched only when a handle exists and its tip is a live BigMapBossHud.
        if (HudHandle > 0)
        {
            var _h = WorldHUDMgr.Instance.FindTip(HudHandle);
            if (_h != null && _h.tipObject != null)
            {
                var _bm = _h.tipUI as BigMapBossHud;
                if (_bm != null)
                {
                    _bm.UpdateBossHp(serverData.BossId, serverData.BossHp, serverData.DisappearTime);
                }
            }
        }   
    }

    void PoolItem<BossLandInfo>.AfterIntoObjectPool()
    {
        MonsterServerData = null;
    }

    protected override void AfterInstanceGObj()
    {
        Profiler.BeginSample("[Debug]Monster 1");
        int bossProtoId = MonsterServerData.BossId;
        GameObject obj = null;
        
        Profiler.BeginSample("[Debug]Monster 1.1");
        obj = this.ObjTrans.gameObject;
        // An existing MonsterControl is reused, so a pooled GameObject does not gain a second one.
        _monsterCtl = obj.GetComponent<MonsterControl>();
        if(_monsterCtl == null) {
            _monsterCtl = obj.AddComponent<MonsterControl>();
        }
        _monsterCtl.Init(bossProtoId);
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]Monster 1.2");
        // A second child, if present, is reused as the shadow; otherwise a shadow sprite is built
        // under ObjTrans.
        if (this.ObjTrans.childCount > 1)
        {
            _shadowGo = ObjTrans.GetChild(1).gameObject;
        }
        else
        {
            _shadowGo = new GameObject("shadowGo");
            _shadowGo.AddComponent<SpriteRenderer>();
            _shadowGo.transform.SetParent(this.ObjTrans);
            _shadowGo.transform.localPosition = Vector3.zero;
            _shadowGo.transform.localEulerAngles = Vector3.zero;
            WorldResMgr.Instance.SetSprite("monsterShadow", _shadowGo.transform, "4", 0);
        }
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]Monster 1.3");
        // Applies _playState, which may have been set while there was no control to play it,
        // because ChangePlayState skips animation when _monsterCtl or ObjTrans is null.
        ChangePlayState(_playState);
        Profiler.EndSample();

        Profiler.EndSample();
    }

    public void ChangePlayState(BossPlayState state)
    {
        _playState = state;
        if (_monsterCtl != null && this.ObjTrans != null)
        {
            // The position is reset to Location on every change, so leaving Atk undoes its 0.5
            // leftward shift.
            this.ObjTrans.position = Location;
            if (_playState == BossPlayState.Idle)
            {
                _monsterCtl.PlayIdle();
            }
            else if (_playState == BossPlayState.Atk)
            {
                _monsterCtl.PlayAtk();
                this.ObjTrans.position = Location - new Vector3(0.5f, 0f, 0f);
            }
            else if (_playState == BossPlayState.Die)
            {
                _monsterCtl.PlayDie();
            }
        }
    }

    public void ShowBossHurt(int nowNum)
    {
        if (HudHandle > 0)
        {
            var _h = WorldHUDMgr.Instance.FindTip(HudHandle);
            if (_h != null && _h.tipObject != null)
            {
                var _bm = _h.tipUI as BigMapBossHud;
                if (_bm != null)
                {
                    _bm.ShowHurt(nowNum);
                }
            }
        }
    }

    protected override void BeforeRecover()
    {
        Pool.RecoverItem(this);
    }
}
