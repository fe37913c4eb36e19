using UnityEngine;

/// <summary>
/// Empty set of NcEffectBehaviour callbacks; none of these methods does anything.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour 
{
  void Awake() 
  {
  }

  // Use this for initialization
  void Start () 
  {
	
	}

	// Update is called once per frame
	void Update () 
	{
	}

	// Called every fixed framerate frame, if the MonoBehaviour is enabled
	void FixedUpdate()
	{
	}
	
	// LateUpdate is called every frame, if the MonoBehaviour is enabled
	public void LateUpdate()
	{
	}

	void OnDrawGizmos()
	{
	}
}
