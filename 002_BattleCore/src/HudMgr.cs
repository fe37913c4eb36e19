/*
 * Keeps FairyGUI objects pinned over 3D points: a battle HUD follows a live GameObject plus an
 * offset, while a stable HUD stays over the position its GameObject had when added. LateUpdate
 * projects each point through the main camera and moves the UI object within its parent. Entries
 * are keyed by the UI object, so adding it again replaces its entry, and Init empties both maps.
 */
using FairyGUI;
using UnityEngine;
using System.Collections.Generic;

public class HudMgr : Singleton<HudMgr>
{
    private class Hud
    {
        public GObject HudObj;
        public GameObject DstObj;
        public Vector3 OffSet = Vector3.zero;
    }
    private class StableHud
    {
        public GObject HudObj;
        public Vector3 DstObj;
    }
    Dictionary<GObject, Hud> HudDic = new Dictionary<GObject, Hud>();
    Dictionary<GObject, StableHud> StableHudDic = new Dictionary<GObject, StableHud>();

    public void Init()
    {
        HudDic.Clear();
        StableHudDic.Clear();
    }
    public void LateUpdate()
    {
        foreach (var kv in HudDic)
        {
            // Unity's null check is also true for a destroyed GameObject, so a HUD whose target is
            // gone is skipped but stays registered until DelBattleHud.
            if (kv.Value.DstObj == null || kv.Value.HudObj == null)
            {
                continue;
            }
            Vector2 v2 = Camera.main.WorldToScreenPoint(kv.Value.DstObj.transform.position + kv.Value.OffSet);
            // Screen points count y from the bottom; flipping makes them top-down for
            // GlobalToLocal, e.g. y 100 on a 1080-high screen becomes 980.
            v2.y = Screen.height - v2.y;
            Vector2 v3 = kv.Value.HudObj.parent.GlobalToLocal(v2);
            kv.Value.HudObj.SetXY(v3.x, v3.y);
        }

        foreach (var kv in StableHudDic)
        {
            if (kv.Value.HudObj == null)
            {
                continue;
            }
            Vector2 v2 = Camera.main.WorldToScreenPoint(kv.Value.DstObj);
            v2.y = Screen.height - v2.y;
            Vector2 v3 = kv.Value.HudObj.parent.GlobalToLocal(v2);
            kv.Value.HudObj.SetXY(v3.x, v3.y);
        }
    }
    public void AddBattleHud(GObject hudObj, GameObject dstObj, Vector3 offSet)
    {
        HudDic[hudObj] = new Hud();
        HudDic[hudObj].HudObj = hudObj;
        HudDic[hudObj].DstObj = dstObj;
        HudDic[hudObj].OffSet = offSet;
    }
    public void DelBattleHud(GObject hudObj)
    {
        if (!HudDic.ContainsKey(hudObj))
        {
            return;
        }
        HudDic.Remove(hudObj);
    }
    public void AddStableHud(GObject hudObj, GameObject dstObj)
    {
        StableHudDic[hudObj] = new StableHud();
        StableHudDic[hudObj].HudObj = hudObj;
        // Only the position at this moment is stored, so later moves of dstObj don't move this
        // HUD.
        StableHudDic[hudObj].DstObj = dstObj.transform.position;
    }
    public void DelStableHud(GObject hudObj)
    {
        if (!StableHudDic.ContainsKey(hudObj))
        {
            return;
        }
        StableHudDic.Remove(hudObj);
    }
}
