/*
 * Tracked effect that positions its object locally and releases it through PCDestroy.
 */
using UnityEngine;

public class EffectObj : PCObject
{
    //create
    public void OnCreate(Vector3 offset)
    {
        m_gameObj.transform.localPosition = offset;
    }

    public void OnDestroy()
    {
        PCDestroy();
    }
}
