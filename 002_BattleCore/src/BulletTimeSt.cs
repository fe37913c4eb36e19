/*
 * Carries four settings parsed from a skill level's bullet-time string: whether they apply, a
 * delay, a scale factor and a duration. It has no logic of its own;
 * HeroSkillLevelSt.BulletTimeInfo creates and fills it.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

public class BulletTimeSt
{
	/// <summary>
	/// False by default, so a new instance counts as not in effect until valid is set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _valid;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _delay_time;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float _scale;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _duration;

	public bool valid
	{
		get
		{
			return _valid;
		}
		set
		{
			_valid = value;
		}
	}

	public int delay
	{
		get
		{
			return _delay_time;
		}
		set
		{
			_delay_time = value;
		}
	}

	public float scale
	{
		get
		{
			return _scale;
		}
		set
		{
			_scale = value;
		}
	}

	public int duration
	{
		get
		{
			return _duration;
		}
		set
		{
			_duration = value;
		}
	}
}
