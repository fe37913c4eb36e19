/*
 * Cycles a big-map screen weather effect between no weather and rain, using particle effects that
 * InitEffectGo loads into dicState2Go keyed by state. Each load callback calls CheckState. Once
 * the current period has passed, CheckState hides every loaded effect, picks the next state with
 * GetNewState and shows that state's effect. It then schedules the next change 25 seconds ahead
 * for weather, or 15 seconds ahead for none. GetNewState never returns rain twice in a row,
 * because any previous state other than none forces none, and every check first requires
 * MapDefine.OpenWather.
 */
using game.main;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Assets.Script.Module
{
    public class BigMapWeatherModule : BaseModule
    {
        public const int STATE_NONE = 0; //空
        public const int STATE_RAIN = 1; //下雨
        public const int STATE_SNOW = 2; // 下雪
        public const int STATE_SUM = 3;
        private const int checkTime = 25;  //设置下雪持续时间
        private const int spaceTime = 15; // 设置间隔时间

        private const int standbyTime = 2; //状态持续时间

        private int standbyState = STATE_NONE;//状态

        private Transform _screenEffectTrans;


        private GameObject WatherGo = null;

        private GameObject _cloudGo;
        private SpriteRenderer _cloudSp;
        private Tweener _cloudTweener;

        public int lastState = STATE_NONE;
        public int nowState = STATE_NONE;
        public int nowStateEndTime = 0;

        private Dictionary<int, GameObject> dicState2Go = new Dictionary<int, GameObject>();

        public override void OnInit()
        {
        }

        public void InitEffect()
        {
            
        }

        public override void OnUpdate()
        {
            if (MapDefine.OpenWather == false)
                return;
        }



        private void InitEffectGo(int type, int effectId)
        {
            // Registering the type with a null value before the asynchronous load makes CheckState
            // return early until every requested effect has arrived.
            dicState2Go[type] = null;

            Singleton<EffectMgr>.Instance.AddParticleEffectById(effectId, _screenEffectTrans.gameObject, "9",
                0, true, false, new Vector3(1, 1, 1),
                effectGo =>
                {
                    effectGo.SetActive(false);
                    dicState2Go[type] = effectGo;

                    // Layer 5 is Unity's built-in UI layer; the children are set one by one
                    // because a GameObject's layer does not pass to its children.
                    effectGo.layer = 5;
                    Transform[] childs = effectGo.GetComponentsInChildren<Transform>(true);
                    if (childs != null)
                    {
                        for (int i = 0; i < childs.Length; i++)
                        {
                            childs[i].gameObject.layer = 5;
                        }
                    }

                    CheckState();
                });
        }

        private void CheckState()
        {
            if (MapDefine.OpenWather == false)
                return;
            int nowTime = Singleton<TimeUtil>.Instance.GetTimeSec();
            if (nowTime > nowStateEndTime)
            {
                if (dicState2Go.Count == 0)
                    return;
                foreach (var tp in dicState2Go)
                {
                    if(tp.Value == null)
                    {
                        return;
                    }
                    tp.Value.SetActive(false);
                }

                lastState = nowState;
                nowState = GetNewState();
                // Switching to none needs no effect object; any other state counts as set only if
                // an effect is registered for it, otherwise nowStateEndTime keeps its old value
                // and the next check picks again.
                bool setStateSucc = (nowState == STATE_NONE);
                if (dicState2Go.ContainsKey(nowState))
                {
                    dicState2Go[nowState].SetActive(true);
                    setStateSucc = true;
                }
                if (setStateSucc)
                {
                    nowStateEndTime = nowState == STATE_NONE ? nowTime + spaceTime : nowTime + checkTime;
                    SendChangeState();
                }
            }
        }

        private void SendChangeState()
        {
        }


        private int GetNewState()
        {
            int retState = STATE_NONE;
            if (lastState != STATE_NONE)
            {
                retState= STATE_NONE;
            }
            else
            {
                var ran = new System.Random();
                // Next(0, 66) yields 0 to 65, so 34 of the 66 values (0 to 33) give rain; for
                // example, 20 gives rain and 50 gives none.
                int value = ran.Next(0, 66);
                if (value>=0 && value <= 33)
                {
                    retState = STATE_RAIN;
                }
                else
                {
                    retState= STATE_NONE;
                }
            } 
            return retState;
        }

        private void CheckScreenStandBy()
        {

        }

        public void DragScreenFadeCloud()
        {
            if(_cloudTweener != null)
            {
                // Kill(true) completes the running cloud tween before the fade starts;
                // standbyState returns to none once the cloud has faded out over 5 seconds.
                _cloudTweener.Kill(true);
            }
            _cloudSp.DOFade(0, 5f).OnComplete(() =>
            {
                _cloudSp.DOKill();
                standbyState = STATE_NONE;
            });
        }
    }

}
