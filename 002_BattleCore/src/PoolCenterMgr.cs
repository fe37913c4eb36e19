/*
 * Lazily created registry of PoolCenters keyed by name. It creates each center on first request,
 * ticks all of them from Update in creation order, and destroys them singly or all at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolCenterMgr {
    #region Var
    /// <summary>
    /// _lstPoolCenters holds every center created in this class, so Update and DestroyAll reach
    /// each of them.
    /// </summary>
    private Dictionary<string, PoolCenter> _dicPoolCenters = new Dictionary<string, PoolCenter>();
	/// <summary>
	/// Stores the same centers as the dictionary, in creation order, for iteration.
	/// </summary>
	private List<PoolCenter> _lstPoolCenters = new List<PoolCenter>();
    #endregion

    #region Function
    private static PoolCenterMgr m_instance = null;
	public static PoolCenterMgr Instance
	{
		get
		{
			// Created on first access, without any lock.
			if(m_instance == null)
			{
				m_instance = new PoolCenterMgr();
			}
			return m_instance;
		}
	}
	
	public void Init() {
	}
	
	public void Update() {
		for(int i = 0; i < _lstPoolCenters.Count; i ++)
		{
			PoolCenter pc = _lstPoolCenters[i];
			pc.Update();
		}
	}
	
	public PoolCenter GetPoolCenter(string name)
	{
		if (_dicPoolCenters.ContainsKey (name))
		{
			return _dicPoolCenters[name];
		}
		return null;
	}
	
	public void CreatePoolCenter<T>(string poolName, string resPath, int poolSize, int overNewSize, bool autoIncrease) where T : PCObject
	{
        // A name that already exists is ignored, and the existing center keeps its original type,
        // prefab and sizes.
        if (!_dicPoolCenters.ContainsKey(poolName))
        {
            PoolCenter pc = new PoolCenter();
            pc.Init<T>(poolName, resPath, poolSize, overNewSize, autoIncrease);

            _dicPoolCenters.Add(poolName, pc);
            _lstPoolCenters.Add(pc);
        }
	}
	
	public void DestroyPoolCenter(string poolName)
	{
		// An unknown name does nothing.
		if(_dicPoolCenters.ContainsKey(poolName))
		{
			PoolCenter pc = _dicPoolCenters[poolName];
			pc.Destroy();
			_dicPoolCenters.Remove(poolName);
			_lstPoolCenters.Remove(pc);
		}
	}
	
	public void DestroyAll() {
		// The dictionary is emptied first, then each center in the list is destroyed.
		_dicPoolCenters.Clear();
		foreach(PoolCenter pc in _lstPoolCenters) {
			pc.Destroy();
		}
		_lstPoolCenters.Clear();
	}
    #endregion
}
