/*
 * Plays a soldier's death. On entry it reports the death to SlgLogic, plays a death or knock-back
 * clip, tweens the body along a three-point arc away from a hit position, calls RotationPaper, and
 * shows SlgHudTxt at its position. Entry depends on the Alive flag, which is cleared partway
 * through, so a second Enter does nothing. Later 'die' or 'hit_fly' messages each schedule a timer
 * that raises SOLDIER_DEADDONE and hides the renderer. Exit restores sorting order, rendering and
 * shadow, and drops those timers.
 */
using DG.Tweening;
using GameFramework;
using UnityEngine;
using GameFramework.EventSystem;

public class SoldierStateDie : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        // Alive is set to false below, so a repeated Enter skips the death report, the tween and
        // the HUD text.
        if(!entity.Alive)
        {
            return;
        }
        MonoBehaviourSingleton<SlgLogic>.Instance.DoDead(entity.Troop.Left, entity.ArmyType);
        entity.Veh.CloseAllSteer();
        entity.FlashWhite();
        // ArmyType 4 gets the 'die' clip; every other type plays 'hit_fly'.
        if(entity.ArmyType == 4)
        {
            entity.PlayClip("die", false);
        }
        else
        {
            entity.PlayClip("hit_fly", false);
        }
        entity.Alive = false;
        Vector3 vtHitPos = Vector3.zero;
        // When args[0] is given it must be a boxed Vector3; without it the origin is used, so a
        // soldier at positive x flies toward +x.
        if(args.Length >= 1)
        {
            vtHitPos = (Vector3) args[0];
        }
        vtHitPos.y = entity.Pos.y;
        float fSideDis = entity.SoldierConf.hitFlyData.x;
        float fUpDis = entity.SoldierConf.hitFlyData.y;
        // The soldier moves hitFlyData.x along x, away from the hit. Example: soldier at x=3, hit
        // at x=1 and hitFlyData.x=2 give an end point at x=5 and height 0.
        Vector3 vtFinalPos = new Vector3((entity.Pos.x > vtHitPos.x ? 1 : -1) * fSideDis, 0, 0) + entity.Pos;
        vtFinalPos.y = 0;
        // The apex is the midpoint raised by hitFlyData.y. Example: start x=3 at height 0 and end
        // x=5 with hitFlyData.y=1.5 give an apex at x=4, y=1.5.
        Vector3 vtMiddlePos = (vtFinalPos + entity.Pos) / 2.0f;
        vtMiddlePos.y += fUpDis;
        // The path is linear, lasts one second and passes through start, apex and end. The sorting
        // order drops to -1 only when the tween completes.
        entity.GoRoot.transform.DOPath(new Vector3[] {entity.Pos, vtMiddlePos, vtFinalPos}, 1.0f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
        {
            entity.SetRenderSortingOrder(-1);
        });
        entity.SetShadowEnable(false);
        entity.RotationPaper(1080, 1);

        BattleLua.SlgHudTxt(100, entity.GoRoot.transform.position);
    }
    public void Execute(EntitySoldier entity, params object[] args)
    {
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
        // Exit reverses the sorting, render and shadow changes made during the death and cancels
        // pending timers.
        entity.SetRenderSortingOrder(0);
        entity.SetRenderEnable(true);
        entity.SetShadowEnable(true);
        entity.ClearUsedTimers();
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        // 'die' and 'hit_fly' end in the same callback; only the delay and the return value
        // differ.
        if(message.msgId == "die")
        {
            int iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                () =>
                {
                    Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.SOLDIER_DEADDONE);
                    entity.SetRenderEnable(false);
                },
               SlgDef.DelayDead);
            entity.AddTimerRef(iTimer);
            return true;
        }
        else if(message.msgId == "hit_fly")
        {
            float fDelayTime = SlgDef.DelayDead;
            // For actionType 3 or 4 with an action-frame entry for 'hit_fly', the delay comes from
            // that entry's time and 'hit_up' plays; otherwise SlgDef.DelayDead is used.
            if(entity.ActionRoleCVo.actionType == 3 || entity.ActionRoleCVo.actionType == 4)
            {
                if(Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(entity.ActionRoleCVo["hit_fly"]))
                {
                    ActionFrameSt sConfig = Singleton<ConfigManager>.Instance.DicActionFrame[entity.ActionRoleCVo["hit_fly"]];
                    fDelayTime = sConfig.time;
                    entity.PlayClip("hit_up", false);
                }
            }
            int iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                () =>
                {
                    Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.SOLDIER_DEADDONE);
                    entity.SetRenderEnable(false);
                },
                fDelayTime);
            // The timer id is stored on the entity so that ClearUsedTimers in Exit can cancel it.
            entity.AddTimerRef(iTimer);
        }
        // 'hit_fly' falls through to false, whereas 'die' reports the message as handled.
        return false;
    }

    #endregion
}
