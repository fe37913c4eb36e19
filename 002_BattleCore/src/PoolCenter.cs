using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
/// <summary>
/// 池子对象中心
/// </summary>
public class PoolCenter
{
    /// <summary>
    /// Pool holding PCObjects created from one prefab path. Objects are queued FIFO for reuse.
    /// </summary>
    private const string PoolTag = "[pool]";
    #region Var
    public GameObject _baseGo;
	
	private string _poolName = "";
	private string _resAllName = "";
	private int _overNewSize = 0;
	private bool _autoIncrease = true; // 当队列用完，数量不够时，是否自动增加
	
	private GameObject _rootObj = null;
    private readonly List<PCObject> _listTempObjs = new List<PCObject>();
	
	private Queue<PCObject> _lstPoolObjHolding = new Queue<PCObject>();
	#endregion

	#region Function
	public void Init<T>(string poolName, string resPath, int initPoolSize, int overNewSize, bool autoIncrease = true) where T : PCObject
	{
		_poolName = poolName;
		_resAllName = resPath;
		_overNewSize = overNewSize;
		_autoIncrease = autoIncrease;
        
        _rootObj = new GameObject(PoolTag + poolName);
        // Root sits far off-screen so stray active children are not visible.
        _rootObj.transform.position = new Vector3(-100, -100, 10000);
        CreatePoolCap<T>(initPoolSize, true);
	}

    public string PoolName
	{
        get
        {
            return _poolName;
        }
	}

    public Transform PoolTransform
    {
        get
        {
            return _rootObj.transform;
        }
    }
	
	private void CreatePoolCap<T>(int poolSize, bool firstCreate) where T : PCObject
	{
        if (firstCreate)
        {
            // An empty resource path uses a bare GameObject as the template instead of loading a
            // prefab.
            if (string.IsNullOrEmpty(_resAllName))
            {
                _baseGo = new GameObject();
            }
            else
            {
                ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, _resAllName, null, (obj, reqID) =>
                {
                    if (obj == null)
                        return;
                    _baseGo = obj;
                    ResFunc.AddLifeRef(_baseGo, _resAllName);
                    _baseGo.SetActive(false);
                    _baseGo.transform.parent = _rootObj.transform;
                    // Objects created before the prefab finished loading are instantiated now;
                    // this also runs any create callback they have deferred.
                    for(int i=0;i<_listTempObjs.Count;i++)
                    {
                        _listTempObjs[i].GetGo();
                    }
                }, true);
            }
        }


		for(int i = 0; i < poolSize; i ++)
		{
			T pcObj = System.Activator.CreateInstance<T>();
            pcObj.Init(this);
            // Every object is tracked here, so Clear and Destroy reach all of them; the prefab's
            // load callback instantiates those created before it arrived.
            _listTempObjs.Add(pcObj);
			
			_lstPoolObjHolding.Enqueue(pcObj);
		}
	}
	
	private void InitPoolCap()
	{
	
	}

    /// <summary>
    /// 先初始化res，再init poolobj
    /// </summary>
    public T GetPoolObject<T>(System.Action<T> onGetPoAction) where T : PCObject
	{
		if (_lstPoolObjHolding.Count > 0) 
		{
			T poolObj = _lstPoolObjHolding.Dequeue() as T;
		    poolObj.PCCreate(onGetPoAction);
			return poolObj;
		}
		else 
		{	
			// An empty pool grows by _overNewSize, and by at least one, so the Dequeue below has
			// an object; _autoIncrease is not consulted.
			CreatePoolCap<T>(Mathf.Max(_overNewSize, 1), false);
			T poolObj = _lstPoolObjHolding.Dequeue() as T;
            poolObj.PCCreate(onGetPoAction);
		    return poolObj;
		}
	}

    

	public void ReturnPoolObject(PCObject obj)
	{
        _lstPoolObjHolding.Enqueue(obj);
    }
	
	public void Update() {
		
	}
	
	/// <summary>
	/// PCDestroy re-enqueues each tracked object, so after Clear the queue holds every one of them.
	/// </summary>
	public void Clear()
	{
		_lstPoolObjHolding.Clear();
		foreach (PCObject pco in _listTempObjs)
		{
			pco.PCDestroy();
		}
	}
	
	public void Destroy()
	{
		_baseGo = null;
		_lstPoolObjHolding.Clear();
		foreach (PCObject pco in _listTempObjs)
		{
			pco.MemDestroy();
		}
		_listTempObjs.Clear();
    }
	#endregion
}
