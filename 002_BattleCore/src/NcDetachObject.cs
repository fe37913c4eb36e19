/*
 * Effect component that links to another GameObject and passes runtime speed changes on to it.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject;

	public static void Create(UnityEngine.GameObject parentObj, UnityEngine.GameObject linkObject)
	{
		NcDetachObject script = (NcDetachObject)parentObj.AddComponent<NcDetachObject>();
		script.m_LinkGameObject = linkObject;
	}

	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		// Speed changes with bRuntime false are not forwarded.
		if (bRuntime)
			NcEffectBehaviour.AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
	}
}
