/*
 * Drives a manual pool test: Start fills the memory pools, adds a WorldGoPool and takes its
 * MapTiles buffer; pressing A takes a tilePrefab item or builds a bare tile under the buffer root,
 * and pressing Z returns a random held tile to the buffer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestWorld : MonoBehaviour
{
    private WorldGoPool.PoolBuffer _poolBuffer;
    private List<Transform> _trans = new List<Transform>();

    void Start () 
    {
        MemoryPoolMgr.Instance.Fill();
        gameObject.AddComponent<WorldGoPool>();
        _poolBuffer = WorldGoPool.Instance.GetBuffer("MapTiles");

        WorldGoPool.Instance.GetBuffer("MapTiles2");

    }

    void Update () 
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            Transform t = _poolBuffer.GetItem("tilePrefab");
            if(t == null)
            {
                t = (new GameObject("tile")).transform;
            }
            t.parent = _poolBuffer.RootTrans;
            t.position = Vector3.zero;
            _trans.Add(t);
        }
        if(Input.GetKeyDown(KeyCode.Z))
        {
            if(_trans.Count > 0)
            {
                // Integer Random.Range excludes its upper bound, so a count of 3 picks index 0, 1
                // or 2 and the index is always inside the list.
                int _index = Random.Range(0, _trans.Count);
                Transform t = _trans[_index];
                _trans.RemoveAt(_index);
                _poolBuffer.RecoverItem("tilePrefab", t);
            }
        }
    }
}
