/*
 * Finds the GameObjects on the layers in layerChecked that lie within m_fRadius of this object,
 * excluding this object itself, and keeps them in a list. FreshNeighbors rebuilds the list, and
 * GetNeighbors hands it out until the next refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupRadar : MonoBehaviour {

    private Collider[] m_aCollider;
    public float m_fRadius;
    public LayerMask layerChecked;

    public List<GameObject> m_lisObjs;

    private void Awake()
    {
        m_lisObjs = new List<GameObject>();
    }

    public void FreshNeighbors()
    {
        //寻找附近的邻居

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]FreshNeighbors 1");
        // Physics.OverlapSphere returns a new array on each call, so every refresh replaces the
        // previous set of hits.
        m_aCollider = Physics.OverlapSphere(transform.position, m_fRadius, layerChecked);
        UnityEngine.Profiling.Profiler.EndSample();
        
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]FreshNeighbors 2");
        m_lisObjs.Clear();
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]FreshNeighbors 3");
        for (int i = 0; i < m_aCollider.Length; i++)
        {
            // This object's own collider is among the hits when it sits on a checked layer, so it
            // is dropped by comparing instance IDs.
            if (m_aCollider[i].gameObject.GetInstanceID() != gameObject.GetInstanceID())
            {
                m_lisObjs.Add(m_aCollider[i].gameObject);
            }
        }
        UnityEngine.Profiling.Profiler.EndSample();
    }

    public List<GameObject> GetNeighbors()
    {
        // Returns the live list, not a copy, so its contents change whenever FreshNeighbors runs
        // again.
        return m_lisObjs;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, m_fRadius);
    }
}
