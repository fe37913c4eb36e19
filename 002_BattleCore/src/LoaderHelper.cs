/*
 * A singleton, exposed to Lua through XLua, that routes tile queries to the map loader chosen by
 * m_LoaderType and holds the current map bounds. Setting m_LoaderType swaps the loader and the
 * bounds together, so it has to be assigned before any query is forwarded. The class also records
 * which loader types have been marked as read.
 */
using System.Collections.Generic;
using Assets.Script.Load;
using XLua;

[LuaCallCSharp]
public class LoaderHelper : Singleton<LoaderHelper>
{
    [LuaCallCSharp]
    public enum LoaderType
    {
        BigMap = 1,
        Emperor = 2,
    }

    private IMapLoader _IMapLoader;

    private LoaderType loaderType;
    public LoaderType m_LoaderType
    {
        get
        {
            return loaderType;
        }
        set
        {
            loaderType = value;
            // Created lazily here, so IsRead and SetRead rely on m_LoaderType having been set at
            // least once.
            if (m_ReadLoaders == null)
            {
                m_ReadLoaders = new Dictionary<LoaderType, bool>();
            }

            // A value outside these two cases changes only loaderType and keeps the previous
            // loader and bounds.
            switch (loaderType)
            {
                case LoaderType.BigMap:
                    _IMapLoader = ConfigManager.Instance.BigMap;
                    m_MapMaxX = 512;
                    m_MapMaxY = 512;
                    break;
                case LoaderType.Emperor:
                    _IMapLoader = ConfigManager.Instance.Emperor;
                    m_MapMaxX = 50;
                    m_MapMaxY = 50;
                    break;
            }
        }
    }

    /// <summary>
    /// NewbieMapLoader also overwrites this with its data's width when it loads.
    /// </summary>
    public int m_MapMaxX
    {
        get;
        set;
    }

    public int m_MapMaxY
    {
        get;
        set;
    }

    public Dictionary<LoaderType, bool> m_ReadLoaders
    {
        get;
        set;
    }

    public string GetTileImgName(string layer, UnityEngine.Vector2 pos)
    {
        return _IMapLoader.GetTileImgName(layer,pos);
    }

    public int GetMarkType(UnityEngine.Vector2 pos)
    {
        return _IMapLoader.GetMarkType(pos);
    }

    public int GetFlipType(UnityEngine.Vector2 pos)
    {
        return _IMapLoader.GetFlipType(pos);
    }

    public int GetMapType(string layer, UnityEngine.Vector2 pos)
    {
        return _IMapLoader.GetMapType(layer,pos);
    }

    public bool IsRead(LoaderType loaderType)
    {
       // Checks only whether the key exists; the stored bool is not read.
       return m_ReadLoaders.ContainsKey(loaderType);
    }

    public void SetRead(LoaderType loaderType)
    {
        m_ReadLoaders[loaderType] = true;
    }
}
