/*
 * Wraps a particle prefab instance in a FairyGUI graph so touch effects render inside the UI tree.
 * The concrete click effect plays at a screen position and ends itself after the particle
 * duration.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

public abstract class ABTouchEffect : MonoBehaviour , ITouchEffect
{
    protected GComponent parent;
    protected GGraph graph;
    protected ParticleSystem particleSystem;

    //触摸类型
    protected ScreenTouchEffect.TouchType ownerType;
    //播放完成回调
    protected Func<ScreenTouchEffect.TouchType, ITouchEffect, bool> onPlayeEnd;

    public virtual void Init(ScreenTouchEffect.TouchType touchType, Func<ScreenTouchEffect.TouchType, ITouchEffect, bool> callBack)
    {
        ownerType = touchType;
        onPlayeEnd = callBack;

        particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
       
        // Hosts the prefab instance in a GGraph via GoWrapper, scaled by 65, under the
        // click-effect popup layer.
        graph = UIObjectFactory.NewObject(ObjectType.Graph) as GGraph;
        transform.localScale = new Vector3(65, 65, 65);
        GoWrapper goW = new GoWrapper(gameObject);

        graph.SetNativeObject(goW);

        parent = GRoot.inst.GetChild("UI_LAYER_POP_CLICKEFFECT") as GComponent;

        parent.AddChild(graph);
    }

    public abstract void Play(Vector2 pos);

    public void OnPlayEnd()
    {
        // Cancels the scheduled OnPlayEnd so an effect evicted early does not end again during its
        // next playback.
        CancelInvoke();
        particleSystem.Stop(true);
        graph.visible = false;

        if (onPlayeEnd != null)
        {
            onPlayeEnd(ownerType, this);
        }
    }

    public void OnPlotTalk(bool bPlot = false)
    {
        parent.RemoveChild(graph);

        if(!bPlot)
        {
            parent = GRoot.inst.GetChild("UI_LAYER_POP_CLICKEFFECT") as GComponent;
        }else
        {
            parent = Singleton<ModuleMgr>.Instance.NormalStory.ScreenClickEffectRoot;
        }

        parent.AddChild(graph);
    }

    public GameObject GameObj
    {
        get
        {
            return gameObject;
        }
    }

    public abstract void OnDispose();
}
//点击特效
public class NormalTouchEffect : ABTouchEffect
{
    void ResetToStart()
    {

    }

    void Play()
    {
        graph.visible = true;
        particleSystem.Play(true);
        Invoke("OnPlayEnd", particleSystem.main.duration);
    }

    public override void Play(Vector2 pos)
    {
        // Unity screen y grows upward while FairyGUI y grows downward; on a 1080-pixel-high screen
        // a touch at y 100 becomes 980 before conversion to parent-local coordinates.
        pos.y = Screen.height - pos.y;
        pos = parent.GlobalToLocal(pos);

        graph.SetPosition(pos.x, pos.y, 99);

        ResetToStart();
        Play();
    }

    public override void OnDispose()
    {
        GameObject.Destroy(GameObj);
        graph.Dispose();
    }
}
