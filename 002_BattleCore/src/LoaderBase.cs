/*
 * Loads and caches Resources assets by path for one loader category. Loads queued with LoadObject
 * or LoadObjects are polled on each Update. At most LoadingCount tasks are examined per call, and
 * at most that many ResourceRequests are in flight at once. Each call moves at most one finished
 * request into the shared cache. Synchronous lookups use the same cache and fall back to
 * Resources.Load. StopLoadObject removes queued tasks by their completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class LoaderBase
{
    public delegate void UnityObjLoadTask(UnityEngine.Object obj);

    public enum LoaderType
    {
        None = 0,
        Anim,
        UI,
    }
    /// <summary>
    /// Limits both the tasks examined per Update and the asynchronous requests in flight.
    /// </summary>
    const int LoadingCount = 3;

    private Dictionary<string,System.Object> _map = new Dictionary<string,System.Object>();
    /// <summary>
    /// Maps each in-flight request to its path, so the same path is never requested twice at once.
    /// </summary>
    private Dictionary<ResourceRequest, string>  _loadingDic = new Dictionary<ResourceRequest, string>();
    private List<LoadTask> _loadTasks = new List<LoadTask>();
    private LoaderType _type = LoaderType.None;
    /// <summary>
    /// Holds the callback being matched while StopLoadObject runs, because the RemoveAll predicate
    /// takes only the task.
    /// </summary>
    private Action<object,object[]> _tempFun = null;
   
    public LoaderBase()
    {
    }

    public virtual void Init(LoaderType type)
    {
        _type = type;
        // A new dictionary is created; tasks queued earlier were given the previous instance.
        _map = new Dictionary<string,System.Object>();
    }
    public LoaderType type
    {
        get { return _type; }
    }

    public void Update()
    {
        UpdateRes();
    }

    void UpdateRes()
    {
        if (_loadTasks.Count <= 0)
        {
            return;
        }
        
        for (int i = 0; i < _loadTasks.Count && i < LoadingCount; i++)
        {
            LoadTask loadTask = _loadTasks[i];
            string path = loadTask.UpateTask();
            if (path == null)
            {
                // A null path from UpateTask means the task is finished, so it leaves the queue.
                _loadTasks.Remove(loadTask);
            }
            if (path == null || (_loadingDic.Count>=LoadingCount) || _loadingDic.ContainsValue(path))
                continue;
            ResourceRequest task = Resources.LoadAsync(path);
            _loadingDic.Add(task , path);
        }
        // Only one finished request is stored per call; the break is also needed because the
        // dictionary is changed inside its own enumeration.
        foreach (ResourceRequest item in _loadingDic.Keys)
        {
            if (item.isDone)
            {
                string path = _loadingDic[item];
                _map[path] = item.asset;
                _loadingDic.Remove(item);
                break;
            }
        }
    }
    
    public void StopLoadObject(Action<object, object[]> complete)
    {
        _tempFun = complete;
        _loadTasks.RemoveAll(new Predicate<LoadTask>(CompareFun));
        _tempFun = null;
    }

    bool CompareFun(LoadTask task)
    {
        // Matching is by delegate equality, so the same method on the same target matches even if
        // it was wrapped in a new delegate.
        bool ret = task.funComplete == this._tempFun;
        if (ret)
        {
            task.Dispose();
        }
        return ret;
    }

    public void LoadObject(string path, Action<object, object[]> complete, params System.Object[] args)
    {
        _loadTasks.Add(new LoadTask(path, complete, _map, args));
    }
    public void LoadObjects(string[] paths, Action<object, object[]> complete, params System.Object[] args)
    {
        _loadTasks.Add(new LoadTask(paths, complete, _map, args));
    }

    object GetObject(string path)
    {
        System.Object obj = null;
        if (_map.ContainsKey(path))
        {
            obj = _map[path];
        }
        else
        {
            obj = Resources.Load(path);
            // A null result is cached as well, so a missing path is not loaded again until Unload
            // or Init clears the cache.
            _map.Add(path, obj);
        }
        return obj;
    }
    Material GetMaterial(string path)
    {
        Material material = GetObject(path) as Material;
        return material;
    }
    GameObject GetGameObject(string path)
    {
        GameObject go = GetObject(path) as GameObject;
        return go;
    }
    public GameObject CloneGameObject(string path, string name = null)
    {
        GameObject obj = GetObject(path) as GameObject;
        if (obj == null)
            return null;



        // Returns a new instance each call; the cached asset itself is never changed or handed
        // out.
        obj = GameObject.Instantiate(obj) as GameObject;


        if (name != null)
        {
            obj.name = name;
        }
        return obj;
    }
    /// <summary>
    /// Unload releases every cached asset except GameObjects and empties the cache; queued tasks hold the same map and
    /// will reload what they need.
    /// </summary>
    public void Unload()
    {
        foreach (var item in _map)
        {
            UnityEngine.Object obj = item.Value as UnityEngine.Object;
            // Resources.UnloadAsset accepts only non-GameObject assets, so prefabs are only
            // dropped from the cache.
            if (!(obj is GameObject))
                Resources.UnloadAsset(obj);
        }
        _map.Clear();
    }
}
