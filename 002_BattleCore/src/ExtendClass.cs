using UnityEngine;
using DG.Tweening;
using GameFramework.EventSystem;

/// <summary>
/// 扩展一些方便使用的方法
/// </summary>
public static class ExtendClass
{
	/// <summary>
	/// 递归设置所有子节点的Layer
	/// </summary>
	/// <param name="t"></param>
	/// <param name="layer"></param>
	public static void SetChildLayer(this Transform t, int layer)
    {

        // Sets only descendants, never t itself, depth-first with one stack frame per hierarchy
        // level.
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

}
