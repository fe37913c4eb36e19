// Stand-in for FairyGUI.GTweener: the settings Lua puts on a FairyGUI tween (ease, completion callback, user data).
namespace FairyGUI
{
    public delegate void GTweenCallback();

    public enum EaseType
    {
        Linear,
        SineIn,
        SineOut,
        SineInOut,
        QuadIn,
        QuadOut,
        QuadInOut,
        CubicIn,
        CubicOut,
        CubicInOut
    }

    public class GTweener
    {
        GTweenCallback _onComplete;

        public object userData { get; private set; }

        public GTweener SetEase(EaseType value)
        {
            return this;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            _onComplete = callback;
            return this;
        }

        public GTweener SetUserData(object value)
        {
            userData = value;
            return this;
        }
    }
}
