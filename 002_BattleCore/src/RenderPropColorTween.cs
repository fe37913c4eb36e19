/*
 * Tweens one color property of the renderer's property block from DefaultColor toward EndColor on
 * the base timing curve, while ColorRateCurve scales RGB brightness between DefaultRate and
 * EndRate. The color is written when the tween starts, on each running tick, and once more at the
 * end with both curves sampled at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderPropColorTween : RenderPropertyBlockTween
{
    public Color DefaultColor = Color.white;
    public Color EndColor = Color.white;
    private Color color;
    public AnimationCurve ColorRateCurve;
    private float rate;
    public float DefaultRate = 1.0f;
    public float EndRate = 1.0f;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void TickColor(float deltaTime)
    {
        base.TickColor(deltaTime);
        // Stops here once the base tick has ended the tween, because EndDo has already written the
        // final color.
        if (!inWork)
            return;

        if (duration > 0)
        {
            rate = Mathf.Lerp(DefaultRate, EndRate, ColorRateCurve.Evaluate(passTime / duration));
            color = Color.Lerp(DefaultColor, EndColor, lerpTime);
            // Multiplying scales all four channels, and dividing alpha by the same rate undoes it,
            // so only RGB changes; e.g. rate 2 turns (0.5,0.5,0.5,1) into (1,1,1,1).
            color *= rate;
            color.a = color.a / rate;
            mpb.SetColor(PropName, color);
            render.SetPropertyBlock(mpb);
        }
    }

    public override void DoColor()
    {
        base.DoColor();
        mpb.SetColor(PropName, DefaultColor);
        render.SetPropertyBlock(mpb);

    }

    public override void EndDo()
    {
        rate = Mathf.Lerp(DefaultRate, EndRate, ColorRateCurve.Evaluate(1));
        color = Color.Lerp(DefaultColor, EndColor, TweenCurve.Evaluate(1));
        color *= rate;
        color.a = color.a / rate;
        mpb.SetColor(PropName, color);
        render.SetPropertyBlock(mpb);
        base.EndDo();
    }
}
