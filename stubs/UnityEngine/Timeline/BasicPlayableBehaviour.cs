// Stand-in for UnityEngine.Timeline.BasicPlayableBehaviour: a timeline clip behaviour whose messages default to nothing.
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class BasicPlayableBehaviour : ScriptableObject, IPlayableAsset, IPlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }
}
