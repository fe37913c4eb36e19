/*
 * Editor context-menu tool that shifts the start delay of every ParticleSystem and
 * NcCurveAnimation under this object, including inactive ones, by addDelay, then logs how many
 * components it changed.
 */
using UnityEngine;

public class FxDelayHelpTool : MonoBehaviour
{
    public float addDelay;

    [ContextMenu("修改子集下所有延迟")]
    public void ModificationDelay()
    {
        ParticleSystem[] arryPs = this.GetComponentsInChildren<ParticleSystem>(true);
        NcCurveAnimation[] arryCurveAni = this.GetComponentsInChildren<NcCurveAnimation>(true);

        for (int i = 0; i < arryPs.Length; i++)
        {
            // Clamping to [0, new value] only stops negative results: a delay of 0.3 with addDelay
            // -0.5 becomes -0.2 and is clamped to 0, while positive results pass through
            // unchanged.
            arryPs[i].startDelay = Mathf.Clamp(arryPs[i].startDelay + addDelay, 0, arryPs[i].startDelay + addDelay);
        }

        for (int i = 0; i < arryCurveAni.Length; i++)
        {
            arryCurveAni[i].m_fDelayTime = Mathf.Clamp(arryCurveAni[i].m_fDelayTime + addDelay, 0, arryCurveAni[i].m_fDelayTime + addDelay);
        }
        Debugger.LogFormat("修改了{0}个", (arryPs.Length + arryCurveAni.Length));
    }
}
