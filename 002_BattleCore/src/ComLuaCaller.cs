/*
 * Static bridge that Lua scripts call for networking, HTTP requests, string-table selection and a
 * few DOTween UI animations on FairyGUI objects. Each network or HTTP call forwards straight to a
 * singleton manager. Each tween method builds a linear tween marked with SetUpdate(true), so it
 * keeps running while Unity's time scale is changed or zero. The text and fill tweens return their
 * Tweener so Lua can later stop it through KillDoTweenText.
 */
using GameFramework;
using System.Text;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using XLua;
using Client2server;

[LuaCallCSharp(XLua.GenFlag.No)]
public class ComLuaCaller
{
    public static int SendMsg(int msgId, byte[] msgBytes)
    {
        return MonoBehaviourSingleton<NetworkManager>.Instance.SendBytes(msgId, msgBytes);
    }

    public static void WWWGet(string url, LuaDelegateType.DlgtVoid_Str_Str action)
    {
        BehaviourMgr.Instance.WWWGet(url, action);
    }

    public static void WWWPost(string url, string postData, string headers, LuaDelegateType.DlgtVoid_Str_Str action)
    {
        BehaviourMgr.Instance.WWWPost(url, postData, headers, action);
    }

    public static void TryConnectNetwork()
    {
        MonoBehaviourSingleton<NetworkManager>.Instance.CheckNetworkState();
    }

    public static void SetStringsSource(string langCfgName)
    {
        Singleton<UIFuncMgr>.Instance.SetStringsSource(langCfgName);
    }

    public static void DoTweenRotation(FairyGUI.GObject comp, float time, float startValue, float endValue)
    {
        Tween t1 = null;
        // The getter always returns startValue, so the rotation begins there whatever the object's
        // current rotation is; no handle is returned, so the tween cannot be stopped from Lua.
        t1 = DOTween.To(() => {
            return startValue;
        },
        (float x) => {
            comp.rotation = x;
        },
        endValue, time)
            .SetEase(Ease.Linear)
            .SetUpdate(true);
    }

    public static Tweener DoTweenText(FairyGUI.GTextField txt, float time, float startValue, float endValue, string beforeStr = "", string afterStr = "")
    {
        Tweener t = null;
        t = DOTween.To(() =>
        {
            return startValue;
        },
        (float x) =>
        {
            // Each frame shows the floored value with thousands separators between the prefix and
            // suffix, e.g. 1234.7 becomes "1,234" and with afterStr "g" the field reads "1,234g".
            txt.text = beforeStr + ChangeComma(Mathf.Floor(x)) + afterStr;
        },
        endValue, time)
            .SetEase(Ease.Linear)
            .SetUpdate(true);
        return t;
    }

    /// <summary>
    /// Truncates toward zero, then walks the digits and adds a comma after each one whose count of
    /// remaining digits is a positive multiple of three: 1234567 gives a comma after the 1 (six
    /// left) and the 4 (three left), making "1,234,567".
    /// </summary>
    public static string ChangeComma(float num)
    {
        string comma = ",";
        string formatNum = ((int)num).ToString();
        var numLenth = formatNum.Length;
        string tempNum = formatNum;
        System.Text.StringBuilder sb = new StringBuilder();

        for (int i = 0; i < numLenth; i++)
        {
            sb.Append(tempNum.Substring(i, 1));
            if ((numLenth - 1 - i) % 3 == 0 && (numLenth - 1 - i) != 0 && (numLenth - 1 - i) != numLenth)
            {
                sb.Append(comma);
            }
        }

        return sb.ToString();
    }

    public static Tweener DoFillAmount(GLoader loader, float duration)
    {
        Tweener t = null;
        // x runs from 0 to duration in duration seconds, so fillAmount falls linearly from 1 to 0;
        // for a 4 s duration, after 1 s it is 0.75.
        t = DOTween.To(() => {
            return 0f;
        },
        (float x) => {
            loader.fillAmount = 1 - (x / duration);
        },
        duration, duration).SetEase(Ease.Linear)
            .SetUpdate(true);

        return t;
    }

    public static void KillDoTweenText(Tweener tweener)
    {
        // Accepts a nil handle from Lua without error.
        if (tweener != null)
            tweener.Kill();
    }
}
