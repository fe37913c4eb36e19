/*
 * Holds the data for one level of a hero skill: costs, timing, range, targeting, effect ids, and
 * animation and display strings. Most values sit behind private setters; only range and target can
 * be reassigned by other code. Two properties turn packed strings into structured data on first
 * read and cache the result. EventDmgTime splits eventDmgTime into four-float entries, and
 * BulletTimeInfo turns BulletTime into a BulletTimeSt.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public class HeroSkillLevelSt
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _level;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _cost_morale;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _cost_gold;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _fight_value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _cast_animation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _HurtNeedTime;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _range;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _target;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _sing_num;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _can_stop;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _sing_time;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _last_time;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<int> _skill_effs;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _icon;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _sing_effect;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _release_effect;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _action_id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _be_hit_action_id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _event_dmg_time;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _font_type;

	/// <summary>
	/// Parsed form of _event_dmg_time. It stays null until EventDmgTime is first read and is reused
	/// after that.
	/// </summary>
	private List<Vector4_Float> _eventDmgTime;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _bullet_time;

	/// <summary>
	/// Parsed form of _bullet_time. It stays null until BulletTimeInfo is first read.
	/// </summary>
	private BulletTimeSt _bulletTime;

	public int level
	{
		get
		{
			int result = _level;
			return result;
		}
		private set
		{
			_level = value;
		}
	}

	public int id
	{
		get
		{
			int result = _id;
			return result;
		}
		private set
		{
			_id = value;
		}
	}

	public int costMorale
	{
		get
		{
			int result = _cost_morale;
			return result;
		}
		private set
		{
			_cost_morale = value;
		}
	}

	public int costGold
	{
		get
		{
			int result = _cost_gold;
			return result;
		}
		private set
		{
			_cost_gold = value;
		}
	}

	public int fightValue
	{
		get
		{
			int result = _fight_value;
			return result;
		}
		private set
		{
			_fight_value = value;
		}
	}

	public int castAnimation
	{
		get
		{
			int result = _cast_animation;
			return result;
		}
		private set
		{
			_cast_animation = value;
		}
	}

	public int HurtNeedTime
	{
		get
		{
			int result = _HurtNeedTime;
			return result;
		}
		private set
		{
			_HurtNeedTime = value;
		}
	}

	/// <summary>
	/// Unlike most values here, range and target have public setters, so other code can override
	/// them on a loaded level.
	/// </summary>
	public int range
	{
		get
		{
			int result = _range;
			return result;
		}
		set
		{
			_range = value;
		}
	}

	public int target
	{
		get
		{
			int result = _target;
			return result;
		}
		set
		{
			_target = value;
		}
	}

	public int singNum
	{
		get
		{
			int result = _sing_num;
			return result;
		}
		private set
		{
			_sing_num = value;
		}
	}

	public int canStop
	{
		get
		{
			int result = _can_stop;
			return result;
		}
		private set
		{
			_can_stop = value;
		}
	}

	public int singTime
	{
		get
		{
			int result = _sing_time;
			return result;
		}
		private set
		{
			_sing_time = value;
		}
	}

	public int lastTime
	{
		get
		{
			int result = _last_time;
			return result;
		}
		private set
		{
			_last_time = value;
		}
	}

	public List<int> skillEffs
	{
		get
		{
			List<int> result = _skill_effs;
			return result;
		}
		private set
		{
			_skill_effs = value;
		}
	}

	public string icon
	{
		get
		{
			string result = _icon;
			return result;
		}
		private set
		{
			_icon = value;
		}
	}

	public int singEffect
	{
		get
		{
			int result = _sing_effect;
			return result;
		}
		private set
		{
			_sing_effect = value;
		}
	}

	public int releaseEffect
	{
		get
		{
			int result = _release_effect;
			return result;
		}
		private set
		{
			_release_effect = value;
		}
	}

	public string actionId
	{
		get
		{
			string result = _action_id;
			return result;
		}
		private set
		{
			_action_id = value;
		}
	}

	public string beHitActionId
	{
		get
		{
			string result = _be_hit_action_id;
			return result;
		}
		private set
		{
			_be_hit_action_id = value;
		}
	}

	public string eventDmgTime
	{
		get
		{
			string result = _event_dmg_time;
			return result;
		}
		private set
		{
			_event_dmg_time = value;
		}
	}

	public string fontType
	{
		get
		{
			string result = _font_type;
			return result;
		}
		private set
		{
			_font_type = value;
		}
	}

	/// <summary>
	/// Builds the list once: eventDmgTime is split on '|' and each part on ';'. A part becomes one
	/// Vector4_Float only if it has exactly four fields. For "0.5;1;0;2|0|3;4" the result holds one
	/// entry, (0.5, 1, 0, 2). Later reads return the same list object, so edits by a caller are
	/// kept.
	/// </summary>
	public List<Vector4_Float> EventDmgTime
	{
		get
		{
			if (_eventDmgTime == null)
			{
				// The cache is assigned before parsing, so if float.Parse throws, later reads
				// return the partly filled list instead of parsing again.
				_eventDmgTime = new List<Vector4_Float>();
				string[] array = eventDmgTime.Split('|');
				int i = 0;
				for (int num = array.Length; i < num; i++)
				{
					// A part that is exactly "0" adds nothing.
					if (!array[i].Equals("0"))
					{
						string[] array2 = array[i].Split(';');
						if (array2.Length == 4)
						{
							_eventDmgTime.Add(new Vector4_Float(float.Parse(array2[0]), float.Parse(array2[1]), float.Parse(array2[2]), float.Parse(array2[3])));
						}
					}
				}
			}
			return _eventDmgTime;
		}
	}

	public string BulletTime
	{
		get
		{
			string result = _bullet_time;
			return result;
		}
		private set
		{
			_bullet_time = value;
		}
	}

	/// <summary>
	/// Parses BulletTime as "delay;scale;duration" on first read. For example, "200;0.3;500" gives
	/// delay 200, scale 0.3, duration 500 and valid true. Null, empty or "0" gives valid false and
	/// zero values. The same instance is returned on every later read.
	/// </summary>
	public BulletTimeSt BulletTimeInfo
	{
		get
		{
			if (_bulletTime != null)
			{
				return _bulletTime;
			}
			// Cached before parsing, so a parse failure leaves this instance in place with valid
			// still false.
			_bulletTime = new BulletTimeSt();
			if (!string.IsNullOrEmpty(BulletTime) && !BulletTime.Equals("0"))
			{
				// Only the first three parts are read. Fewer parts throw IndexOutOfRangeException,
				// and non-numeric parts throw FormatException.
				string[] array = BulletTime.Split(';');
				_bulletTime.delay = int.Parse(array[0]);
				_bulletTime.scale = float.Parse(array[1]);
				_bulletTime.duration = int.Parse(array[2]);
				_bulletTime.valid = true;
			}
			else
			{
				_bulletTime.valid = false;
			}
			return _bulletTime;
		}
	}
}
