/*
 * Serializable bloom settings: quality, tint, and threshold, intensity and softness shown as
 * inspector sliders limited by Range.
 */
using UnityEngine;

namespace FxProNS
{
    [System.Serializable]
    public class BloomHelperParams
    {
        public EffectsQuality Quality;
        public Color BloomTint = Color.white;
        [Range(0.0f, 0.99f)]
        public float BloomThreshold = 0.8f;
        [Range(0.0f, 3.0f)]
        public float BloomIntensity = 1.5f;
        [Range(0.01f, 3.0f)]
        public float BloomSoftness = 0.5f;
    }
}
