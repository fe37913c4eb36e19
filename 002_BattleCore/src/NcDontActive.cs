/*
 * Deactivates its GameObject on Awake and again whenever it is enabled.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	void Awake()
	{
		this.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		this.gameObject.SetActive(false);
	}
}
