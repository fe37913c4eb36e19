/*
 * Scales an effect's particle systems relative to the sizes they had at start. Start records, for
 * each child particle system in hierarchy order, its start size and, if it has a renderer, that
 * renderer's length and velocity scales, all in one flat list. UpdateScale walks the same systems
 * in the same order and writes each recorded value times the current particle scale, so the list
 * layout and the child order must match.
 */
using System.Collections.Generic;
using UnityEngine;

public class AEEffect : MonoBehaviour
{
    public string effectId;

    float particleScale = 1;
    float transformScale = 1;
    string[] m_bindPoints = null;
    float _particleScale = 1;
    float _transformScale = 1;
    List<float> initialSizes = new List<float>();

    /// <summary>
    /// Nothing is rewritten unless a scale differs from its cached copy, and a changed transform
    /// scale takes over both scales and is applied as a uniform localScale.
    /// </summary>
    void UpdateScale()
    {
        // Check if it requires update.
        if (_particleScale == particleScale && _transformScale == transformScale) return;

        // Update the length scale of particle trails
        if (_transformScale != transformScale)
        {
            _particleScale = particleScale = _transformScale = transformScale;
            this._particleScale = _transformScale;
            transform.localScale = new Vector3(_transformScale, _transformScale, _transformScale);
        }
        else
        {
            _particleScale = particleScale;
        }

        if (initialSizes.Count == 0) return;

        // k walks the flat list as Start filled it: one entry per system, then two more when that
        // system has a renderer. For example, a recorded start size of 0.5 at scale 2 becomes 1.
        int k = 0;
        ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss)
        {
            ps.startSize = initialSizes[k++] * _particleScale;
            ParticleSystemRenderer r = ps.GetComponent<ParticleSystemRenderer>();
            if (r)
            {
                r.lengthScale = initialSizes[k++] * _particleScale;
                r.velocityScale = initialSizes[k++] * _particleScale;
            }
        }
    }

    private void Start()
    {
        ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss)
        {
            this.initialSizes.Add(ps.startSize);
            ParticleSystemRenderer r = ps.GetComponent<ParticleSystemRenderer>();
            if (r)
            {
                this.initialSizes.Add(r.lengthScale);
                this.initialSizes.Add(r.velocityScale);
            }
        }
    }

    void Update()
    {
    }
}
