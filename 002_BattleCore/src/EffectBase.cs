/*
 * Unity component holding one integer on its game object.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour
{
    /// <summary>
    /// Being public, Unity serializes it and shows it in the Inspector.
    /// </summary>
    public int m_index;
}
