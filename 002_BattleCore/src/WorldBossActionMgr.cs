/*
 * Plays client-side world boss animations per map tile: an attack for a march flagged as hitting a
 * monster home, keyed by the march's start tile, and a death for a cached boss tile. A per-tile
 * play state blocks overlapping animations. PlayAtk and PlayDie each schedule a timer that resets
 * the state to Idle and calls CheckNextPlay. CheckNextPlay then uses current tile data to keep,
 * idle or recycle the monster object.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;
using LitJson;
using  Client2server;
using FairyGUI;

public class WorldBossActionMgr : Singleton<WorldBossActionMgr>
{
    /// <summary>
    /// Server boss data keyed by tile id; PlayDie only acts on tiles present here, and AddBossCache
    /// overwrites any earlier entry for the same tile.
    /// </summary>
    Dictionary<int, BossLandInfo> _dicBossServerDataCache = new Dictionary<int, BossLandInfo>();

    /// <summary>
    /// A tile with no entry reads as Idle; any other state makes PlayAtk and PlayDie return true
    /// without playing.
    /// </summary>
    Dictionary<int, BossPlayState> _dicPlayingBoss = new Dictionary<int, BossPlayState>();

    /// <summary>
    /// Pooled march objects shown during an attack, at most one per tile; each goes back through
    /// RecoverObject when removed.
    /// </summary>
    Dictionary<int, WorldObjectMarch> _dicPlayingTroop = new Dictionary<int, WorldObjectMarch>();

    public void AddBossCache(BossLandInfo data)
    {
        if (_dicBossServerDataCache.ContainsKey(data.TileId))
        {
            _dicBossServerDataCache[data.TileId] = data;
        }else
        {
            _dicBossServerDataCache.Add(data.TileId, data);
        }
    }

    public void RemoveBossCache(int tileId)
    {
        if (_dicBossServerDataCache.ContainsKey(tileId))
        {
            _dicBossServerDataCache[tileId] = null;
            _dicBossServerDataCache.Remove(tileId);

        }

        if(_dicPlayingBoss.ContainsKey(tileId))
        {
            _dicPlayingBoss.Remove(tileId);
        }

        if(_dicPlayingTroop.ContainsKey(tileId))
        {
            _dicPlayingTroop[tileId].RecoverObject();
            _dicPlayingTroop.Remove(tileId);
        }
    }

    public BossPlayState GetBossPlayState(int tileId)
    {
        if(_dicPlayingBoss.ContainsKey(tileId))
        {
            return _dicPlayingBoss[tileId];
        }

        return BossPlayState.Idle;
    }

    public void SetBossPlayState(int tileId, BossPlayState state)
    {
        if (_dicPlayingBoss.ContainsKey(tileId))
        {
            _dicPlayingBoss[tileId] = state;
        }
        else
        {
            _dicPlayingBoss.Add(tileId, state);
        }
    }

    //放置攻击表现
    public bool PlayAtk(WalkRobot walkRobot)
    {
        // Returns true when the attack is handled here, either already playing or just started.
        // Returns false when the march is not a monster-home attack or began 2000 or more GetTime
        // units ago.
        if(walkRobot.IsAtkMonsterHome == 1)
        {
            int tileId = MapUtil.GetTileId(walkRobot.StartX, walkRobot.StartY);
            if (GetBossPlayState(tileId) != BossPlayState.Idle)
                return true;

            // Example: StartTime 1000 and now 2500 gives 1500, under 2000, so the attack plays;
            // now 3500 gives 3000 and the method returns false.
            long ts = Singleton<TimeUtil>.Instance.GetTime() - walkRobot.StartTime;
            if(ts < 2000L)
            {
                DoPlayAtk(walkRobot);
                return true;
            }
        }

        return false;
    }

    void DoPlayAtk(WalkRobot walkRobot)
    {
        int tileId = MapUtil.GetTileId(walkRobot.StartX, walkRobot.StartY);
        WorldObjectMonster mapMonster = null;
        Singleton<WorldObjsMgr>.Instance.MapMonsters.TryGetValue(tileId, out mapMonster);
        if (mapMonster != null)
        {
            if(Singleton<WorldObjsMgr>.Instance.MapRes.ContainsKey(tileId))
            {
                WorldObjectRes worldObjectRes = Singleton<WorldObjsMgr>.Instance.MapRes[tileId];

                if (worldObjectRes != null && worldObjectRes.ObjTrans != null)
                {
                    // The tile's resource object stays hidden while the boss animates;
                    // CheckNextPlay re-activates it only for cell type 12 tiles.
                    worldObjectRes.ObjTrans.gameObject.SetActive(false);
                }
            }
            
            SetBossPlayState(tileId, BossPlayState.Atk);
            mapMonster.ChangePlayState(BossPlayState.Atk);
            WorldObjectMarch mapTroop;
            // Reusing an existing troop means a repeat attack replaces its data instead of taking
            // a second object from the pool.
            if (!_dicPlayingTroop.ContainsKey(tileId))
            {
                mapTroop = WorldObjectMarch.Pool.GetItem(null);
                _dicPlayingTroop.Add(tileId, mapTroop);
            }
            else
            {
                mapTroop = _dicPlayingTroop[tileId];
            }
            mapTroop.SetPlayAtkData(walkRobot);

            CommandDispather.Instance.AddDrawObjectCommand(mapTroop);
        }

        // This one-shot timer runs 5 seconds later even if no monster was found. It resets the
        // state, re-adds the march only if its OverTime is still ahead, lets CheckNextPlay settle
        // the monster, then recycles the troop.
        Timers.inst.Add(5f, 1, (obj) =>
        {
            SetBossPlayState(tileId, BossPlayState.Idle);
            if (walkRobot.OverTime > Singleton<TimeUtil>.Instance.GetTime())
            {
                Singleton<WorldObjsMgr>.Instance.AddWorldMarch(walkRobot);
            }
            

            CheckNextPlay(tileId);

            if(_dicPlayingTroop.ContainsKey(tileId))
            {
                _dicPlayingTroop[tileId].RecoverObject();
                _dicPlayingTroop.Remove(tileId);
            }
        });
    }

    public bool PlayDie(int tileId)
    {
        if(_dicBossServerDataCache.ContainsKey(tileId))
        {
            if (GetBossPlayState(tileId) != BossPlayState.Idle)
                return true;

            Vector2 tilePos = MapUtil.GetTilePosByTileId(tileId);
            NewEveryLandInfo info = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(tilePos);
            // Only a tile whose current data has cell type 12 plays the death.
            if( info != null && info.CellType == 12)
            {
                if (Singleton<WorldObjsMgr>.Instance.MapRes.ContainsKey(tileId))
                {
                    WorldObjectRes worldObjectRes = Singleton<WorldObjsMgr>.Instance.MapRes[tileId];

                    if (worldObjectRes != null && worldObjectRes.ObjTrans != null)
                    {
                        worldObjectRes.ObjTrans.gameObject.SetActive(false);
                    }
                }

                DoPlayDie(_dicBossServerDataCache[tileId]);
                return true;
            }

            // With no tile data, the monster is dropped at once and false is returned. Tile data
            // of another type also returns false but leaves the monster in place.
            if(info == null)
            {
                WorldObjectMonster mapMonster = null;
                Singleton<WorldObjsMgr>.Instance.MapMonsters.TryGetValue(tileId, out mapMonster);
                if (mapMonster != null)
                {
                    Singleton<WorldObjsMgr>.Instance.MapMonsters.Remove(tileId);

                    mapMonster.RecoverObject();
                }
            }
        }

        return false;
    }

    void DoPlayDie(BossLandInfo bossInfo)
    {
        int tileId = bossInfo.TileId;
        WorldObjectMonster mapMonster = null;
        Singleton<WorldObjsMgr>.Instance.MapMonsters.TryGetValue(tileId, out mapMonster);
        if (mapMonster != null)
        {
            // Die is recorded only when a monster exists, yet the 2 second timer always runs and
            // ends in CheckNextPlay.
            SetBossPlayState(tileId, BossPlayState.Die);
            mapMonster.ChangePlayState(BossPlayState.Die);
        }

        Timers.inst.Add(2f, 1, (obj) =>
        {
            SetBossPlayState(tileId, BossPlayState.Idle);
            CheckNextPlay(tileId);
        });
    }

    public void CheckNextPlay(int tileId, bool forceRemove = false)
    {
        if(forceRemove == false && GetBossPlayState(tileId) != BossPlayState.Idle)
        {
            return;
        }

        bool needRemove = false;

        WorldObjectMonster mapMonster = null;
        Singleton<WorldObjsMgr>.Instance.MapMonsters.TryGetValue(tileId, out mapMonster);

        Vector2 tilePos = MapUtil.GetTilePosByTileId(tileId);

        NewEveryLandInfo info = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(tilePos);
        // forceRemove skips tile data and always removes. Otherwise, a cell type 12 tile with a
        // live resource object re-shows that object and removes the monster. Boss data present
        // keeps the monster and idles it, no boss data removes it, and missing tile data removes
        // any monster.
        if (info != null && !forceRemove)
        {
            WorldObjectRes worldObjectRes = null;
            Singleton<WorldObjsMgr>.Instance.MapRes.TryGetValue(tileId, out worldObjectRes);
            if (info.CellType == 12 && worldObjectRes != null && worldObjectRes.ObjTrans != null)
            {
                worldObjectRes.ObjTrans.gameObject.SetActive(true);
                needRemove = true;
            }
            else
            {
                if (info.BossLandInfo != null)
                {
                    //保留Boss
                    if (mapMonster != null)
                    {
                        mapMonster.ChangePlayState(BossPlayState.Idle);
                    }
                }
                else
                {
                    //移除Boss
                    if(info.BossLandInfo == null && mapMonster != null)
                    {
                        needRemove = true;
                    }
                }
            }
        }
        else
        {
            //数据不存在，移除
            if (mapMonster != null || forceRemove)
                needRemove = true;
        }

        if (needRemove)
        {
            Singleton<WorldObjsMgr>.Instance.MapMonsters.Remove(tileId);

            if(mapMonster != null)
                mapMonster.RecoverObject();
        }
    }
}
