/*
 * Loads the tutorial map's tile data as a load task and answers tile name lookups for it directly,
 * outside LoaderHelper's loader routing. LoadDone copies the map size into LoaderHelper, and that
 * size then bounds this loader's own position check as well as every other LoaderHelper user. It
 * then groups the object entries by tile id before ending the task. The row stride for tile
 * indexes comes from the data's own m_mapWidth.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Load;
using UnityEngine;
using System;

public class NewbieMapLoader : LoadTaskBase
{
    private BigMapNewHashData _mapNewHashData;
    // 保存了所有Land资源名与类型的索引表
    private Dictionary<string, int> _dicLandName2Type = new Dictionary<string, int>();

    string blank = "blank";

    public NewbieMapLoader()
    {
    }

    public override void StartTask()
    {
        string folder = Path.Combine("ScriptableObj/", "newbieMap");
        ResFunc.ReadSimpleRes<ScriptableObject>(null, ResExtType.Scriptable, folder, null, LoadDone, true);
    }

    public override void UpdateTask()
    {

    }
    
    private void LoadDone(UnityEngine.Object obj, int reqId)
    {        
        // On a failed cast, the method logs and returns before touching LoaderHelper or calling
        // EndTask.
        _mapNewHashData = obj as BigMapNewHashData;
        if (_mapNewHashData == null)
        {
            UnityEngine.Debug.Log("加载文件失败");
            return;
        }
        // The tutorial map's size bounds the tile lookups and the newbie camera.
        LoaderHelper.Instance.m_MapMaxX = _mapNewHashData.m_mapWidth;
        LoaderHelper.Instance.m_MapMaxY = _mapNewHashData.m_mapHeight;

        if (_mapNewHashData.m_objResList != null)
        {
            // Example: the entry "4_6_1_0" parses to [4, 6, 1, 0] and joins the list for
            // MapUtil.GetTileId(4, 6); any non-integer part makes int.Parse throw.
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
    
    public string GetTileImgName(string layer, UnityEngine.Vector2 pos)
    {
        // The bounds come from LoaderHelper, which LoadDone set to this map's size unless it has
        // been changed since.
        if (pos.x < 0.0f || pos.x >= LoaderHelper.Instance.m_MapMaxX || pos.y < 0.0f || pos.y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return blank;
        }
        int resIndex = GetSmallResIndex(layer, (int)pos.x, (int)pos.y);

        string imgName = _mapNewHashData.GetImgNameByIdx(resIndex);
        // Only a null or empty name counts as blank here; unlike the big map loaders, this loader
        // filters out no named tile.
        if (string.IsNullOrEmpty(imgName)) {
            return blank;
        }
        return imgName;
    }

    public int GetSmallResIndex(string layer, int x, int y)
    {
        // A row-major index using the data's width: on a map 20 tiles wide, tile (3, 2) is index
        // 43. An unrecognised layer name returns 0.
        int index = x + y * _mapNewHashData.m_mapWidth;
        int type = 0;
        if (layer == "mark")
        {
            type = _mapNewHashData.m_markLayer[index];
        }
        else if (layer == "bgLayer")
        {
            type = _mapNewHashData.m_bgLayer[index];
        }
        else if (layer == "showLayer")
        {
            type = _mapNewHashData.m_showLayer[index];
        }
        else if (layer == "resLayer")
        {
            type = _mapNewHashData.m_resLayer[index];
        }
        return type;
    }

}
