/*
 * Hides its object at Start, then shows it again after delayTime seconds via Invoke.
 */
using UnityEngine;

public class DelayShow : MonoBehaviour
{
	public float delayTime = 1.0f;
	void Start()
	{
		this.gameObject.SetActive(false);
		this.Invoke("DelayFunc",delayTime);
	}
	void DelayFunc()
	{
		this.gameObject.SetActive(true);

	}
}
