/*
 * Plays pooled particle effects where the player touches the screen: a click effect when a touch
 * begins and a trail of drag effects as it moves. Init loads both prefabs through ResFunc, and
 * LateUpdate stays idle until both callbacks have delivered an asset. SpwanPool either
 * instantiates a new NormalTouchEffect or recycles the oldest one in a capped queue, and OnClick
 * and OnDrag play it and enqueue it again. OnStoryStateChange moves every live effect between the
 * popup layer and the story click root, and OnDispose destroys them all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenTouchEffect : MonoBehaviourSingleton<ScreenTouchEffect>
{
    public enum TouchType
    {
        None,
        Click,
        Drag,
    }


    private GameObject _clickEffectAsset;
    private GameObject _dragEffectAsset;

    /// <summary>
    /// Caps on live instances per type; once a cap is reached, each new touch reuses the oldest
    /// effect instead of instantiating another.
    /// </summary>
    private const int EffectClickMaxCount = 2;
    private const int EffectDragMaxCount = 5;

    private readonly Queue<ITouchEffect> _queClickEffectPool = new Queue<ITouchEffect>();
    private readonly Queue<ITouchEffect> _queDragEffectPool = new Queue<ITouchEffect>();

    private const string EffectPath = "Effect/Prefab/UI/{0}";

    private Vector2 _posOnPressd = Vector2.zero;
    /// <summary>
    /// Set by OnStoryStateChange so that effects created during a story are parented to the story
    /// root from the start.
    /// </summary>
    private bool _bInStory = false;

    public void Init()
    {
        //点击特效
        string strClickEffectName = string.Format(EffectPath, "ef_shubiao_danciquan");
        ResFunc.ReadSimpleRes<GameObject>(this, ResExtType.Prefab, strClickEffectName, null, (obj, reqID) =>
        {
            if (obj != null)
            {
                _clickEffectAsset = obj;
            }
        });

        //拖拽特效
        string strDragEffectName = string.Format(EffectPath, "ef_shubiao_dancipian");
        ResFunc.ReadSimpleRes<GameObject>(this, ResExtType.Prefab, strDragEffectName, null, (obj, reqID) =>
        {
            if (obj != null)
            {
                _dragEffectAsset = obj;
            }
        });
    }

    private bool _isLeftPressed = false;

    private bool _clickEnable = true;

    public void LateUpdate()
    {
        if (_clickEffectAsset == null || _dragEffectAsset == null)
        {
            return;
        }

        // Only the first touch is tracked; further fingers are ignored.
        if (Input.touchCount > 0)
        {
            Touch curTouch = Input.GetTouch(0);
            if (curTouch.phase == TouchPhase.Began)
            {
                _isLeftPressed = true;
                _clickEnable = true;
                _posOnPressd = curTouch.position;
                OnClick(curTouch.position);
            }
            if (curTouch.phase == TouchPhase.Moved)
            {
                // Drag is sampled on every fourth frame to limit how many effects are spawned; at
                // the default 30 fps that is about 7.5 per second.
                if(Time.frameCount % 4 == 0)
                {
                    // A squared distance above 5, meaning more than about 2.24 pixels from the
                    // press point, turns the touch into a drag. The flag stays false until the
                    // next Began, so later samples keep spawning drag effects even if the finger
                    // returns to the press point.
                    if((curTouch.position - _posOnPressd).sqrMagnitude > 5.0f)
                    {
                        _clickEnable = false;
                    }
                    if (!_clickEnable)
                    {
                        OnDrag(curTouch.position);
                    }
                }
            }
            if (curTouch.phase == TouchPhase.Ended)
            {
                _isLeftPressed = false;
            }
        }
    }

    public void OnClick(Vector2 touchPos)
    {
        if (_clickEffectAsset == null)
        {
            return;
        }

        ITouchEffect onceEffect = SpwanPool(ScreenTouchEffect.TouchType.Click);
        onceEffect.Play(touchPos);
        // Re-enqueued after playing, so the queue is ordered oldest-played first and eviction in
        // SpwanPool takes the least recent effect.
        _queClickEffectPool.Enqueue(onceEffect);
    }

    public void OnDrag(Vector2 touchPos)
    {
        if (_dragEffectAsset == null)
        {
            return;
        }

        ITouchEffect onceEffect = SpwanPool(ScreenTouchEffect.TouchType.Drag);
        onceEffect.Play(touchPos);
        _queDragEffectPool.Enqueue(onceEffect);
    }

    //剧情状态改变
    public void OnStoryStateChange(bool bStart)
    {
        _bInStory = bStart;
        foreach (ITouchEffect var in _queClickEffectPool)
        {
            var.OnPlotTalk(bStart);
        }

        foreach (ITouchEffect var in _queDragEffectPool)
        {
            var.OnPlotTalk(bStart);
        }
    }
    private ITouchEffect SpwanPool(ScreenTouchEffect.TouchType touchType)
    {
        switch (touchType)
        {
            case ScreenTouchEffect.TouchType.Click:
                {
                    ITouchEffect effectCore = null;
                    // With two clicks already queued, the front effect is stopped and dequeued for
                    // reuse; the caller enqueues it again, so the queue never grows past the cap.
                    if (_queClickEffectPool.Count >= EffectClickMaxCount)
                    {
                        effectCore = _queClickEffectPool.Peek();
                        effectCore.OnPlayEnd();
                        effectCore = _queClickEffectPool.Dequeue();
                    }
                    else
                    {
                        GameObject clildObj = GameObject.Instantiate(_clickEffectAsset) as GameObject;
                        clildObj.layer = LayerMask.NameToLayer("UI");
                        clildObj.SetActive(true);
                        effectCore = clildObj.AddComponent<NormalTouchEffect>();
                        effectCore.Init(touchType, DeSpwanPool);

                        // An effect created mid-story joins the story root directly, because
                        // OnStoryStateChange only moved effects that already existed.
                        if (_bInStory)
                        {
                            effectCore.OnPlotTalk(_bInStory);
                        }
                    }

                 
                    return effectCore;
                }
            case ScreenTouchEffect.TouchType.Drag:
                {
                    ITouchEffect effectDrag = null;
                    if (_queDragEffectPool.Count >= EffectDragMaxCount)
                    {
                        effectDrag = _queDragEffectPool.Peek();
                        effectDrag.OnPlayEnd();
                        effectDrag = _queDragEffectPool.Dequeue();
                    }
                    else
                    {
                        GameObject childDragObj = GameObject.Instantiate(_dragEffectAsset) as GameObject;
                        childDragObj.layer = LayerMask.NameToLayer("UI");
                        childDragObj.SetActive(true);
                        effectDrag = childDragObj.AddComponent<NormalTouchEffect>();
                        effectDrag.Init(touchType, DeSpwanPool);
                   
                        if (_bInStory)
                        {
                            effectDrag.OnPlotTalk(_bInStory);
                        }
                    }

                 
                    return effectDrag;
                }
        }

        // Reached only for TouchType.None.
        return null;
    }

    /// <summary>
    /// Play-end callback handed to each effect. It returns true and leaves the queues untouched, so
    /// finished effects stay queued, hidden, until they are evicted for reuse.
    /// </summary>
    bool DeSpwanPool(ScreenTouchEffect.TouchType touchType, ITouchEffect effect)
    {
        return true;
    }

    public void OnDispose()
    {
        foreach (ITouchEffect var in _queClickEffectPool)
        {
            var.OnDispose();
        }

        foreach (ITouchEffect var in _queDragEffectPool)
        {
            var.OnDispose();
        }

        // Cleared after disposing so no destroyed effect is recycled; the loaded prefabs are kept,
        // so later touches instantiate fresh effects.
        _queClickEffectPool.Clear();
        _queDragEffectPool.Clear();
    }
}
