// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks that play placeholder animations over time and fire Start, Complete and End.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationStateData
    {
        public SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal int completions;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float Delay { get; set; }
        public float TrackTime { get; set; }

        /// <summary>
        /// Only Start, End and Complete exist in this stub; the Spine TrackEntry also raises
        /// Interrupt, Dispose and Event.
        /// </summary>
        public event TrackEntryDelegate Start, End, Complete;

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
    }

    public class AnimationState
    {
        readonly AnimationStateData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            this.data = data;
        }

        public AnimationStateData Data { get { return data; } }
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start, End, Complete;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, Find(animationName), loop);
        }

        // Replaces what the track plays: the old entry and its queue end now.
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            // The old entry's End fires at once with no mix from it, whereas the Spine runtime
            // raises Interrupt on it and keeps mixing from it.
            ClearTrack(trackIndex);
            TrackEntry e = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
            Begin(trackIndex, e);
            return e;
        }

        // Queues an animation after the last one on the track, delay seconds after that one starts; delay <= 0
        // starts it when that one completes (plus delay).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animationName, loop);
                first.Delay = delay > 0f ? delay : 0f;
                return first;
            }
            while (last.next != null) last = last.next;
            TrackEntry e = new TrackEntry { Animation = Find(animationName), TrackIndex = trackIndex, Loop = loop };
            // A delay of 0 or less counts from the previous entry's Duration alone; the Spine
            // runtime also subtracts the mix duration and, for a looping entry, waits for its next
            // loop completion.
            e.Delay = delay > 0f ? delay : last.Animation.Duration + delay;
            last.next = e;
            return e;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry e = GetCurrent(trackIndex);
            if (e == null) return;
            tracks[trackIndex] = null;
            e.OnEnd();
            if (End != null) End(e);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        // Advances every track: Complete at the end of each loop (or of a one-shot animation), then the queued
        // entry takes over once its delay has passed.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null) continue;
                float d = delta * e.TimeScale;
                if (e.Delay > 0f)
                {
                    e.Delay -= d;
                    if (e.Delay > 0f) continue;
                    d = -e.Delay;
                    e.Delay = 0f;
                }
                e.TrackTime += d;
                float duration = e.Animation.Duration;
                int done = duration <= 0f ? 1 : (int)(e.TrackTime / duration);
                if (!e.Loop && done > 1) done = 1;
                while (e.completions < done && tracks[i] == e)
                {
                    e.completions++;
                    e.OnComplete();
                    if (Complete != null) Complete(e);
                }
                TrackEntry next = e.next;
                if (next != null && tracks[i] == e && e.TrackTime >= next.Delay)
                {
                    next.TrackTime = e.TrackTime - next.Delay;
                    next.Delay = 0f;
                    ClearTrack(i);
                    Begin(i, next);
                }
            }
        }

        Animation Find(string animationName)
        {
            Animation a = data.skeletonData.FindAnimation(animationName);
            if (a == null) throw new System.ArgumentException("Animation not found: " + animationName, "animationName");
            return a;
        }

        void Begin(int trackIndex, TrackEntry e)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = e;
            e.OnStart();
            if (Start != null) Start(e);
        }
    }
}
