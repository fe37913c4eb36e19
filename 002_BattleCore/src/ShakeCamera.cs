/*
 * After delay seconds, jitters the camera's viewport origin for shakeTime seconds, then restores
 * the full-screen rect and disables itself. cam falls back to Camera.main.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {
	public Camera cam;
	public float delay = 0.0f;
	public float shakeamp = 0.01f;
	public float shakeTime = 0.1f;
	private float fps = 60;  
	private float frameTime = 0.01f;  
	void Start () {
		if (shakeTime <= 0) {
			shakeTime = 0.1f;
		}
		if(cam == null)
		{
			cam = Camera.main;
		}
	}
	 
	void Update () { 
		if (delay > 0) {
			delay -= Time.deltaTime;
		} else if (shakeTime > 0) {
			 
			shakeTime -= Time.deltaTime;
			if (shakeTime <= 0) { 
				cam.rect = new Rect (0f, 0f, 1f, 1f);
				this.enabled = false;
			} else {
				frameTime +=  Time.deltaTime;
				if (frameTime > 1.0 / fps) {  
					frameTime = 0;  
					// Roughly every 1/60 s, the rect origin moves to a random point within plus or
					// minus shakeamp on each axis.
					cam.rect = new Rect (shakeamp * (-1 + 2 * Random.value), shakeamp * (-1 + 2 * Random.value), 1f, 1f);
				}
			}
		} else {
			this.enabled = false;
		}
	}
}
