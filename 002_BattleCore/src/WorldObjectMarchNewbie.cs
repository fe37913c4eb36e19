/*
 * Represents a scripted march for the newbie flow, drawn from the action-frame prefab of
 * NewbieRunData.FrameId and moved between the data's world start and end points. It follows
 * WorldObjectMarch but uses the data's positions and times directly, a fixed line speed, and a
 * fixed animation speed of 1. It adds the lifetime reference for its prefab itself, since the base
 * class does so only for monsters and WorldObjectMarch.
 */
using Client2server;
using DG.Tweening;
using UnityEngine;

//行军

public class WorldObjectMarchNewbie : WorldObjectBase, PoolItem<NewbieRunData>
{
    public static WorldDataObjPool<WorldObjectMarchNewbie, NewbieRunData> Pool =
        new WorldDataObjPool<WorldObjectMarchNewbie, NewbieRunData>("WorldObjectMarchNewbie", 20);


    public NewbieRunData NewbieRun;
    

    private MarchControl _marchCtl;

    private Vector3 _nowPos;

    private uint _marchLineHandle = 0;
    

    public int _playFrameType = 0;

    private Vector2 _marchScale = Vector2.one;

    public WorldObjectMarchNewbie()
    {
    }

    public void AfterIntoObjectPool()
    {
        NewbieRun = null;
        _marchLineHandle = 0;
    }

    public void SetData(NewbieRunData serverData)
    {
        _playFrameType = 0;
        NewbieRun = serverData;
        IsInVision = true;
        PrefabBundlePath = GetPrefabPath();

        if (serverData != null)
        {
            Location = NewbieRun.StartPos;
            ShowMarchLine();
        }
    }

    string GetPrefabPath()
    {
        var trackCarId = NewbieRun.FrameId;
        if (!Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(trackCarId))
        {
            Debug.LogFormat("{0} 没有在actionFrame表中找到", trackCarId);
            return null;
        }

        var model = Singleton<ConfigManager>.Instance.DicActionFrame[trackCarId];
        if (!string.IsNullOrEmpty(model.tpPrefabPath) && model.tpPrefabPath != "0")
        {
            return model.tpPrefabPath;
        }

        return null;
    }


    public void UpdateData(NewbieRunData serverData)
    {
        NewbieRun = serverData;
        PrefabBundlePath = GetPrefabPath();
        ShowMarchLine();
        UpdateHeroSpeed();
    }


    public void SetPlayAtkData(NewbieRunData serverData)
    {
        IsInVision = true;
        _playFrameType = 1;
        NewbieRun = serverData;
        PrefabBundlePath = GetPrefabPath();
        
        Location = NewbieRun.StartPos;
    }


    protected override void AfterInstanceGObj()
    {
        // This type is not a WorldObjectMarch, so the base load path adds no reference for it.
        ResFunc.AddLifeRef(ObjTrans, PrefabBundlePath);
        ShowMarch();
    }

    private void ShowMarch()
    {
        var go = ObjTrans.gameObject;
        _marchCtl = go.GetComponent<MarchControl>();
        if (_marchCtl == null)
        {
            _marchCtl = go.AddComponent<MarchControl>();
        }

        // Initialized from the frame id alone, with no server data.
        _marchCtl.Init(NewbieRun.FrameId);
        _marchCtl.LoadAndPlay();

        //设置朝向
        Location = NewbieRun.StartPos;

        if (_playFrameType != 0)
        {
            this.ObjTrans.position = Location + new Vector3(0.5f, 0.4f);
            _marchScale.x = -1;
            this.ObjTrans.transform.localScale = _marchScale;
        }
        else
        {
            // Mirrors horizontally when EndPos lies left of StartPos.
            _marchScale.x = (NewbieRun.StartPos.x > NewbieRun.EndPos.x) ? -1 : 1;
            this.ObjTrans.transform.localScale = _marchScale;
        }
        

        UpdateHeroSpeed();

        UpdateArmyPos(-1);
    }

    public void UpdateHeroSpeed()
    {
        if (ObjTrans == null)
            return;
        
        var baseComp = ObjTrans.GetComponent<TpSheetUvComp>();

        if (baseComp == null)
            return;
        
        // Fixed at 1, unlike the duration-based speed of server marches.
        baseComp.Speed = 1.0f;
    }

    public void ShowMarchLine()
    {
        MarchLineMgr.Instance.RemoveLine(_marchLineHandle);
        _marchLineHandle = 0;

        var lineInfo = new MarchLineMgr.LineInfo();

        lineInfo.StartPos = NewbieRun.StartPos;
        lineInfo.EndPos = NewbieRun.EndPos;

        lineInfo.Color = NewbieRun.RunColor;
        lineInfo.Speed = GetSpeed();

        // The line is always drawn in full.
        lineInfo.IsPart = false;

        _marchLineHandle = MarchLineMgr.Instance.AddLine(ref lineInfo);
    }

    private float GetSpeed()
    {
        float speed = 3.34f;

        return speed;
    }

    public void UpdateArmyPos(double nowTime = -1)
    {
        if (ObjTrans == null || NewbieRun == null || _playFrameType != 0)
        {
            return;
        }

        if (nowTime == -1)
        {
            nowTime = TimeUtil.Instance.GetTime() / 1000.0;
        }

        // StartSec and EndSec are in ms. Example: 10000 to 20000 with now at 15 s gives 5 / 10 =
        // 0.5; Lerp clamps progress to 0..1.
        double change = nowTime - NewbieRun.StartSec / 1000.0;
        float nowFloat = (float)(change / ((NewbieRun.EndSec - NewbieRun.StartSec) / 1000f));
        // NaN arises when the duration and the elapsed time are both zero; the position is then
        // left unchanged.
        if (float.IsNaN(nowFloat))
        {
            return;
        }

        _nowPos = Vector3.Lerp(NewbieRun.StartPos, NewbieRun.EndPos, nowFloat);
        _nowPos.z = -0.1f;
        this.ObjTrans.transform.position = _nowPos;
    }

    protected override void BeforeRecover()
    {
        // The route line is removed before the object is pooled.
        MarchLineMgr.Instance.RemoveLine(_marchLineHandle);
        _marchLineHandle = 0;
        Pool.RecoverItem(this);
    }
}
