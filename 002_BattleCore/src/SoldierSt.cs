/*
 * Describes one soldier kind as a flat record: two identifiers, an army type, a step value, and
 * separate action-role values for the red and blue sides. It also holds run and attack config
 * strings, a list of positions, a count and hit-fly data. Every setter is private and no member
 * computes anything, so the class only hands out values assigned from outside it.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;

public class SoldierSt
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _id;

	/// <summary>
	/// A second identifier kept apart from _id; nothing in this class ties the two together.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _soliderID;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _army_type;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _step;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _red_action_role;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _blue_action_role;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _corps_battle_se_config_run;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _corps_battle_se_config_Attack;

	/// <summary>
	/// soldierPos returns this list itself, so a caller that edits it changes the record for every
	/// reader.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<Vector3_Float> _soldierPos;

	/// <summary>
	/// Nothing here ties _soldierNum to the number of entries in _soldierPos, so the two can
	/// differ.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _soldierNum;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Vector2_Float _hitFlyData;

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

	public int soliderID
	{
		get
		{
			int result = _soliderID;
			return result;
		}
		private set
		{
			_soliderID = value;
		}
	}

	public int armyType
	{
		get
		{
			int result = _army_type;
			return result;
		}
		private set
		{
			_army_type = value;
		}
	}

	public int step
	{
		get
		{
			int result = _step;
			return result;
		}
		private set
		{
			_step = value;
		}
	}

	public int redActionRole
	{
		get
		{
			int result = _red_action_role;
			return result;
		}
		private set
		{
			_red_action_role = value;
		}
	}

	public int blueActionRole
	{
		get
		{
			int result = _blue_action_role;
			return result;
		}
		private set
		{
			_blue_action_role = value;
		}
	}

	public string corpsBattleSEConfigRun
	{
		get
		{
			string result = _corps_battle_se_config_run;
			return result;
		}
		private set
		{
			_corps_battle_se_config_run = value;
		}
	}

	public string corpsBattleSEConfigAttack
	{
		get
		{
			string result = _corps_battle_se_config_Attack;
			return result;
		}
		private set
		{
			_corps_battle_se_config_Attack = value;
		}
	}

	public List<Vector3_Float> soldierPos
	{
		get
		{
			List<Vector3_Float> result = _soldierPos;
			return result;
		}
		private set
		{
			_soldierPos = value;
		}
	}

	public int soldierNum
	{
		get
		{
			int result = _soldierNum;
			return result;
		}
		private set
		{
			_soldierNum = value;
		}
	}

	public Vector2_Float hitFlyData
	{
		get
		{
			Vector2_Float result = _hitFlyData;
			return result;
		}
		private set
		{
			_hitFlyData = value;
		}
	}
}
