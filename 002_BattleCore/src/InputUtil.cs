/*
 * Static wrappers over Unity's Input. The touch properties look only at the first touch's phase
 * for the current frame, and the delta comes from the mouse axes.
 */
using UnityEngine;

public class InputUtil
{
	private static Ray _ray;

    public static int ObjLayer(RaycastHit hit)
    {
        return hit.collider.gameObject.layer;
    }

	public static bool IsPress
	{
        get
		{
			// Stationary and Canceled phases count as not pressed.
			return IsTouchDown || IsTouch || IsTouchUp;
		}
	}

	public static bool IsTouchDown
	{
		get
		{
			//!!!!pc&game window focus
			//surface_book3 windows
			//android手机
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				return touch.phase == TouchPhase.Began;
			}

			return false;
		}
	}

	public static bool IsTouch
	{
		get
		{
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				return touch.phase == TouchPhase.Moved;
			}
			return false;
		}
	}

	public static bool IsTouchUp
	{
		get
		{
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				return touch.phase == TouchPhase.Ended;
			}
			return false;
		}
	}

	public static Vector2 TouchDeltaPosition
	{
		get
		{
			// The value comes from the "Mouse X" and "Mouse Y" input axes, not from the touch's
			// own delta.
			return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
		}
	}

    public static bool IsNoTouch
    {
        get
        {
			return Input.touchCount == 0;
        }
    }
}
