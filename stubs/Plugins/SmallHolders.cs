// Stand-ins for plug-ins that only sit on objects here: LunarConsole, PocoManager, FxPro's EffectsQuality, the standard assets' BlurOptimized.
using UnityEngine;

namespace LunarConsolePlugin
{
    // The in-game log console: the player prints the log to its own console instead.
    public class LunarConsole : MonoBehaviour { }
}

// The Poco test-automation agent: no test driver connects here.
public class PocoManager : MonoBehaviour { }

namespace FxProNS
{
    public enum EffectsQuality { High, Normal, Fast, Fastest }
}

namespace UnityStandardAssets.ImageEffects
{
    // The blur image effect: nothing is rendered, it holds its shader.
    public class BlurOptimized : MonoBehaviour
    {
        public Shader blurShader;
    }
}
