// Stand-in for FairyGUI.Transition: an animation placeholder that completes after its duration (or at once when it has none).
namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class Transition
    {
        PlayCompleteCallback _onComplete;
        TimerCallback _timer;

        public string name;
        public float duration;

        public void Play() { Play(null); }

        /// <summary>Restarts the placeholder; onComplete runs once, when the duration has passed.</summary>
        public void Play(PlayCompleteCallback onComplete)
        {
            Stop();
            _onComplete = onComplete;
            if (duration <= 0)
            {
                Complete();
                return;
            }
            _timer = param => Complete();
            Timers.inst.Add(duration, 1, _timer);
        }

        void Complete()
        {
            _timer = null;
            var cb = _onComplete;
            _onComplete = null;
            cb?.Invoke();
        }

        /// <summary>Sets the values of a labelled step; nothing is animated, so they are not kept.</summary>
        public void SetValue(string label, params object[] aParams)
        {
        }

        /// <summary>Stops a playing placeholder without calling its onComplete.</summary>
        public void Stop()
        {
            if (_timer != null)
                Timers.inst.Remove(_timer);
            _timer = null;
            _onComplete = null;
        }
    }
}
