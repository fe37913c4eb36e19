/*
 * Builds the world troop cache and the big map cache in Init. Both properties stay null until Init
 * has run.
 */
using UnityEngine;
using SGF3140;
using Newtonsoft.Json;
using DG.Tweening;

public partial class CacheMgr : Singleton<CacheMgr>
{
	public WorldTroopCache WorldTroop { get; private set; }
	public BigMapCache BigMap { get; private set; }
    public void Init()
	{
		WorldTroop = new WorldTroopCache();		
		BigMap = new BigMapCache();
	}
}
