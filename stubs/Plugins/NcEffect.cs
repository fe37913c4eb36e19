// Stand-in for the FXMaker Nc* effect behaviours that the game derives from or looks up (NcEffectBehaviour, NcEffectAniBehaviour, NcCurveAnimation).
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }

    // Tells every effect behaviour on the object and its children of a speed change at run time.
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        if (target == null) return;
        foreach (NcEffectBehaviour b in target.GetComponentsInChildren<NcEffectBehaviour>(true))
            b.OnUpdateEffectSpeed(fSpeedRate, true);
    }
}

// An effect animation: only its time scale is kept, there is nothing to draw.
public class NcEffectAniBehaviour : NcEffectBehaviour
{
    protected float m_fTimeScale = 1f;

    public void SetTimeScale(float fTimeScale) { m_fTimeScale = fTimeScale; }
    public virtual void RestInitVal() { }
    public virtual void ResetAnimation() { }
}

public class NcCurveAnimation : NcEffectAniBehaviour
{
    public float m_fDelayTime;
}
