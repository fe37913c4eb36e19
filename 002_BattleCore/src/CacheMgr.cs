/*
 * Builds the game's data caches and initializes them. Init discards any earlier registrations and
 * creates Role, WorldTroop, BigMap and GameActivity in that order. Only then does it call OnInit
 * on each, in the same order, so every public cache field is already set when any OnInit runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CacheMgr : Singleton<CacheMgr>
{
    private readonly List<BaseCache> _caches = new List<BaseCache>();

    public WorldTroopCache WorldTroop = null;
    public BigMapCache BigMap = null;
    public RoleCache Role = null;
    
    public GameActivityCache GameActivity = null;

    public void Init()
    {
        _caches.Clear();

        Role = new RoleCache();
        AddCache(Role);

        WorldTroop = new WorldTroopCache();
        AddCache(WorldTroop);
        
        BigMap = new BigMapCache();
        AddCache(BigMap);
        
        GameActivity = new GameActivityCache();
        AddCache(GameActivity);
        
        foreach (BaseCache c in _caches)
        {
            c.OnInit();
        }
    }

    private void AddCache(BaseCache cache)
    {
        _caches.Add(cache);
    }
}
