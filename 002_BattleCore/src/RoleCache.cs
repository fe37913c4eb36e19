/*
 * Holds the logged-in player's session data. OnInit sets defaults and subscribes to EnterGameRt,
 * lord level-up and main city moves. The EnterGameRt handler then fills in server, player, level,
 * main city and alliance marks from the Lua table in EnterGameRt, which must be assigned before
 * that event fires. After that, Lua events and the alliance methods keep the level, the city
 * position, the alliance and the tile-keyed mark table current.
 */
using Client2server;
using GameFramework.EventSystem;
using System.Collections.Generic;
using UnityEngine;
using XLua;

//玩家需要保存的数据 RoleCache.cs
//需要在进入游戏时候初始化数据
public class RoleCache: BaseCache
{
	public LuaTable EnterGameRt { get; set; }
	public AllianceInfo MAllianceInfo;
	public bool IsOpenGuide = false;
	public long PlayerId;
	public string PlayerName;
	public long OccupiedId;
	public string OccupiedName;
	public string OccupiedByShortName;
	public int LordLevel;
	public Vector2 MainCityPos;
	private int _nowGuideStep = -1;
	public int LoginState;//0-未登录，1-登录成功，2-掉线重新登录中，-1-登录失败
	public bool IsRecvEnterGameMsg;
	public bool IsLogout;
	public string LoginServerId;
	public string ServerId;
	public string ServerName;
	public bool CreateLogin;

	/// <summary>
	/// Alliance marks are keyed by the tile id of each mark's x,y, so one tile holds at most one
	/// mark.
	/// </summary>
	readonly Dictionary<int, AllianceMarkInfo> _allianceMarks = new Dictionary<int, AllianceMarkInfo> ();


	public override void OnInit()
	{
		IsRecvEnterGameMsg = false;
		MAllianceInfo = new AllianceInfo ();
		PlayerId = 0;
		OccupiedId = 0;
		OccupiedName = string.Empty;
		OccupiedByShortName = string.Empty;
		IsLogout = false;
		LoginServerId="";
		CreateLogin = false;
		LordLevel = 0;
		MainCityPos = Vector2.zero;

		Singleton<GameEventMgr>.Instance.AddEvent (GameEventType.EnterGameRt, OnEnterGameRt);
		Singleton<LuaEventMgr>.Instance.AddEventListener (LuaEventType.LordLevelUp, OnLordLevelUp);
		Singleton<LuaEventMgr>.Instance.AddEventListener (LuaEventType.MainCityPosChange, OnMainCityPosChange);
	}

	/// <summary>
	/// True only when the guide is enabled and the step from the enter-game data is 0. Before that
	/// data arrives the step is -1, so this returns false.
	/// </summary>
	public bool IsInGuide ()
	{
		return (IsOpenGuide && _nowGuideStep == 0);
	}

	void OnEnterGameRt()
	{
		IsLogout = false;

		// Reads the table through CacheMgr's Role rather than through this instance.
		LuaTable enterGameRt = Singleton <CacheMgr>.Instance.Role.EnterGameRt;

		long time = enterGameRt.Get<long>("time");
		Singleton <TimeUtil>.Instance.SyncTime(time);

		// serverInfo is used without a null check, so the table must contain it, while cityInfo
		// and allianceMarks may be missing.
		LuaTable serverInfo = enterGameRt.Get<LuaTable>("serverInfo");
		ServerId = serverInfo.Get<string>("serverId");
		ServerName = serverInfo.Get<string>("serverName");

		PlayerId = enterGameRt.Get<long>("playerId");
		PlayerName = enterGameRt.Get<string>("playerName");

		LordLevel = enterGameRt.Get<int>("kingLv");
		LuaTable cityinfo = enterGameRt.Get<LuaTable>("cityInfo");
		InitCityInfo (cityinfo);

		LuaTable allicanemarks = enterGameRt.Get<LuaTable>("allianceMarks");
		_nowGuideStep = enterGameRt.Get <int>("guideStep");
		InitAllicaneMarks (allicanemarks);
		// Set last, so it turns true only after every step above has run without throwing.
		IsRecvEnterGameMsg = true;
	}

	void InitCityInfo (LuaTable citys)
	{
		if(citys == null) 
			return;
		// Takes the first entry whose cityType is PlayerMainCity; if none matches, MainCityPos
		// keeps its previous value.
		int len = citys.Length;
		for(int i=1;i<=len;i++) {
			LuaTable cityInfo = citys.Get<int, LuaTable> (i);
			int cityType = cityInfo.Get<int> ("cityType");
			if ((int)MapElementType.PlayerMainCity == cityType) {
				int x = cityInfo.Get<int> ("x");
				int y = cityInfo.Get<int> ("y");
				MainCityPos = new Vector2 (x, y);
				break;
			}
		}
	}
	void InitAllicaneMarks (LuaTable allicanemarks)
	{
		// The table is cleared before the null check, so missing data leaves no marks, and a
		// duplicate tile id in the data makes Add throw.
		_allianceMarks.Clear ();
		if(allicanemarks == null) 
			return;
		int len = allicanemarks.Length;
		for(int i=1;i<=len;i++) {
			LuaTable allicanemark = allicanemarks.Get<int, LuaTable> (i);
			int x = allicanemark.Get<int> ("x");
			int y = allicanemark.Get<int> ("y");
			int tileId = MapUtil.GetTileId (new Vector2 (x, y));
			_allianceMarks.Add (tileId, new AllianceMarkInfo(){
				Type = allicanemark.Get<int> ("type"),
				PlayerId = allicanemark.Get<long> ("playerId"),
				X = x,
				Y = y,
				PlayerName = allicanemark.Get<string> ("playerName"),
				Title = allicanemark.Get<string> ("title"),
				Desp = allicanemark.Get<string> ("desp"),
				MarkTime = allicanemark.Get<int> ("markTime")
			});
		}
	}
	void OnLordLevelUp (object eventData)
	{
		LuaTable luaTableData = (LuaTable)eventData;
		// The event payload is a Lua array whose second element is the new level; the value is
		// written through CacheMgr's Role.
		int level = luaTableData.Get<int, int> (2);
		Singleton <CacheMgr>.Instance.Role.LordLevel = level;
	}

	void OnMainCityPosChange (object eventData)
	{
		LuaTable luaTableData = (LuaTable)eventData;
		// Payload elements 1 and 2 are the new x and y.
		int x = luaTableData.Get<int, int> (1);
		int y = luaTableData.Get<int, int> (2);

		Singleton <CacheMgr>.Instance.Role.MainCityPos = new Vector2 (x, y);
	}
	public void UpdateAlliance(LuaTable allianceInfo)
	{
		// A null table means no alliance and sets id 0 and an empty name. In both cases
		// WorldObjsMgr then refreshes city and march alliance data.
		if (null != allianceInfo) {
			MAllianceInfo.Id = allianceInfo.Get<long> ("id");
			MAllianceInfo.Name = allianceInfo.Get<string> ("name");
		} else {
			MAllianceInfo.Id = 0;
			MAllianceInfo.Name = "";
		}
		Singleton <WorldObjsMgr>.Instance.UpdateCityAlliance ();
		Singleton <WorldObjsMgr>.Instance.UpdateAllianceMarch ();
	}
	public bool IsAllianceMark (int tileId)
	{
		return _allianceMarks.ContainsKey (tileId);
	}
	/// <summary>
	/// Unlike the initial load, the indexer replaces any mark already on the tile instead of
	/// throwing.
	/// </summary>
	public void AddallianceMark (LuaTable allicanemark)
	{
		string name = allicanemark.Get<string> ("playerName");
		int type = allicanemark.Get<int> ("type");
		long playerId = allicanemark.Get<long> ("playerId");
		string title = allicanemark.Get<string> ("title");
		string desp = allicanemark.Get<string> ("desp");
		long time = allicanemark.Get<long> ("markTime");
		int x = allicanemark.Get<int> ("x");
		int y = allicanemark.Get<int> ("y");
		int tileId = MapUtil.GetTileId (new Vector2 (x, y));
		_allianceMarks [tileId] = new AllianceMarkInfo () {
			Type = type, PlayerId = playerId,
			X = x, Y = y, PlayerName = name, Title = title, Desp = desp, MarkTime = time
		};
	}

    /// <summary>
    /// Does nothing when the tile has no mark.
    /// </summary>
    public void DelallianceMark(Vector2 pos)
    {
        int tileId = MapUtil.GetTileId(pos);
        if (_allianceMarks.ContainsKey(tileId))
            _allianceMarks.Remove(tileId);
	}
}
