// Stand-in for UnityEngine.Video: a placeholder video that ends on the frame after Play, raising loopPointReached that its callers wait on.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get { return 0d; } }
    }

    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        [System.NonSerialized] bool m_Playing;

        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public Camera targetCamera { get; set; }
        public VideoRenderMode renderMode { get; set; }

        public void Play()
        {
            m_Playing = true;
            // With isLooping set, this stub raises loopPointReached once per Play, while Unity
            // raises it each time playback wraps.
            PlayerLoop.NextFrame(() =>
            {
                if (!m_Playing || !Alive(this)) return;
                if (!isLooping) m_Playing = false;
                loopPointReached?.Invoke(this);
            });
        }
        public void Stop() { m_Playing = false; }
    }
}
