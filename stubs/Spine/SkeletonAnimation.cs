// Stand-in for spine-unity's SkeletonRenderer and SkeletonAnimation: a component whose AnimationState runs on the frame loop.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton;

        public Skeleton Skeleton { get { return skeleton; } }

        protected virtual void Awake()
        {
            skeleton = new Skeleton(new SkeletonData());
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public bool loop;
        public float timeScale = 1f;
        [SerializeField] protected string _animationName;

        public AnimationState AnimationState { get { return state; } }

        protected override void Awake()
        {
            base.Awake();
            state = new AnimationState(new AnimationStateData(skeleton.Data));
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        // Track 0's animation. Setting the name it already plays does nothing; null or "" clears the track.
        public string AnimationName
        {
            get
            {
                TrackEntry e = state != null ? state.GetCurrent(0) : null;
                return e != null ? e.Animation.Name : null;
            }
            set
            {
                _animationName = value;
                if (state == null) return;
                TrackEntry e = state.GetCurrent(0);
                if (e != null && e.Animation.Name == value) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        protected virtual void Update()
        {
            if (state != null) state.Update(Time.deltaTime * timeScale);
        }
    }

    // Holds which bone of which skeleton an object follows; the placeholder skeletons have no bones to move it.
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;
        public string boneName;
        public bool followZPosition = true, followBoneRotation = true, followSkeletonFlip = true, followLocalScale;

        public SkeletonRenderer SkeletonRenderer { get { return skeletonRenderer; } set { skeletonRenderer = value; } }

        public bool SetBone(string name)
        {
            boneName = name;
            return skeletonRenderer != null && skeletonRenderer.skeleton != null;
        }
    }
}
