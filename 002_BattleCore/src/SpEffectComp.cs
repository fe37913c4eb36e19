/*
 * Caches the renderer, particle, Nc animation, trail and bone-follow components found under an
 * effect prefab instance, and records the sorting data SpEffectObject.SpSortOrder needs. InitComp
 * runs once per component instance. It ensures each SpBoneFllow object has a Spine BoneFollower,
 * stores each renderer's authored sortingOrder, and marks renderers under DownFx or UpFx
 * SpOrderConf objects as below or above. SpBoneFllow only holds a bone name and follow flags,
 * which SpEffectObject.InitRender copies onto that BoneFollower.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class SpBoneFllow : MonoBehaviour
{
    public string BoneName;

    public bool followBoneRotation = false;
    public bool followZPosition = false;
    public bool followLocalScale = false;
    public bool followSkeletonFlip = false;

    /// <summary>
    /// Filled by SpEffectComp.InitComp with the BoneFollower on the same GameObject, adding one if
    /// missing.
    /// </summary>
    [HideInInspector]
    public BoneFollower boneFollower;
}


public class SpEffectComp : MonoBehaviour
{
    /// <summary>
    /// Makes InitComp one-shot, so a pooled instance that is spawned again keeps the arrays cached
    /// on its first use; components added to it later are not picked up.
    /// </summary>
    private bool _bInit = false;

    private Renderer[] m_ArryRenders;
    private ParticleSystem[] m_Particles;
    private NcEffectAniBehaviour[] m_NcEffs;
    private NcCurveAnimation[] m_NcCurves;
    private TrailRenderer[] m_Trails;
    private SpBoneFllow[] m_BoneFollowConf;

    private Dictionary<int, int> m_dicInitOrder;
    private Dictionary<int, bool> m_dicIsUp;

    public Renderer[] ArryRenders
    {
        get
        {
            return m_ArryRenders;
        }
    }

    public ParticleSystem[] Particles
    {
        get
        {
            return m_Particles;
        }
    }

    public NcEffectAniBehaviour[] NcEffs
    {
        get
        {
            return m_NcEffs;
        }
    }

    public TrailRenderer[] Trails
    {
        get
        {
            return m_Trails;
        }
    }

    public SpBoneFllow[] BoneFollow
    {
        get
        {
            return m_BoneFollowConf;
        }
    }

    public Dictionary<int, int> DicInitOrder
    {
        get
        {
            return m_dicInitOrder;
        }
    }
    public Dictionary<int, bool> DicIsUp
    {
        get
        {
            return m_dicIsUp;
        }
    }

    public void InitComp()
    {
        if (_bInit)
            return;
        _bInit = true;
        
        // Passing true includes inactive children, so effects that enable parts later are still
        // covered.
        m_ArryRenders = this.gameObject.GetComponentsInChildren<Renderer>(true);
        m_Particles = this.gameObject.GetComponentsInChildren<ParticleSystem>(true);
        m_NcEffs = this.gameObject.GetComponentsInChildren<NcEffectAniBehaviour>(true);
        m_NcCurves = this.gameObject.GetComponentsInChildren<NcCurveAnimation>(true);
        m_Trails = this.gameObject.GetComponentsInChildren<TrailRenderer>(true);
        m_BoneFollowConf = this.gameObject.GetComponentsInChildren<SpBoneFllow>(true);

        for (int i = 0; i < m_BoneFollowConf.Length; i++)
        {
            BoneFollower fllow = m_BoneFollowConf[i].gameObject.GetComponent<BoneFollower>();
            if (fllow == null)
            {
                fllow = m_BoneFollowConf[i].gameObject.AddComponent<BoneFollower>();
            }
            m_BoneFollowConf[i].boneFollower = fllow;
        }

        m_dicInitOrder = new Dictionary<int, int>();
        m_dicIsUp = new Dictionary<int, bool>();
        // Keyed by the renderer's hash code; if two renderers share a key, only the first is
        // stored.
        for (int i = 0; i < ArryRenders.Length; i++)
        {
            if (!m_dicInitOrder.ContainsKey(ArryRenders[i].GetHashCode()))
            {
                // Keeping the authored order lets SpSortOrder compute each new order from this
                // base instead of adding offsets on top of earlier ones.
                m_dicInitOrder.Add(ArryRenders[i].GetHashCode(), ArryRenders[i].sortingOrder);
            }
        }

        SpOrderConf[] arryConf = this.gameObject.GetComponentsInChildren<SpOrderConf>(true);
        for (int i = 0; i < arryConf.Length; i++)
        {
            // A renderer under several DownFx or UpFx objects keeps the first flag recorded;
            // BackGround and Normal add no entry, so their renderers get no ±5 offset.
            if (arryConf[i].Order == SpOrderConf.OrderType.DownFx)
            {
                Renderer[] arryTemp = arryConf[i].gameObject.GetComponentsInChildren<Renderer>(true);
                for (int n = 0; n < arryTemp.Length; n++)
                {
                    if (!m_dicIsUp.ContainsKey(arryTemp[n].GetHashCode()))
                    {
                        m_dicIsUp.Add(arryTemp[n].GetHashCode(), false);
                    }
                }
            }
            else if (arryConf[i].Order == SpOrderConf.OrderType.UpFx)
            {
                Renderer[] arryTemp = arryConf[i].gameObject.GetComponentsInChildren<Renderer>(true);
                for (int n = 0; n < arryTemp.Length; n++)
                {
                    if (!m_dicIsUp.ContainsKey(arryTemp[n].GetHashCode()))
                    {
                        m_dicIsUp.Add(arryTemp[n].GetHashCode(), true);
                    }
                }
            }
        }
    }

}
