// Stand-in for UnityEngine.Playables: the graph types that timeline behaviours receive; nothing plays a timeline here.
namespace UnityEngine.Playables
{
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    public struct PropertyName
    {
        readonly string m_Name;
        public PropertyName(string name) { m_Name = name; }
        public override string ToString() { return m_Name ?? ""; }
    }

    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            bool valid = false;
            Object o = resolver != null ? resolver.GetReferenceValue(exposedName, out valid) : null;
            return (valid ? o : defaultValue) as T;
        }
    }

    public struct PlayableGraph
    {
        internal IExposedPropertyTable m_Resolver;
        public IExposedPropertyTable GetResolver() { return m_Resolver; }
    }

    public struct Playable
    {
        internal PlayableGraph m_Graph;
        public static Playable Null { get { return new Playable(); } }
        public PlayableGraph GetGraph() { return m_Graph; }
    }

    /// <summary>
    /// Unity's interface also declares OnPlayableCreate, OnPlayableDestroy and PrepareFrame; this
    /// one lacks them.
    /// </summary>
    public interface IPlayableBehaviour
    {
        void OnGraphStart(Playable playable);
        void OnGraphStop(Playable playable);
        void OnBehaviourPlay(Playable playable, FrameData info);
        void OnBehaviourPause(Playable playable, FrameData info);
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }

    public interface IPlayableAsset { }

    // Per-frame data that the playable graph hands to its behaviours.
    public struct FrameData
    {
        public ulong frameId { get; internal set; }
        public float deltaTime { get; internal set; }
        public float weight { get; internal set; }
    }
}
