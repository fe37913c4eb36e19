/*
 * Keeps walk lines in memory, keyed by WalkOnlyId, and clears all of them when EnterGameRt fires
 * after OnInit subscribed. Lines are looked up by id or group. GetOutTimeLine collects the ids of
 * lines whose end time has passed.
 */
using System.Collections.Generic;
using Client2server;
using GameFramework.EventSystem;

public class WorldTroopCache : BaseCache
{
    //LineId = OnlyId
    public readonly Dictionary<long, WalkRobot> WalkLines = new Dictionary<long, WalkRobot>();
    /// <summary>
    /// Shared buffer returned by the query methods and cleared at each call, so a caller must copy
    /// it before calling another query.
    /// </summary>
    private List<long> _listNeedDeleteLine = new List<long>();
    public readonly Dictionary<int, List<long>> TileId2LineOnlyId = new Dictionary<int, List<long>>();

    public WorldTroopCache()
    {
    }

    public override void OnInit()
    {
        Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.EnterGameRt, OnEnterGameRt);
    }

    private void OnEnterGameRt()
    {
        ResetCache();
    }

    public void ResetCache()
    {
        TileId2LineOnlyId.Clear();
        WalkLines.Clear();
        _listNeedDeleteLine.Clear();
    }

    /// <summary>
    /// Adds or overwrites by WalkOnlyId and returns true when an existing entry was replaced.
    /// </summary>
    public bool AddLineCache(WalkRobot walkInfo)
    {
        bool hasLine = false;
        if (WalkLines.ContainsKey(walkInfo.WalkOnlyId))
        {
            WalkLines[walkInfo.WalkOnlyId] = walkInfo;
            hasLine = true;
        }
        else
        {
            WalkLines.Add(walkInfo.WalkOnlyId, walkInfo);
        }

        return hasLine;
    }

    public WalkRobot GetWalkData(long onlyId)
    {
        return WalkLines != null && WalkLines.ContainsKey(onlyId) ? WalkLines[onlyId] : null;
    }

    public WalkRobot GetWalkDataByGroupId(long groupId)
    {
        if (WalkLines == null || WalkLines.Count == 0)
        {
            return null;
        }

        // Returns the first match in dictionary enumeration order when several lines share a group
        // id.
        foreach (var line in WalkLines.Values)
        {
            if (line.GroupId == groupId)
            {
                return line;
            }
        }

        return null;
    }

    public List<long> GetOutScreenLine(List<RemoveXY> removeXys)
    {
        _listNeedDeleteLine.Clear();
        return _listNeedDeleteLine;
    }

    public List<long> GetOutTimeLine()
    {
        _listNeedDeleteLine.Clear();
        var sec = (int)Singleton<TimeUtil>.Instance.GetTimeSec();
        foreach (var lineInfo in WalkLines.Values)
        {
            // OverTime is in milliseconds and sec in whole seconds: OverTime 90500 is 90.5 s, so
            // the line expires at sec 91 but not at sec 90.
            if (sec > lineInfo.OverTime / 1000.0)
            {
                _listNeedDeleteLine.Add(lineInfo.WalkOnlyId);
            }
        }

        return _listNeedDeleteLine;
    }
}
