// Stand-in for UnityEngine.ParticleSystem: no simulation; it plays for its duration then stops, and keeps the particles it is given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        Particle[] m_Particles = new Particle[0];
        float m_PlayedAt = -1f;
        readonly List<Sprite> m_Sprites = new List<Sprite>();

        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal float m_StartSize = 1f;

        public MainModule main { get { return new MainModule(this); } }
        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(m_Sprites); } }
        public float duration { get { return m_Duration; } }
        /// <summary>
        /// The setter ignores its value, while Unity's moves the playback position.
        /// </summary>
        public float time { get { return isPlaying ? Time.time - m_PlayedAt : 0f; } set { } }
        public bool isPlaying { get { return m_PlayedAt >= 0f && (m_Loop || Time.time - m_PlayedAt < m_Duration); } }
        public bool isStopped { get { return !isPlaying; } }
        public int particleCount { get { return m_Particles.Length; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public float startDelay { get; set; }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_PlayedAt = Time.time; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_PlayedAt = -1f; if (withChildren) ForChildren(p => p.Stop(false)); }
        /// <summary>
        /// Pause does nothing here, so isPlaying is unchanged, while Unity's stops playback and
        /// sets isPaused.
        /// </summary>
        public void Pause() { }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_Particles = new Particle[0]; if (withChildren) ForChildren(p => p.Clear(false)); }
        /// <summary>
        /// Simulate does nothing, while Unity's fast-forwards the system by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { }
        /// <summary>
        /// No particles are added, so particleCount stays the same, while Unity's emits count new
        /// particles.
        /// </summary>
        public void Emit(int count) { }
        public void Emit(Particle particle)
        {
            Array.Resize(ref m_Particles, m_Particles.Length + 1);
            m_Particles[m_Particles.Length - 1] = particle;
        }
        public void SetParticles(Particle[] particles, int size) { m_Particles = new Particle[Math.Min(size, particles.Length)]; Array.Copy(particles, m_Particles, m_Particles.Length); }

        void ForChildren(Action<ParticleSystem> a)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float angularVelocity { get; set; }
            public Vector3 rotation3D { get; set; }
            public float rotation { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
            public Vector3 startSize3D { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            readonly List<Sprite> m_Sprites;
            internal TextureSheetAnimationModule(List<Sprite> sprites) : this() { m_Sprites = sprites; }
            public bool enabled { get; set; }
            public int spriteCount { get { return m_Sprites.Count; } }
            public float frameOverTimeMultiplier { get; set; }
            public int cycleCount { get; set; }
            public void AddSprite(Sprite sprite) { m_Sprites.Add(sprite); }
            public void RemoveSprite(int index) { m_Sprites.RemoveAt(index); }
            public Sprite GetSprite(int index) { return m_Sprites[index]; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; } = ParticleSystemRenderMode.Billboard;
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public float sortingFudge { get; set; }
    }

    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
}
