/*
 * Drives a day-night sprite from animation curves. KeyframeData and DayNightData hold curves as
 * plain serializable lists that SetDayNightData turns into AnimationCurves. Each frame while
 * EditorOpen is true, Update maps the elapsed LifeTime to a phase in [0,1] through getCurrTime,
 * then uses that phase to rotate the object about z, set an _alpha material value and pick two
 * colors from the Up and Down RGB curves.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class KeyframeData
{
	public float time;       // Current time in animation of this keyframe.
	public float value;      // Value at the time of this keyframe.
	/// <summary>
	/// Slopes entering and leaving the keyframe, copied as they are into Keyframe.inTangent and
	/// outTangent.
	/// </summary>
	public float inTangent;
	public float outTangent;
}
/// <summary>
/// Stores every channel of a cycle as keyframe lists plus its length in seconds, in the form
/// SetDayNightData reads.
/// </summary>
[System.Serializable]
public class DayNightData : ScriptableObject
{
	public List<KeyframeData> Up_redCurveData;
	public List<KeyframeData> Up_greenCurveData;
	public List<KeyframeData> Up_blueCurveData;
	public List<KeyframeData> Down_redCurveData;
	public List<KeyframeData> Down_greenCurveData;
	public List<KeyframeData> Down_blueCurveData;
	public List<KeyframeData> Time_CurveData;
	public List<KeyframeData> alphaCurveData;

	public float duration;
}
public class DayNightCycle_2d : MonoBehaviour
{
	/// <summary>
	/// Each default curve runs straight from (0,0) to (1,1) with slope 1, so it returns its input
	/// unchanged on [0,1].
	/// </summary>
	[SerializeField]
	public AnimationCurve Up_RedChannel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Up_GreenChannel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Up_BlueChannel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Down_RedChannel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Down_GreenChannel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Down_BlueChannel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Time_Channel = new AnimationCurve(new Keyframe[]{ new Keyframe(0,0,1,1), new Keyframe(1,1,1,1) });
	[SerializeField]
	public AnimationCurve Alpha_Channel = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1) });

	public bool EditorOpen { get; set;  }
	[SerializeField]
	float m_duration = 5f;
	public float Duration { get { return m_duration;  } set { m_duration = value; } }

	float LifeTime = 0;
	float initalScale = 0f;
	void Start()
	{
		Debug.Log(Application.targetFrameRate + "   locked ");
		EditorOpen = true;
		initalScale = transform.localScale.x;
	}

	void Update()
	{
		if (EditorOpen)
		{
			float lerp = getCurrTime(LifeTime);
			// Only the z angle follows the phase: a full cycle turns the object through 360
			// degrees, so phase 0.4 gives 144 degrees.
			transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 360 * lerp);
			float alpha = Mathf.Clamp(Alpha_Channel.Evaluate(lerp), 0f, 1f);
			transform.GetComponent<Renderer>().material.SetFloat("_alpha", alpha);

			Color orange = ConverAnimationCurveToColor(ref Up_RedChannel, ref Up_GreenChannel, ref Up_BlueChannel, lerp);
			Color blue = ConverAnimationCurveToColor(ref Down_RedChannel, ref Down_GreenChannel, ref Down_BlueChannel, lerp);
			// Both colors are written through sharedMaterial, while _alpha above goes through
			// material.
			transform.GetComponent<Renderer>().sharedMaterial.SetColor("_Color", orange);
			transform.GetComponent<Renderer>().sharedMaterial.SetColor("_Color2", blue);

			// LifeTime advances only while EditorOpen is true, so the cycle pauses when it is
			// false.
			LifeTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Replaces every curve and the duration; a channel whose list is null or empty becomes null
	/// here.
	/// </summary>
	public void SetDayNightData(DayNightData oCurveData)
	{
		Up_RedChannel = ConvertCurveData2AnimationCurve(oCurveData.Up_redCurveData);
		Up_GreenChannel = ConvertCurveData2AnimationCurve(oCurveData.Up_greenCurveData);
		Up_BlueChannel = ConvertCurveData2AnimationCurve(oCurveData.Up_blueCurveData);
		Down_RedChannel = ConvertCurveData2AnimationCurve(oCurveData.Down_redCurveData);
		Down_GreenChannel = ConvertCurveData2AnimationCurve(oCurveData.Down_greenCurveData);
		Down_BlueChannel = ConvertCurveData2AnimationCurve(oCurveData.Down_blueCurveData);
		Time_Channel = ConvertCurveData2AnimationCurve(oCurveData.Time_CurveData);
		Alpha_Channel = ConvertCurveData2AnimationCurve(oCurveData.alphaCurveData);
		Duration = oCurveData.duration;
	}

	AnimationCurve ConvertCurveData2AnimationCurve(List<KeyframeData> oList)
	{
		if (oList != null && oList.Count > 0)
		{
			List<Keyframe> keyFrameList = new List<Keyframe>();
			for (int i = 0; i < oList.Count; i++)
			{
				KeyframeData keyFrameData = oList[i];
				Keyframe keyFrame = new Keyframe();
				keyFrame.time = keyFrameData.time;
				keyFrame.value = keyFrameData.value;
				keyFrame.inTangent = keyFrameData.inTangent;
				keyFrame.outTangent = keyFrameData.outTangent;
				keyFrameList.Add(keyFrame);
			}
			// Keyframes keep their list order and reach the AnimationCurve constructor as one
			// array.
			AnimationCurve animationCurve = new AnimationCurve(keyFrameList.ToArray());
			return animationCurve;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Each channel is clamped to [0,1] before the color is built, and the color's alpha stays at
	/// its default of 1.
	/// </summary>
	public Color ConverAnimationCurveToColor(ref AnimationCurve rCurve, ref AnimationCurve gCurve, ref AnimationCurve bCurve, float lerp)
	{
		float r = Mathf.Clamp(rCurve.Evaluate(lerp), 0f, 1f);
		float g = Mathf.Clamp(gCurve.Evaluate(lerp), 0f, 1f);
		float b = Mathf.Clamp(bCurve.Evaluate(lerp), 0f, 1f);
		Color color = new Color(r, g, b);
		return color;
	}
	/// <summary>
	/// Example with the default Time_Channel and m_duration 5: timePass 7 repeats to 2, giving rate
	/// 0.4 and result 0.4. m_duration is a divisor here, so it is expected to be positive.
	/// </summary>
	float getCurrTime(float timePass)
	{
		float nRate = Mathf.Repeat(timePass, m_duration) / m_duration;
		float result = Time_Channel.Evaluate(Mathf.Clamp(nRate, 0, 1));
		return Mathf.Clamp(result, 0, 1);
	}


}
