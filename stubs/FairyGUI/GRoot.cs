// Stand-in for FairyGUI.GRoot: the root of the UI tree, sized to the screen divided by the content scale factor.
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        static GRoot _instance;

        public static GRoot inst
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GRoot();
                    _instance.name = "GRoot";
                    _instance.SetContentScaleFactor(Screen.width, Screen.height, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
                }
                return _instance;
            }
        }

        public static GRoot _inst { get { return inst; } }

        /// <summary>Scales the root so that the design size fits the screen as the match mode says; the root's size is the screen in design units.</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sw = Screen.width, sh = Screen.height;
            float fx = sw / designResolutionX, fy = sh / designResolutionY;
            float factor;
            switch (screenMatchMode)
            {
                case UIContentScaler.ScreenMatchMode.MatchWidth: factor = fx; break;
                case UIContentScaler.ScreenMatchMode.MatchHeight: factor = fy; break;
                default: factor = Mathf.Min(fx, fy); break;
            }
            if (factor <= 0)
                factor = 1;
            SetScale(factor, factor);
            SetSize(sw / factor, sh / factor);
        }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            MatchWidth,
            MatchHeight
        }
    }
}
