/*
 * Tweens one float property of the renderer's property block from DefaultFloat to EndFloat,
 * sampling the base class curve on each tick and writing the block back to the renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderPropFloatTween : RenderPropertyBlockTween
{
    public float DefaultFloat;
    public float EndFloat;
    private float NowFloat;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void TickColor(float deltaTime)
    {
        base.TickColor(deltaTime);
        if (!inWork)
            return;

        NowFloat = Mathf.Lerp(DefaultFloat, EndFloat, lerpTime);
        mpb.SetFloat(PropName, NowFloat);
        render.SetPropertyBlock(mpb);
    }

    public override void DoColor()
    {
        base.DoColor();
        mpb.SetFloat(PropName, NowFloat);
        render.SetPropertyBlock(mpb);
    }
}
