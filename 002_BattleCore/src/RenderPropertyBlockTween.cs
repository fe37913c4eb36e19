/*
 * Base timer for property-block tweens: DoColor starts it, Update advances it every frame, and
 * subclasses read lerpTime, the TweenCurve value at elapsed time over duration, to write their
 * property. Once elapsed time passes duration, the tween stops and EndDo runs the stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RenderPropertyBlockTween : MonoBehaviour
{
    public string TweenName = "hurt";
    public string PropName = "_Color";
    public float duration;
    public AnimationCurve TweenCurve;
    protected float lerpTime;
    protected bool inWork = false;
    protected MaterialPropertyBlock mpb;
    protected float passTime = 0;
    protected Renderer render;
    protected Action callBack;

    public bool InWork
    {
        get { return inWork; }
    }

    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void TickColor(float deltaTime)
    {
        if (!inWork)
            return;
        passTime += deltaTime;
        lerpTime = TweenCurve.Evaluate(passTime / duration);
        if (passTime > duration)
        {
            inWork = false;
            EndDo();
        }
    }

    private void Update()
    {
        TickColor(Time.deltaTime);
    }

    /// <summary>
    /// The parameterless overload keeps any callback stored by an earlier DoColor(cb) call.
    /// </summary>
    public virtual void DoColor()
    {
        inWork = true;
        passTime = 0;
    }

    public virtual void DoColor(Action cb)
    {
        callBack = cb;
        DoColor();
    }

    public virtual void EndDo()
    {
        if (callBack != null)
        {
            callBack();
        }
    }

    [ContextMenu("Init")]
    public void Init()
    {
        mpb = new MaterialPropertyBlock();
        render = GetComponent<Renderer>();
        // Reads the renderer's current block first, so properties set elsewhere survive when
        // subclasses write theirs back.
        render.GetPropertyBlock(mpb);
    }
}
