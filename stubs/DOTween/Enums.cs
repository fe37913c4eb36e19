// Stand-in for DOTween's enums and callback delegates (DG.Tweening, DG.Tweening.Core).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    // The order is DOTween's: Lua and serialized fields may hold these as numbers.
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public enum RotateMode { Fast, LocalAxisAdd = 3 }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
