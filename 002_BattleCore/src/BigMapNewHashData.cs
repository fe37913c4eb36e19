/*
 * Holds a map's serialized tile layers and tile name table, and turns a tile position into a tile
 * image name. GetSmallResIndex reads one byte from the named layer, and GetImgNameByIdx uses that
 * byte as an index into m_tileRes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigMapNewHashData : ScriptableObject
{
    public string m_hashVersion;
    public int m_mapWidth;
    public int m_mapHeight;
    public List<string> m_tileRes;

    public byte[] m_showLayer;
    public byte[] m_resLayer;
    public byte[] m_markLayer;
    public byte[] m_bgLayer;
    /// <summary>
    /// Filled by the loaders from m_objResList after loading, keyed by tile id.
    /// </summary>
    public Dictionary<int, List<int[]>> m_dicObjLayer;
    public List<string> m_objResList = null;
    public string blank = "blank";

    public string GetImgName(string composeName, string layer, int x, int y)
    {
        int resIndex = GetSmallResIndex(composeName, layer, x, y);
        string imgName = GetImgNameByIdx(resIndex);
        return imgName;
    }

    public string GetImgNameByIdx(int resIndex)
    {
        // Indexes of -1 or past the end of m_tileRes give "blank" instead of throwing.
        if (resIndex == -1)
        {
            return blank;
        }
        if (m_tileRes.Count <= resIndex)
        {
            return blank;
        }

        return m_tileRes[resIndex];
    }

    public int GetSmallResIndex(string composeName, string layer, int x, int y)
    {
        // The row width comes from LoaderHelper, not m_mapWidth, so the loader type must match
        // this data; at width 512, tile (3, 2) is index 1027. An unrecognised layer name yields 0.
        int index = x + y * LoaderHelper.Instance.m_MapMaxX;
        int type = 0;
        if (layer == "mark")
        {
            type = m_markLayer[index];
        }
        else if (layer == "bgLayer")
        {
            type = m_bgLayer[index];
        }
        else if (layer == "showLayer")
        {
            type = m_showLayer[index];
        }
        else if (layer == "resLayer")
        {
            type = m_resLayer[index];
        } 
        return type;
    }
}
