/*
 * A rolling-stone battle entity. OnCreate spawns the effect given by args[0] at the born position
 * and angle. Once its render exists, OnLoadDone attaches a radius-2 radar on the soldier layer and
 * plays the roll animation. Timers then apply damage at 1.4 and 3.5 time units and destroy the
 * entity when the clip ends. When args[0] is 0 nothing is spawned and no timers run.
 */
using UnityEngine;
using game.main;
/// <summary>
/// 滚石
/// </summary>
public class EntityRockStone : BattleEntity
{
    /// <summary>
    /// 滚石播放器
    /// </summary>
    private Animation _mPAni;

    private GameObject _mPRender;

    private GroupRadar _mPRadar;
    /// <summary>
    /// 特效模型
    /// </summary>
    private SpEffectObject _mPFxModel;

    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        int effId = (int)args[0];
        if (effId != 0)
        {
            _mPFxModel = Singleton<SpEffectMgr>.Instance.CreateEffectObj(effId, BattleDef.GetPoolNameByModel(ETimeModel), ETimeModel, Id);
            _mPFxModel.Go.transform.position = (Vector3)this["bornpos"].ObjectVal;
            _mPFxModel.Go.transform.localEulerAngles = (Vector3)this["bornangle"].ObjectVal;
            // If the render is still loading, OnLoadDone is deferred through OnRenderLoad;
            // otherwise it runs at once.
            if (_mPFxModel.GoRender == null)
            {
                _mPFxModel.OnRenderLoad = OnLoadDone;
            }
            else
            {
                OnLoadDone();
            }     
        }
    }

    private void OnLoadDone()
    {
        //获取滚动动作
        _mPAni = _mPFxModel.GoRender.GetComponentInChildren<Animation>();
        // Without an Animation, no radar or timers are set up, so the stone stays until something
        // else destroys it.
        if (_mPAni != null)
        {
            //绑定相关数据
            _mPRender = _mPAni.gameObject;
            _mPRadar = _mPRender.AddComponent<GroupRadar>();
            _mPRadar.layerChecked = LayerMask.GetMask(SlgDef.SoldierLayer);
            _mPRadar.m_fRadius = 2;


            //播放滚石动作
            string aniName = "";
            BattleVo vo = Singleton<ModuleMgr>.Instance.BatReport.GetPlayingVO();
            //盖亚场景默认使用盖亚动作
            aniName = (vo.SceneVo.id == 1002) ? "pathGaiYa" : "path";
            AnimationClip clip = _mPAni.GetClip(aniName);
            if(clip!=null)
            {
                _mPAni.Play(aniName);
                // Timers are registered through AddTimerRef so that ClearUsedTimers in StopMove
                // can cancel them.
                AddTimerRef(MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, OnMoveEnd, clip.length, "石头的动画结束"));
                //滚到删除动作
                AddTimerRef(MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, TakeDmg, 1.4f, "滚石第一次伤害"));
                AddTimerRef(MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, TakeDmg, 3.5f, "滚石第二次伤害"));
            }
        }
    }

    private void TakeDmg()
    {
        if (m_bDestroy)
        {
            return;
        }
        // Refreshed on each hit so that both hits use the neighbours present at that moment.
        _mPRadar.FreshNeighbors();

        //根据功能目前伤害只有一个级别
        for (int i = 0; i < _mPRadar.m_lisObjs.Count; i++)
        {
            BattleEntityMono bem = _mPRadar.m_lisObjs[i].GetComponent<BattleEntityMono>();
            if (bem != null)
            {
                // Each neighbour has a 50% chance; only the exact EntitySoldier type counts, and
                // the loop stops after the first soldier SlgLogic lets die, so a hit kills at most
                // one.
                bool state = SlgDef.RandomBool(50);
                if (state)
                {
                    if (bem.Entity.GetType() == typeof(EntitySoldier))
                    {
                        EntitySoldier soldier = (EntitySoldier) bem.Entity;
                        if (MonoBehaviourSingleton<SlgLogic>.Instance.TryDead(soldier.Troop.Left, soldier.ArmyType))
                        {
                            //对于这里的功能，使用死亡状态，为发送死亡协议。
                            soldier.ChangeState(SoldierState.Die, false, _mPRender.transform.position);
                            break;
                        }
                    }
                }
            }
        }
    }


    //动画播放结束
    private void OnMoveEnd()
    {
        Singleton<BattleEntityFactory>.Instance.DestroyEntity(Id);
    }

    /// <summary>
    /// 释放之前相关的资源
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (_mPFxModel != null)
        {
            Singleton<SpEffectMgr>.Instance.DelEffectObj(_mPFxModel.SpObjId, true, true);
        }
    }

    protected override void TimeScaleChange(TimeModel model)
    {
        base.TimeScaleChange(model);
        if (_mPAni != null)
        {
            // Every animation state follows TScale, keeping the roll in step with the scaled
            // timers.
            foreach (AnimationState item in _mPAni)
            {
                item.speed = TScale;
            }
        }
    }

    public void StopMove()
    {
        // Timers are cleared before destroying, so no queued damage or second destroy runs
        // afterwards.
        ClearUsedTimers();
        OnMoveEnd();
    }
}
