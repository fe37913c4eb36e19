// Stand-in for UnityEngine animation: curves evaluate for real; clips are placeholders that report a length, and what plays them ends after it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) : this()
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    // Cubic Hermite between keys, clamped outside them.
    [Serializable]
    public class AnimationCurve
    {
        readonly Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }

    public class Motion : Object { }

    // A placeholder clip: one second long unless set; its events fire when an Animator plays past them.
    public sealed class AnimationClip : Motion
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public bool isLooping { get; set; }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; speed = 1f; }
        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public float speed { get; set; }
    }

    // Legacy animation: holds its clips' states; a played clip runs for its length on game time.
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing;
        float m_StartedAt;

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
        public AnimationClip GetClip(string name) { AnimationState s = m_States.Find(x => x.name == name); return s?.clip; }

        public bool isPlaying { get { return m_Playing != null && (m_Playing.clip.isLooping || (Time.time - m_StartedAt) * m_Playing.speed < m_Playing.clip.length); } }

        /// <summary>
        /// No member here adds clips, so m_States stays empty and Play returns false for every
        /// name, unlike Unity, where the clips listed on the component can be played by name.
        /// </summary>
        public bool Play(string animation)
        {
            m_Playing = m_States.Find(x => x.name == animation);
            m_StartedAt = Time.time;
            return m_Playing != null;
        }
        public void Stop() { m_Playing = null; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    // A trigger plays the state of that name (the game names its triggers after its clips); a state runs for its
    // clip's length (one second without a clip) on game time, firing the clip's events as it passes them.
    public sealed class Animator : Behaviour
    {
        string m_State = "";
        float m_Time;
        [NonSerialized] bool m_Ticking;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { Play(name); }
        public void Play(string stateName)
        {
            m_State = stateName;
            m_Time = 0f;
            if (m_Ticking) return;
            m_Ticking = true;
            PlayerLoop.Poll(() =>
            {
                if (!Alive(this)) return true;
                if (isActiveAndEnabled) Advance(Time.deltaTime * speed);
                return false;
            });
        }

        AnimationClip Clip(string state)
        {
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips) if (c != null && c.name == state) return c;
            return null;
        }

        void Advance(float dt)
        {
            AnimationClip clip = Clip(m_State);
            if (clip == null || dt <= 0f || clip.length <= 0f) return;
            float t0 = m_Time, len = clip.length;
            if (!clip.isLooping && t0 >= len) return;
            m_Time = clip.isLooping ? t0 + dt : Math.Min(len, t0 + dt);
            string state = m_State;
            for (float cycle = (float)Math.Floor(t0 / len) * len; cycle < m_Time && state == m_State; cycle += len)
                foreach (AnimationEvent e in clip.events)
                {
                    float at = cycle + e.time;
                    if (at > t0 && at <= m_Time && Alive(this)) gameObject.SendMessageToScripts(e);
                }
        }
    }
}
