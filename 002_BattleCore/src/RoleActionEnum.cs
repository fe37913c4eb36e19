/*
 * Names the string keys for role actions, and ValidAction checks a name against a private list of
 * them. Every key except "atk" is also a case in ActionRoleSt's indexer, which uses "atk0" to
 * "atk2" instead. The H_ constants are numeric strings kept outside that list.
 */
using System.Collections.Generic;

public class RoleActionEnum
{
	public const string Idle = "idle";

	public const string Idle2 = "idle2";

	public const string Walk = "walk";

	public const string Run = "run";

	public const string Atk = "atk";

	public const string OnHit = "onhit";

	public const string HitFly = "hit_fly";

	public const string HitUp = "hit_up";

	public const string HitBack = "hit_back";

	public const string Dizzy = "dizzy";

	public const string Fall = "fall";

	public const string Die = "die";

	public const string Juma = "juma";

	public const string Win = "win";

	public const string Skill1 = "skill1";

	public const string Skill2 = "skill2";

	public const string Skill3 = "skill3";

	public const string Buff = "buff";

	public const string Ready = "ready";

	public const string XjcCatch = "xjc_catch";

	public const string XjcLose = "xjc_lose";

	public const string XjcWin = "xjc_win";

	/// <summary>
	/// These numeric strings are not in the actions list, so ValidAction returns false for them.
	/// </summary>
	public const string H_Idle = "1007004";

	public const string H_WalkDown = "1007007";

	public const string H_WalkUp = "1007008";

	public const string H_RunDown = "1007009";

	public const string H_RunUp = "1007010";

	public const string H_Chat = "1007001";

	public const string H_Eat = "1007002";

	public const string H_Sleep = "1007012";

	public const string H_Grab = "1007003";

	/// <summary>
	/// Holds the 22 named action keys above, in a different order from their declarations.
	/// </summary>
	private static List<string> actions = new List<string>
	{
		"idle", "idle2", "walk", "run", "atk", "onhit", "hit_fly", "hit_up", "hit_back", "dizzy",
		"fall", "die", "juma", "win", "skill1", "skill2", "skill3", "buff", "ready", "xjc_catch",
		"xjc_lose", "xjc_win"
	};

	/// <summary>
	/// Exact, case-sensitive match by linear search, so "atk0" and "Idle" are both rejected.
	/// </summary>
	public static bool ValidAction(string action)
	{
		return actions.Contains(action);
	}
}
