/*
 * Top-level record for a hero skill: a numeric id stored in _allnum, a name, a type and a
 * dictionary of per-level HeroSkillLevelSt entries keyed by an int. Every setter is private.
 * GetChildDic hands out the dictionary itself rather than a copy, so a caller's changes are seen
 * by every other holder.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public class HeroSkillMainSt
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _allnum;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _type;

	private Dictionary<int, HeroSkillLevelSt> childDic;

	public int skillId
	{
		get
		{
			int result = _allnum;
			return result;
		}
		private set
		{
			_allnum = value;
		}
	}

	public string name
	{
		get
		{
			string result = _name;
			return result;
		}
		private set
		{
			_name = value;
		}
	}

	public int type
	{
		get
		{
			int result = _type;
			return result;
		}
		private set
		{
			_type = value;
		}
	}

	public Dictionary<int, HeroSkillLevelSt> GetChildDic()
	{
		return childDic;
	}
}
