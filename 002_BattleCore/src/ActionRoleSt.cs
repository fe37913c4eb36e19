/*
 * Holds one role's action and display settings: scales, move and shoot values, effect id lists,
 * bullet offsets and angles, HUD and head offsets, and an int id for each named action. The string
 * indexer turns the action keys listed in RoleActionEnum into those ids, and GetActionBulletOffset
 * feeds that id into ConfigManager's DicActionSpine table. The result is cached per key. The
 * index-based getters return 0 or Vector3.zero instead of throwing when an index is past the end
 * of its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionRoleSt
{
	/// <summary>
	/// Cache of bullet start offsets keyed by action name. It stays null until the first
	/// GetActionBulletOffset call creates it.
	/// </summary>
	private Dictionary<string, Vector3> actionBulletOffset;

	public int id { get; private set; }

	public float scale { get; private set; }

	public float slgScale { get; private set; }

	public string path { get; private set; }

	public int actionType { get; private set; }

	public float slgMoveSpeed { get; private set; }

	public float slgShootGap { get; private set; }

	public float slgShootRange { get; private set; }

	public float slgMeleetRange { get; private set; }

	public int slgShootType { get; private set; }

	public List<int> atkFlyEff { get; private set; }

	public List<int> atkBombEff { get; private set; }

	public List<int> atkEff { get; private set; }

	public Vector2_Float deviation { get; private set; }

	public float attackAnimation { get; private set; }

	public List<Vector3_Float> bulletOffSet { get; private set; }

	public List<Vector3_Float> bulletAngle { get; private set; }

	public Vector2_Float hudSliderPos { get; private set; }

	public Vector2_Float nodeHead { get; private set; }

	public string des { get; private set; }

	public int idle { get; private set; }

	public int idle2 { get; private set; }

	public int run1 { get; private set; }

	public int run2 { get; private set; }

	public int atk1 { get; private set; }

	public int atk2 { get; private set; }

	public int atk3 { get; private set; }

	public int hit { get; private set; }

	public int hit_fly { get; private set; }

	public int fly_up { get; private set; }

	public int hit_back { get; private set; }

	public int dizzy { get; private set; }

	public int fall { get; private set; }

	public int die { get; private set; }

	public int juma { get; private set; }

	public int win { get; private set; }

	public int skill1 { get; private set; }

	public int skill2 { get; private set; }

	public int skill3 { get; private set; }

	public int buff { get; private set; }

	public int ready { get; private set; }

	public int xjc_win { get; private set; }

	public int xjc_lose { get; private set; }

	public int xjc_catch { get; private set; }

	/// <summary>
	/// Several keys map to differently named fields: "walk" gives run1, "run" gives run2, "atk0" to
	/// "atk2" give atk1 to atk3 (so "atk1" returns atk2), and "hit_up" gives fly_up. Plain "atk"
	/// and any unknown key fall to the default and give 0.
	/// </summary>
	public int this[string key]
	{
		get
		{
			return key switch
			{
				"idle" => idle, 
				"idle2" => idle2, 
				"walk" => run1, 
				"run" => run2, 
				"atk0" => atk1, 
				"atk1" => atk2, 
				"atk2" => atk3, 
				"onhit" => hit, 
				"hit_fly" => hit_fly, 
				"hit_up" => fly_up, 
				"hit_back" => hit_back, 
				"dizzy" => dizzy, 
				"fall" => fall, 
				"die" => die, 
				"juma" => juma, 
				"win" => win, 
				"skill1" => skill1, 
				"skill2" => skill2, 
				"skill3" => skill3, 
				"buff" => buff, 
				"ready" => ready, 
				"xjc_win" => xjc_win, 
				"xjc_lose" => xjc_lose, 
				"xjc_catch" => xjc_catch, 
				_ => 0, 
			};
		}
	}

	/// <summary>
	/// Each key is resolved once and then served from the cache. Only actionType 1 reads
	/// DicActionSpine, using the id from the indexer. Any other type, or an id missing from that
	/// table, caches Vector3.zero for the key.
	/// </summary>
	public Vector3 GetActionBulletOffset(string key)
	{
		int num = this[key];
		if (actionBulletOffset == null)
		{
			actionBulletOffset = new Dictionary<string, Vector3>();
		}
		// The cache is keyed by action name rather than id, so "walk" and "run" get separate
		// entries even if both resolve to the same id.
		if (!actionBulletOffset.ContainsKey(key))
		{
			if (actionType == 1)
			{
				if (Singleton<ConfigManager>.Instance.DicActionSpine.ContainsKey(num))
				{
					actionBulletOffset.Add(key, (Vector3)Singleton<ConfigManager>.Instance.DicActionSpine[num].bulletStartOffSet);
				}
				else
				{
					actionBulletOffset.Add(key, Vector3.zero);
				}
			}
			else
			{
				actionBulletOffset.Add(key, Vector3.zero);
			}
		}
		return actionBulletOffset[key];
	}

	/// <summary>
	/// Only TimeModel.SlgBattle uses slgScale; every other mode gets scale.
	/// </summary>
	public float GetScale(TimeModel tModel)
	{
		if (tModel == TimeModel.SlgBattle)
		{
			return slgScale;
		}
		return scale;
	}

	/// <summary>
	/// A list shorter than index + 1 yields 0. GetAtkBombEff and GetAtkDmgEff below follow the same
	/// rule.
	/// </summary>
	public int GetAtkFlyEff(int index)
	{
		if (atkFlyEff.Count > index)
		{
			return atkFlyEff[index];
		}
		return 0;
	}

	public int GetAtkBombEff(int index)
	{
		if (atkBombEff.Count > index)
		{
			return atkBombEff[index];
		}
		return 0;
	}

	public int GetAtkDmgEff(int index)
	{
		if (atkEff.Count > index)
		{
			return atkEff[index];
		}
		return 0;
	}

	/// <summary>
	/// Bounds are checked the same way as the effect getters. The stored Vector3_Float entries are
	/// cast to Vector3.
	/// </summary>
	public Vector3 GetAtkFlyEffPos(int index)
	{
		if (bulletOffSet.Count > index)
		{
			return (Vector3)bulletOffSet[index];
		}
		return Vector3.zero;
	}

	public Vector3 GetAtkFlyEffAngle(int index)
	{
		if (bulletAngle.Count > index)
		{
			return (Vector3)bulletAngle[index];
		}
		return Vector3.zero;
	}

	/// <summary>
	/// hudSliderPos is a local offset with z set to 0. TransformVector applies the transform's
	/// rotation and scale, and then the transform's position is added. With offset (0, 2), uniform
	/// scale 1.5, no rotation and position (10, 0, 0), the result is (10, 3, 0). A null renderTf
	/// returns the raw offset.
	/// </summary>
	public Vector3 GetHudSliderWorldPos(Transform renderTf)
	{
		Vector3 result = new Vector3(hudSliderPos.x, hudSliderPos.y, 0f);
		if (renderTf != null)
		{
			result = renderTf.TransformVector(result) + renderTf.transform.position;
		}
		return result;
	}

	/// <summary>
	/// Only "nodeHead" has a stored position. Every other name returns Vector3.zero.
	/// </summary>
	public Vector3 GetNodePos(string nodeName)
	{
		if (nodeName == "nodeHead")
		{
			return new Vector3(nodeHead.x, nodeHead.y, 0f);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Checks against RoleNodeEnum's static list and does not use this role's data.
	/// </summary>
	public bool ValidRoleNode(string nodeName)
	{
		return RoleNodeEnum.ValidRoleNode(nodeName);
	}

	/// <summary>
	/// Builds a new list on each call, in the same order as the indexer's cases.
	/// </summary>
	public List<int> GetActionIds()
	{
		return new List<int>
		{
			idle,
			idle2,
			run1,
			run2,
			atk1,
			atk2,
			atk3,
			hit,
			hit_fly,
			fly_up,
			hit_back,
			dizzy,
			fall,
			die,
			juma,
			win,
			skill1,
			skill2,
			skill3,
			buff,
			ready,
			xjc_win,
			xjc_lose,
			xjc_catch
		};
	}
}
