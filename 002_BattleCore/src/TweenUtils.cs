/*
 * Static helpers let Lua scripts, through XLua, control FairyGUI GTweener and DOTween tweens,
 * forwarding calls unchanged and wrapping LuaFunction callbacks in C# delegates; the two
 * OnComplete overloads are chosen by tween type.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using XLua;

public static class TweenUtils
{
    public static void SetEase(FairyGUI.GTweener tweener, FairyGUI.EaseType ease)
    {
        tweener.SetEase(ease);
    }

    public static void OnComplete(FairyGUI.GTweener tweener, LuaFunction func)
    {
        tweener.OnComplete(() =>
        {
            // Lua receives the tween's userData, which is then cleared so it is not kept after
            // completion.
            func.Call(tweener.userData);
            tweener.SetUserData(null);
        });
    }

    public static void OnUpdate(DG.Tweening.Tweener tweener, LuaFunction func)
    {
        tweener.OnUpdate(() =>
        {
            func.Call(tweener.id);
            tweener.id = null;
        });
    }

    public static void ShakePosition(Transform tf, float t, float s)
    {
        // Read before shaking so the return tween targets the pre-shake position, not where the
        // shake ended.
        Vector3 starPos = tf.transform.localPosition;

        // Vibrato 10, randomness 90, no snapping, fading out over t.
        tf.DOShakePosition(t, s, 10, 90, false, true).OnComplete(delegate
        {
            tf.DOLocalMove(starPos, 0.1f);
        });
    }

    public static DG.Tweening.Tweener DOLocalMove(Transform tf, Vector3 end, float t)
    {
        var tweener = tf.DOLocalMove(end, t);
        return tweener;
    }


    public static void OnComplete(DG.Tweening.Tweener tweener, LuaFunction func)
    {
        tweener.OnComplete(() =>
        {
            // An empty argument array calls the Lua function with no arguments.
            func.Call(new object[]{});
        });
    }

    public static void PlayForward(DG.Tweening.Tweener tweener)
    {
        tweener.PlayForward();
    }

    public static void PlayBackwards(DG.Tweening.Tweener tweener)
    {
        tweener.PlayBackwards();
    }

    public static void Pause(DG.Tweening.Tweener tweener)
    {
        tweener.Pause();
    }

    public static void Restart(DG.Tweening.Tweener tweener)
    {
        tweener.Restart();
    }

    public static bool IsPlaying(DG.Tweening.Tweener tweener)
    {
        return tweener.IsPlaying();
    }

    public static void Play(DG.Tweening.Tweener tweener)
    {
        tweener.Play();
    }

    public static void SetAutoKill(DG.Tweening.Tweener tweener, bool autoKill)
    {
        tweener.SetAutoKill(autoKill);
    }

    public static void KillTween(DG.Tweening.Tweener tweener, bool callComp)
    {
        // With callComp true, DOTween completes the tween first, so its OnComplete callbacks fire
        // before the kill.
        tweener.Kill(callComp);
    }

    public static Sequence CreateSequence()
    {
        Sequence taskSquence;
        taskSquence = DOTween.Sequence();
        return taskSquence;
    }
}
