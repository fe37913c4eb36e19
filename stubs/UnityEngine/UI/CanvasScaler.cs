// Stand-in for UnityEngine.UI: the game draws its UI with FairyGUI and names no uGUI type; this holder keeps the namespace that files import.
namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour { }
}
