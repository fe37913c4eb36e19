/*
 * Loads the big-map tile data asset as a load task and answers per-tile queries against it.
 * StartTask requests the asset under "ScriptableObj/bigMap". LoadDone casts the result, groups its
 * object entries by tile id and then ends the task, so the query methods need LoadDone to have run
 * first. Position-based queries first check the bounds held by LoaderHelper and return a fixed
 * fallback outside them, then read layer bytes through BigMapNewHashData.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Load;
using UnityEngine;
using System;

public class BigMapLoader : LoadTaskBase, IMapLoader
{        
    private BigMapNewHashData _mapNewHashData;
    /// <summary>
    /// Maps the land name part of a tile image name to a map type; GetMapType returns 100 for any
    /// name not found here.
    /// </summary>
    private Dictionary<string, int> _dicLandName2Type = new Dictionary<string, int>();

    string blank = "blank";

    public BigMapLoader()
    {
    }

    public override void StartTask()
    {
        string folder = Path.Combine("ScriptableObj/", "bigMap");
        ResFunc.ReadSimpleRes<ScriptableObject>(null, ResExtType.Scriptable, folder, null, LoadDone, true);
    }

    public override void UpdateTask()
    {

    }
    
    private void LoadDone(UnityEngine.Object obj, int reqId)
    {
        // A result of any other type leaves _mapNewHashData null, and the method then logs and
        // returns without calling EndTask.
        _mapNewHashData = obj as BigMapNewHashData;
        if (_mapNewHashData == null)
        {
            Debug.Log("加载文件失败");
            return;
        }

        if (_mapNewHashData.m_objResList != null)
        {
            // Rebuilt on every load. Example: "12_34_5" parses to [12, 34, 5] and joins the list
            // under MapUtil.GetTileId(12, 34); a part that is not an integer makes int.Parse
            // throw.
            _mapNewHashData.m_dicObjLayer = new Dictionary<int, List<int[]>>();
            foreach (var values in _mapNewHashData.m_objResList)
            {
                var valueArray = values.Split('_');

                int[] outValue = new int[valueArray.Length];
                for (int i = 0; i < valueArray.Length; i++)
                {
                    outValue[i] = int.Parse(valueArray[i]);
                }

                int tid = MapUtil.GetTileId(outValue[0], outValue[1]);
                if (!_mapNewHashData.m_dicObjLayer.ContainsKey(tid))
                {
                    _mapNewHashData.m_dicObjLayer[tid] = new List<int[]>();
                }
                _mapNewHashData.m_dicObjLayer[tid].Add(outValue);
            }
        }
        EndTask();
    }
    
    public string GetTileImgName(string layer, Vector2 pos)
    {
        // Positions must lie in [0, m_MapMaxX) by [0, m_MapMaxY); the float coordinates are then
        // truncated, so (3.7, 2.2) reads tile (3, 2).
        if (pos.x < 0.0f || pos.x >= LoaderHelper.Instance.m_MapMaxX || pos.y < 0.0f || pos.y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return blank;
        }
        string imgName = _mapNewHashData.GetImgName("bigMapCompose_1", layer, (int)pos.x, (int)pos.y);
        // The "ID_Grass_1" name is reported as blank, the same as an empty name.
        if (imgName == "ID_Grass_1" ||  string.IsNullOrEmpty(imgName)) {
            return blank;
        }
        return imgName;
    }

    public string GetTileImgById(int imgId)
    {
        return _mapNewHashData.GetImgNameByIdx(imgId);
    }
    

    public int GetMapType(string layer, Vector2 pos)
    {
        if (pos.x < 0.0f || pos.x >= LoaderHelper.Instance.m_MapMaxX || pos.y < 0.0f || pos.y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return -1;
        }
        string imgName = GetTileImgName(layer, pos);
        // A name such as "A_B_C" yields "B" as the land name; names with fewer than three parts,
        // "blank" among them, fall through to 100.
        string[] arr = imgName.Split('_');
       
        if (arr.Length >= 3)
        {
            string landName = arr[1];
            if (_dicLandName2Type.ContainsKey(landName))
            {
                return _dicLandName2Type[landName];
            }
        }
        return 100;
    }

    public int GetMarkType(Vector2 pos)
    {
        if (pos.x < 0.0f || pos.x >= LoaderHelper.Instance.m_MapMaxX || pos.y < 0.0f || pos.y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return 0;
        }
        return _mapNewHashData.GetSmallResIndex("bigMapCompose_1", "mark", (int)pos.x, (int)pos.y);
    }

    public int GetFlipType(Vector2 pos)
    {
        if (pos.x < 0.0f || pos.x >= LoaderHelper.Instance.m_MapMaxX || pos.y < 0.0f || pos.y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return 0;
        }
        return _mapNewHashData.GetSmallResIndex("bigMapCompose_1", "mark", (int)pos.x, (int)pos.y);
    }
    
    public List<int[]> GetObjLayer(int tid)
    {      
        // Null means the tile id has no object entries.
        if (_mapNewHashData.m_dicObjLayer.ContainsKey(tid))
        {
            return _mapNewHashData.m_dicObjLayer[tid];
        }
        else
        {
            return null;
        }

    }

}
