// Stand-in for UnityEngine audio: silent holders; a source is playing for its clip's length (for ever when looping).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get { return 44100; } }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_StartedAt = -1f, m_PausedTime = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;

        public bool isPlaying
        {
            get { return m_StartedAt >= 0f && m_PausedTime < 0f && clip != null && (loop || time < clip.length); }
        }
        public float time { get { return m_StartedAt < 0f ? 0f : (m_PausedTime >= 0f ? m_PausedTime : Time.unscaledTime) - m_StartedAt; } set { m_StartedAt = Time.unscaledTime - value; } }

        public void Play() { m_StartedAt = Time.unscaledTime; m_PausedTime = -1f; }
        public void Stop() { m_StartedAt = -1f; m_PausedTime = -1f; }
        public void Pause() { if (m_StartedAt >= 0f && m_PausedTime < 0f) m_PausedTime = Time.unscaledTime; }
        /// <summary>
        /// This plays nothing and leaves time and isPlaying as they were; Unity plays the clip once
        /// over whatever the source already plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
