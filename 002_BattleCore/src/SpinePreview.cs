using UnityEngine;
using Spine;
using Spine.Unity;

using Debugger = UnityEngine.Debug;

/// <summary>
/// Holds only an animation name; nothing in this class reads it.
/// </summary>
public class SpinePreview : MonoBehaviour
{
    public string animationName;
}
