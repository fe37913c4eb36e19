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
        Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { m_Keys = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
        }
        public int length { get { return m_Keys.Length; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            List<Keyframe> l = new List<Keyframe>(m_Keys);
            l.Add(key);
            keys = l.ToArray();
            return Array.IndexOf(m_Keys, key);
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

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class Motion : Object { }

    // A placeholder clip: one second long unless set; its events fire when an Animator plays past them.
    public sealed class AnimationClip : Motion
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events.Clear(); m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; speed = 1f; weight = 1f; }
        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
        public WrapMode wrapMode { get; set; }
    }

    // Legacy animation: a played state advances with game time and stops at its end unless it loops.
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing;
        float m_StartedAt;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public int GetClipCount() { return m_States.Count; }

        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(clip, newName));
        }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

        public bool isPlaying { get { Advance(); return m_Playing != null; } }
        public bool IsPlaying(string name) { Advance(); return m_Playing != null && m_Playing.name == name; }

        public bool Play() { return clip != null ? PlayState(this[clip.name] ?? AddAndGet(clip)) : false; }
        public bool Play(string animation) { return PlayState(this[animation]); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing != null && m_Playing.name == name) m_Playing = null; }
        public void Rewind() { m_StartedAt = Time.time; }
        public void Sample() { }

        AnimationState AddAndGet(AnimationClip c) { AddClip(c, c.name); return this[c.name]; }

        bool PlayState(AnimationState state)
        {
            if (state == null) return false;
            m_Playing = state;
            m_StartedAt = Time.time;
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        void Advance()
        {
            if (m_Playing == null) return;
            m_Playing.time = (Time.time - m_StartedAt) * m_Playing.speed;
            WrapMode mode = m_Playing.wrapMode != WrapMode.Default ? m_Playing.wrapMode : wrapMode;
            if (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && m_Playing.time >= m_Playing.length)
            {
                m_Playing.enabled = false;
                m_Playing = null;
            }
        }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int fullPathHash { get { return shortNameHash; } }
        public bool IsName(string name) { return name == m_Name || name.EndsWith("." + m_Name); }
    }

    // Holds parameters. A trigger plays the state of that name (the game names its triggers after its clips); a state
    // runs for its clip's length (one second without a clip) on game time, firing the clip's events as it passes them.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        string m_State = "";
        float m_Time;
        bool m_Ticking;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            AnimationClip clip = Clip(stateName);
            m_Time = normalizedTime * (clip != null ? clip.length : 1f);
            if (m_Ticking) return;
            m_Ticking = true;
            PlayerLoop.Poll(() =>
            {
                if (!Alive(this)) return true;
                if (isActiveAndEnabled) Advance(Time.deltaTime * speed);
                return false;
            });
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }

        public void SetTrigger(string name) { m_Params[name] = true; Play(name); }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool b && b; }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int i ? i : 0; }
        public void Rebind() { m_Params.Clear(); m_State = ""; m_Time = 0f; }
        public void Update(float deltaTime) { Advance(deltaTime); }

        AnimationClip Clip(string state)
        {
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips) if (c != null && c.name == state) return c;
            return null;
        }

        void Advance(float dt)
        {
            if (m_State.Length == 0 || dt <= 0f) return;
            AnimationClip clip = Clip(m_State);
            float len = clip != null ? clip.length : 1f, t0 = m_Time;
            if (clip == null || !clip.isLooping) { if (t0 >= len) return; m_Time = Math.Min(len, t0 + dt); }
            else m_Time = t0 + dt;
            if (clip == null || len <= 0f) return;
            string state = m_State;
            for (float cycle = (float)Math.Floor(t0 / len) * len; cycle < m_Time && state == m_State; cycle += len)
                foreach (AnimationEvent e in clip.events)
                {
                    float at = cycle + e.time;
                    if (at > t0 && at <= m_Time && Alive(this)) gameObject.SendMessageToScripts(e);
                }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip clip = Clip(m_State);
            float len = clip != null ? clip.length : 1f;
            return new AnimatorStateInfo { m_Name = m_State, length = len, speed = speed, loop = clip != null && clip.isLooping, normalizedTime = len > 0f ? m_Time / len : 1f };
        }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
}
