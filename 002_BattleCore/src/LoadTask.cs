/*
 * Tracks a list of resource paths against a shared path-to-resource map, resolving at most one
 * path per UpateTask call and invoking the completion callback once every path has been found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadTask
{
    public Action<object, object[]> funComplete;
    private string[] _paths;
    private object[] _args;
    private Dictionary<string, object> _map = new Dictionary<string, object>();
    private int _indexOfPaths = 0;

    public LoadTask(string path, Action<object, object[]> __oneComplete, Dictionary<string, object> map, params object[] args)
    {
        funComplete = __oneComplete;
        _paths = new string[] { path };
        // The caller's dictionary is kept by reference, so resources it adds later are seen here.
        this._map = map;
        _args = args;
    }

    public LoadTask(string[] paths, Action<object, object[]> __oneComplete, Dictionary<string, object> map, params object[] args)
    {
        funComplete = __oneComplete;
        _paths = paths;
        this._map = map;
        _args = args;
    }

    public string UpateTask()
    {
        object resUsable = null;
        var path = _paths[_indexOfPaths];
        if (_map.ContainsKey(path))
        {
            resUsable = _map[path];
            _indexOfPaths++;
        }
        // Only this call's resource reaches the callback. Example: with paths a and b and only a
        // mapped, the first call resolves a yet returns "a"; once b is mapped, the next call
        // passes b's resource and returns null.
        if (_indexOfPaths >= _paths.Length)
        {// all task complete
            try
            {
                funComplete(resUsable, _args);
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("funComplete error:{0},{1}", ex.ToString(), path);
            }
            Dispose();
            return null;
        }
        else
        {
            return path;
        }
    }

    public void Dispose()
    {
        funComplete = null;
        _paths = null;
        _map = null;

        _args = null;
    }
}
