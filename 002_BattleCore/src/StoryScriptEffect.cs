/*
 * Runs the effect commands of a story script on hero objects, the background, the camera and an
 * effect host. Each command reads a colon-separated argument string whose first field is the talk
 * round it belongs to. Commands report completion through EffectFinish: at once when the fields
 * are the wrong count, the round differs or the target is missing, and otherwise when their tween,
 * timer or color tween completes. SetEffWait must come before a batch, setting how many
 * completions to expect and the callback to run once they arrive. CancelDark, DarkOtherHero,
 * DarkBg and MoveCamera act outside that count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DG.Tweening;
using FairyGUI;

/// <summary>
/// 处理story文件中特效语句
/// </summary>
public class StoryScriptEffect
{
    /// <summary>
    /// _maxNum and _nowNum count EffectFinish calls against the total given to SetEffWait, and
    /// _finishCb runs once that total is reached.
    /// </summary>
    private int _maxNum = 0;
    private int _nowNum = 0;
    private Action _finishCb;
    //遮挡颜色
    private Color TmpDark = new Color(0.7f, 0.7f, 0.7f, 1);
    /// <summary>
    /// Background tint used by DarkBg, slightly darker than TmpDark, which is used on heroes who
    /// are not speaking.
    /// </summary>
    private Color TmpDarkBg = new Color(0.6f, 0.6f, 0.6f, 1);
    //英雄默认位置
    private Dictionary<int, Vector3> _dicDefaultPos = new Dictionary<int, Vector3>();

    /// <summary>
    /// 取消遮挡整个英雄遮罩
    /// </summary>
    public void CancelDark(Dictionary<int, GameObject> dicHero)
    {
        if (dicHero == null || dicHero.Count == 0)
        {
            return;
        }
        foreach (var item in dicHero)
        {
            var ren = item.Value.GetComponentInChildren<RenderPropColorTween>();
            if (ren == null)
            {
                continue;
            }
            // The target is white with the tween's current end alpha, so only the tint is reset
            // and any fade state is kept.
            Color tmp = Color.white;
            tmp.a = ren.EndColor.a;
            if (!ren.EndColor.Equals(tmp))
            {
                ren.DefaultColor.a = tmp.a;
                ren.EndColor = tmp;
                // A tween that is already running is not restarted; only its colors are changed.
                if (!ren.InWork)
                {
                    ren.duration = 0.1f;
                    ren.DoColor();
                }
            }
        }
    }

    /// <summary>
    /// 遮挡非所说话英雄
    /// </summary>
    public void DarkOtherHero(TalkDetailSt talkDetail, Dictionary<int, GameObject> dicHero)
    {
        if (dicHero == null || dicHero.Count == 0)
        {
            return;
        }
        foreach (var item in dicHero)
        {
            // Records each slot's local position the first time it is seen, and later calls keep
            // that first value.
            if (!_dicDefaultPos.ContainsKey(item.Key))
            {
                _dicDefaultPos[item.Key] = item.Value.transform.localPosition + Vector3.zero;
            }
            // The speaker, whose key equals talkDetail.pos, stays white and gets sort order 200,
            // while others get TmpDark and order 100, so the speaker is drawn above them.
            Color tmp = item.Key == talkDetail.pos ? Color.white : TmpDark;
            Singleton<GameObjectUtil>.Instance.ChangeSortOrders(item.Value, null, item.Key == talkDetail.pos ? 200 : 100);
            var ren = item.Value.GetComponentInChildren<RenderPropColorTween>();
            if (ren == null)
            {
                // Without a color tween, the first child SpriteRenderer is tinted directly, which
                // also sets its alpha to 1 because both candidate colors are opaque.
                var r = item.Value.GetComponentInChildren<SpriteRenderer>();
                if (r != null)
                {
                    r.color = tmp;
                }
                continue;
            }
            // With a tween, the alpha is taken from its end color so a fade is not undone, and the
            // color change runs over 0.1 s if the tween is idle.
            tmp.a = ren.EndColor.a;
            if (!ren.EndColor.Equals(tmp))
            {
                ren.DefaultColor.a = tmp.a;
                ren.EndColor = tmp;
                if (!ren.InWork)
                {
                    ren.duration = 0.1f;
                    ren.DoColor();
                }
            }
        }
    }

    /// <summary>
    /// MoveCamera 场景偏移位置从-1移到1
    /// </summary>
    public void MoveCamera(GameObject bg, TweenCallback cb)
    {
        if (bg == null)
        {
            return;
        }
        // The start is set as a local position, but the tween moves world Y to 1 over 2 s and then
        // calls cb.
        bg.transform.localPosition = new Vector3(0, -1, 0);
        bg.transform.DOMoveY(1, 2).OnComplete(cb);
    }

    /// <summary>
    /// FadeIn 隐藏英雄并在time时间内显示
    /// </summary>
    public void FadeIn(string detailStr, int talkAround, Dictionary<int, GameObject> dicHero)
    {
        // Expects "round:pos:time" with time in milliseconds; for example, "2:1:500" fades slot 1
        // in over 0.5 s during round 2.
        var arr = detailStr.Split(':');
        if (arr.Length != 3)
        {
            Debug.LogWarning("参数错误:FadeIn" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int pos = int.Parse(arr[1]);
        int time = int.Parse(arr[2]);
        // A command for another round still counts as finished, so the wait set by SetEffWait is
        // not left one short.
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        GameObject hero = null;
        // For an unknown slot, TryGetValue leaves hero null, and the step just reports itself
        // finished.
        dicHero.TryGetValue(pos, out hero);
        if (hero != null)
        {
            DoFade(hero, FadeType.Show, time);
        }
        else
        {
            EffectFinish();
        }
    }

    /// <summary>
    /// FadeOut 在time时间内隐藏英雄
    /// </summary>
    public void FadeOut(string detailStr, int talkAround, Dictionary<int, GameObject> dicHero)
    {
        // Uses the same "round:pos:time" layout as FadeIn, but ends in DoFade with FadeType.Hide.
        var arr = detailStr.Split(':');
        if (arr.Length != 3)
        {
            Debug.LogWarning("参数错误:FadeOut" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int pos = int.Parse(arr[1]);
        int time = int.Parse(arr[2]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        GameObject hero = null;
        dicHero.TryGetValue(pos, out hero);
        if (hero != null)
        {
            DoFade(hero, FadeType.Hide, time);
        }
        else
        {
            EffectFinish();
        }
    }

    //time:毫秒
    private void DoFade(GameObject obj, FadeType type, Int32 time)
    {
        if (obj == null)
        {
            EffectFinish();
            return;
        }
        // Hide runs alpha from 1 to 0 and Show from 0 to 1; the start alpha is applied first so
        // the fade begins from a known value.
        float a = type == FadeType.Hide ? 1 : 0;
        float b = type == FadeType.Hide ? 0 : 1;
        var ren = obj.GetComponentInChildren<RenderPropColorTween>();
        if (ren == null)
        {
            var r = obj.GetComponentInChildren<SpriteRenderer>();
            if (r != null)
            {
                var tmp = r.color;
                tmp.a = a;
                r.color = tmp;
                // time / 1000f turns milliseconds into seconds, so 500 gives 0.5 s.
                r.DOFade(b, time / 1000f).OnComplete(EffectFinish);
            }
            else
            {
                EffectFinish();
            }
        }
        else
        {
            // On the color tween, DefaultColor takes the start alpha and EndColor the target
            // alpha, and EffectFinish is handed to DoColor.
            ren.DefaultColor.a = a;
            ren.EndColor.a = b;
            ren.duration = time / 1000f;
            ren.DoColor(EffectFinish);
        }
    }

    /// <summary>
    /// 英雄跳动
    /// </summary>
    public void HeroJump(string detailStr, int talkAround, Dictionary<int, GameObject> dicHero)
    {
        var arr = detailStr.Split(':');
        if (arr.Length != 3)
        {
            Debug.LogWarning("参数错误:HeroJump" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int pos = int.Parse(arr[1]);
        int time = int.Parse(arr[2]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        GameObject hero = null;
        dicHero.TryGetValue(pos, out hero);
        if (hero != null)
        {
            // Rises 50 local units in 0.2 s, then drops 50 from the reached height in 0.3 s with a
            // bouncing ease, ending at the start height; EffectFinish follows the drop.
            hero.transform.DOLocalMoveY(hero.transform.localPosition.y + 50, 0.2f).OnComplete(delegate()
            {
                hero.transform.DOLocalMoveY(hero.transform.localPosition.y - 50, 0.3f).SetEase(Ease.InOutBounce).OnComplete(EffectFinish);
            }); 
        }
        else
        {
            EffectFinish();
        }
    }
    /// <summary>
    /// 英雄抖动
    /// </summary>
    public void HeroShake(string detailStr, int talkAround, Dictionary<int, GameObject> dicHero)
    {
        var arr = detailStr.Split(':');
        if (arr.Length != 3)
        {
            Debug.LogWarning("参数错误:HeroShake" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int pos = int.Parse(arr[1]);
        int time = int.Parse(arr[2]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        GameObject hero = null;
        dicHero.TryGetValue(pos, out hero);
        if (hero != null)
        {
            // Shakes for time ms with strength 20 on each axis, 60 vibrations and randomness 90,
            // and reports finish when the shake ends.
            hero.transform.DOShakePosition(time / 1000f, new Vector3(20, 20, 20), 60, 90, false, true).SetEase(Ease.Linear).OnComplete(EffectFinish);
        }
        else
        {
            EffectFinish();
        }
    }

    /// <summary>
    /// 英雄位置变化: time时间， 从start点移到end点， delay为延时
    /// </summary>
    public void HeroMove(string detailStr, int talkAround, Dictionary<int, GameObject> dicHero)
    {
        // Expects "round:pos:time:start:end" plus an optional sixth delay field in ms; for
        // example, "1:2:800:0_0:100_0:200" moves slot 2 from the origin to (100,0,0) over 0.8 s
        // after 0.2 s.
        var arr = detailStr.Split(':');
        if (arr.Length < 5)
        {
            Debug.LogWarning("参数错误:HeroMove" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int pos = int.Parse(arr[1]);
        int time = int.Parse(arr[2]);
        Vector3 start = Str2Vector(arr[3]);
        Vector3 end = Str2Vector(arr[4]);
        float delayTime = 0;
        if (arr.Length > 5)
        {
            delayTime = int.Parse(arr[5]) / 1000f;
        }
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        GameObject hero = null;
        dicHero.TryGetValue(pos, out hero);
        if (hero != null)
        {
            // DOKill(true) completes and removes tweens already on the transform so they cannot
            // pull against this move before the snap to start.
            hero.transform.DOKill(true);
            hero.transform.localPosition = start;
            hero.transform.DOLocalMove(end, time / 1000f).SetDelay(delayTime).OnComplete(EffectFinish);
        }
        else
        {
            EffectFinish();
        }
    }

    /// <summary>
    /// 英雄缩放: 从bigScale在time时间内缩放到littleScale
    /// </summary>
    public void HeroScale(string detailStr, int talkAround, Dictionary<int, GameObject> dicHero)
    {
        // Expects exactly five fields; each scale is multiplied by 0.8 and by 100 on x and y with
        // z fixed at 1, so big 1.2 becomes 96.
        var arr = detailStr.Split(':');
        if (arr.Length != 5)
        {
            Debug.LogWarning("参数错误:HeroScale" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int pos = int.Parse(arr[1]);
        int time = int.Parse(arr[2]);
        float bigScale = float.Parse(arr[3], CultureInfo.InvariantCulture);
        float littleScale = float.Parse(arr[4], CultureInfo.InvariantCulture);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        GameObject hero = null;
        dicHero.TryGetValue(pos, out hero);
        if (hero != null)
        {
            hero.transform.localScale = new Vector3(bigScale * 0.8f * 100, bigScale * 0.8f * 100, 1);
            Vector3 scale2 = new Vector3(littleScale * 0.8f * 100, littleScale * 0.8f * 100, 1);
            //内部存在tweenAlpha所以需要等待0.1s，否则不生效
            hero.transform.DOScale(scale2, (time / 1000f)).SetDelay(0.1f).OnComplete(EffectFinish);
        }
        else
        {
            EffectFinish();
        }
    }

    private Vector3 Str2Vector(string str)
    {
        // Parses "x_y" (z = 0) or "x_y_z" with the invariant culture so '.' is the decimal mark;
        // empty, "0" or any other field count gives Vector3.zero, and "1.5_-2" gives (1.5, -2, 0).
        if (String.IsNullOrEmpty(str) || str == "0")
        {
            return Vector3.zero;
        }
        var arr = str.Split('_');
        if (arr.Length == 2)
        {
            return new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), 0);
        }
        else if (arr.Length == 3)
        {
            return new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
        }
        return Vector3.zero;
    }


    /// <summary>
    /// 添加特效
    /// </summary>
    public void PlayEff(string detailStr, int talkAround, GameObject effectGo)
    {
        if (effectGo == null)
        {
            EffectFinish();
            return;
        }
        // Expects "round:type:effId:offset"; type 2 removes effectGo's child named "eff_<id>", and
        // any other type adds effect effId at the offset.
        var arr = detailStr.Split(':');
        if (arr.Length != 4)
        {
            Debug.LogWarning("参数错误:PlayEff" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int type = int.Parse(arr[1]);
        int effId = int.Parse(arr[2]);
        Vector3 offset = Str2Vector(arr[3]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        if (type == 2)
        {
            Transform t = effectGo.transform.Find("eff_" + effId);
            if (t != null)
            {
                UnityEngine.Object.Destroy(t.gameObject);
            }
            EffectFinish();
            return;
        }

        //添加特效
        Singleton<EffectMgr>.Instance.AddParticleEffectById(effId, effectGo, "9", 1, true, true, Vector3.one, (GameObject go) =>
        {
            if (go != null)
            {
                // This name is what lets a later type 2 command find and destroy the effect.
                go.name = "eff_" + effId;
                go.transform.localPosition = offset;
                go.layer = LayerMask.NameToLayer("Story");
                // Moves the effect and all of its children onto the Story layer.
                ExtendClass.SetChildLayer(go.transform, LayerMask.NameToLayer("Story"));
                Component[] arry = go.GetComponentsInChildren(typeof(ParticleSystem), true);

                if (arry != null)
                {
                    //特效后置层
                    bool bLayerBack = false;
                    EffectsSt stt = Singleton<ConfigManager>.Instance.DicEffects[effId];
                    // A configured sortLayerName other than empty or "0" puts every particle
                    // renderer at order 300 instead of 0, both on the Default layer.
                    if (!String.IsNullOrEmpty(stt.sortLayerName) && stt.sortLayerName != "0")
                    {
                        bLayerBack = true;
                    }
                    for (int j = 0; j < arry.Length; j++)
                    {
                        ParticleSystem particle = (ParticleSystem)arry[j];
                        particle.GetComponent<Renderer>().sortingLayerName = "Default";
                        particle.GetComponent<Renderer>().sortingOrder = bLayerBack ? 300 : 0;
                    }
                }
            }
        });
        EffectFinish();
    }

    /// <summary>
    /// 延时
    /// </summary>
    public void CallLater(string detailStr, int talkAround)
    {
        var arr = detailStr.Split(':');
        if (arr.Length != 2)
        {
            Debug.LogWarning("参数错误:CallLater" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int delayTime = int.Parse(arr[1]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        // A Timers entry with repeat 1 calls EffectFinish once after the delay, so "3:1500" waits
        // 1.5 s in round 3.
        Timers.inst.Add(delayTime / 1000f, 1, delegate(object param)
        {
            EffectFinish();
        });
    }

    public void CameraFar(string detailStr, int talkAround, Camera cam)
    {
        if (cam == null)
        {
            EffectFinish();
            return;
        }
        // Expects "round:startSize:endSize:timeMs"; for example, "1:5:3.5:1000" snaps the
        // orthographic size to 5 and tweens it to 3.5 over 1 s.
        var arr = detailStr.Split(':');
        if (arr.Length != 4)
        {
            Debug.LogWarning("参数错误:CameraFar" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        float startSize = float.Parse(arr[1], CultureInfo.InvariantCulture);
        float endSize = float.Parse(arr[2], CultureInfo.InvariantCulture);
        int time = int.Parse(arr[3]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        cam.orthographicSize = startSize;
        cam.DOOrthoSize(endSize, time / 1000f).OnComplete(EffectFinish);
    }

    public void CameraShake(string detailStr, int talkAround, Camera cam)
    {
        if (cam == null)
        {
            EffectFinish();
            return;
        }
        var arr = detailStr.Split(':');
        if (arr.Length != 2)
        {
            Debug.LogWarning("参数错误:CameraShake" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int time = int.Parse(arr[1]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        // Shakes the camera for time ms with strength 0.2 per axis, 20 vibrations and randomness
        // 10.
        cam.DOShakePosition(time/1000f, new Vector3(0.2f, 0.2f, 0.2f), 20, 10, true).OnComplete(EffectFinish);
    }

    public void MoveBg(string detailStr, int talkAround, GameObject bgGo)
    {
        if (bgGo == null)
        {
            EffectFinish();
            return;
        }
        // Expects "round:timeMs:start:target"; the background goes to the target and back, each
        // leg linear over time, so 1000 gives a 2 s step.
        var arr = detailStr.Split(':');
        if (arr.Length != 4)
        {
            Debug.LogWarning("参数错误:MoveBg" + detailStr);
            EffectFinish();
            return;
        }
        int around = int.Parse(arr[0]);
        int time = int.Parse(arr[1]);
        Vector3 StartPos = Str2Vector(arr[2]);
        Vector3 target = Str2Vector(arr[3]);
        if (around != talkAround)
        {
            EffectFinish();
            return;
        }
        bgGo.transform.localPosition = StartPos;
        bgGo.transform.DOLocalMove(target, time / 1000f).SetEase(Ease.Linear).OnComplete(delegate
        {
            bgGo.transform.DOLocalMove(StartPos, time / 1000f).SetEase(Ease.Linear).OnComplete(EffectFinish);
        });
    }

    public void DarkBg(GameObject bgGo, bool bDark)
    {
        if (bgGo == null)
        {
            return;
        }
        // Tints only a SpriteRenderer on bgGo itself, not on its children, and white restores it
        // when bDark is false.
        var render = bgGo.GetComponent<SpriteRenderer>();
        if (render != null)
        {
            render.color = bDark ? TmpDarkBg : Color.white;
        }
    }

    //等待count个特效结束后执行cb
    public void SetEffWait(System.Action finishCb, int count)
    {
        // Resets the counter, so a new wait replaces any pending one, and with count 0 or 1 the
        // first EffectFinish already meets it.
        _maxNum = count;
        _nowNum = 0;
        _finishCb = finishCb;
    }

    public void EffectFinish()
    {
        // After SetEffWait(cb, 2), the second call resets the counter and schedules cb through
        // Timers.CallLater instead of calling it inline, so a command that finishes at once does
        // not run the next step inside its own call. Calls past the target start a new count and
        // can schedule _finishCb again.
        _nowNum++;
        if (_nowNum >= _maxNum)
        {
            _nowNum = 0;
            Timers.inst.CallLater(delegate
            {
                if (_finishCb != null)
                {
                    _finishCb();
                }
            });
        }
    }
}
