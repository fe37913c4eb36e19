// Stand-in for the Spine runtime's skeleton data (Spine.Animation, SkeletonData, Skeleton): placeholder animations of a fixed length.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name;
        float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } set { duration = value; } }
    }

    // No skeleton files are read: every animation asked for by name exists, with the default length.
    public class SkeletonData
    {
        public const float DefaultDuration = 1f;
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            if (string.IsNullOrEmpty(animationName)) return null;
            Animation a;
            if (!animations.TryGetValue(animationName, out a))
            {
                a = new Animation(animationName, DefaultDuration);
                animations[animationName] = a;
            }
            return a;
        }
    }

    public class Skeleton
    {
        readonly SkeletonData data;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data { get { return data; } }
        public bool FlipX { get; set; }

        // Poses are not kept: there are no bones or slots to reset.
        public void SetToSetupPose() { }
        public void SetSlotsToSetupPose() { }
    }
}
