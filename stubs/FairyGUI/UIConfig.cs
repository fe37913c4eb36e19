// Stand-in for FairyGUI.UIConfig and the sound, font, texture and filter holders it and the game name.
using UnityEngine;

namespace FairyGUI
{
    public static class UIConfig
    {
        public static string defaultFont = "";
        public static NAudioClip buttonSound;
        public static float buttonSoundVolumeScale = 1;
        public static bool renderingTextBrighterOnDesktop = true;
        public static bool enhancedTextOutlineEffect;
    }

    public class NAudioClip
    {
        readonly AudioClip _clip;

        public NAudioClip(AudioClip audioClip)
        {
            _clip = audioClip;
        }
    }

    public class NTexture
    {
        readonly Texture _texture;

        public NTexture(Texture texture)
        {
            _texture = texture;
        }
    }

    public class BaseFont
    {
        public string name;
    }

    public class DynamicFont : BaseFont
    {
        public DynamicFont(string name, bool loadFont)
        {
            this.name = name;
        }
    }

    public static class FontManager
    {
        static readonly System.Collections.Generic.Dictionary<string, BaseFont> _fonts = new System.Collections.Generic.Dictionary<string, BaseFont>();

        public static void RegisterFont(BaseFont font, string alias)
        {
            _fonts[alias ?? font.name] = font;
        }
    }

    public interface IFilter
    {
    }

    /// <summary>Holds the brightness the game sets; nothing is drawn.</summary>
    public class ColorFilter : IFilter
    {
        float brightness;

        public void Reset()
        {
            brightness = 0;
        }

        /// <summary>
        /// This only adds to a number, whereas FairyGUI's AdjustBrightness changes the filter's
        /// colour matrix.
        /// </summary>
        public void AdjustBrightness(float value)
        {
            brightness += value;
        }
    }

    public enum RelationType
    {
        Width,
        Height,
        Size
    }
}
