// Stand-in for UnityEngine.Video: a placeholder video that is prepared and ends on the frame after Play, raising the events its callers wait on.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get { return 0d; } }
        public ulong frameCount { get { return 0; } }
        public double frameRate { get { return 30d; } }
    }

    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        bool m_Playing, m_Prepared;

        public VideoClip clip { get; set; }
        public string url { get; set; }
        public VideoSource source { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public Camera targetCamera { get; set; }
        public RenderTexture targetTexture { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool isPlaying { get { return m_Playing; } }
        public bool isPrepared { get { return m_Prepared; } }
        public double time { get; set; }
        public double length { get { return clip != null ? clip.length : 0d; } }

        public void Prepare() { PlayerLoop.NextFrame(() => { m_Prepared = true; prepareCompleted?.Invoke(this); }); }

        public void Play()
        {
            m_Playing = true;
            PlayerLoop.NextFrame(() =>
            {
                if (!m_Playing || !Alive(this)) return;
                if (!m_Prepared) { m_Prepared = true; prepareCompleted?.Invoke(this); }
                started?.Invoke(this);
                if (!isLooping) m_Playing = false;
                loopPointReached?.Invoke(this);
            });
        }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; m_Prepared = false; }
    }
}
