/*
 * Tracks the state of each fog area. States are loaded from the enter-game Lua data and updated
 * through FogStateChanged, and GetFogState derives Lock or CanFight from config prerequisites when
 * an area has no state or only CanFight.
 */
using GameFramework.EventSystem;
using System.Collections.Generic;
using XLua;

public class GameActivityCache : BaseCache
{
	Dictionary<int, FogState> _dicFogState = new Dictionary<int, FogState>();

	public override void OnInit ()
	{
		Singleton<GameEventMgr>.Instance.AddEvent (GameEventType.EnterGameRt, OnEnterGameRt);
	}

	void OnEnterGameRt ()
	{
		_dicFogState.Clear();

		LuaTable enterGameRt = Singleton <CacheMgr>.Instance.Role.EnterGameRt;

		LuaTable fogs = enterGameRt.Get<LuaTable>("fogs");
		if(null != fogs)
		{
			// fogs is a Lua array, so indices run from 1 to Length, and a repeated fogId makes
			// Dictionary.Add throw.
			for(int index = 1; index <= fogs.Length; index++)
			{
				LuaTable unit = fogs.Get<int, LuaTable>(index);

				int fogId = unit.Get<int>("fogId");
				int state = unit.Get<int>("state");

				_dicFogState.Add(fogId, (FogState)state);
			}
		}
	}

	public FogState GetFogState(int fogId)
	{
		if(!Singleton<ConfigManager>.Instance.DicMapOpen.ContainsKey(fogId))
			return FogState.Lock;

		// A stored CanFight is recomputed the same way as a missing entry, so it falls back to
		// Lock if the requirements no longer hold. Any other stored state is returned as is.
		if(!_dicFogState.ContainsKey(fogId) || _dicFogState[fogId] == FogState.CanFight)
		{
			bool isFree = true;

			MapOpenSt mapOpen = Singleton <ConfigManager>.Instance.DicMapOpen[fogId];
			if(Singleton <CacheMgr>.Instance.Role.LordLevel < mapOpen.preconditionLv)
			{
				isFree = false;
			}
			else
			{
				string PreconditionIds = mapOpen.preconditionUnit;

				// An empty string or "0" means no prerequisite areas. Otherwise every
				// ';'-separated id must be Finish, so "3;5" needs areas 3 and 5 both finished, and
				// a non-numeric piece makes int.Parse throw.
				if(!string.IsNullOrEmpty(PreconditionIds) && PreconditionIds != "0")
				{
					string [] fogIdArray = PreconditionIds.Split(';');
					foreach(var fogIdStr in fogIdArray)
					{
						int id = int.Parse(fogIdStr);
						if(!_dicFogState.ContainsKey(id) || _dicFogState[id] != FogState.Finish)
						{
							isFree = false;
							break;
						}
					}
				}
			}

			if(isFree)
			{
				return FogState.CanFight;
			}
			else
			{
				return FogState.Lock;
			}
		}
		else
		{
			return _dicFogState[fogId];
		}
	}

	public void FogStateChanged(int fogId, FogState fogState)
	{
		_dicFogState[fogId] = fogState;
	}
}
