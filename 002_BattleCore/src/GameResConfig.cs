/*
 * Holds Lua path and package name constants, and builds the persistent data directory by appending
 * a fixed subfolder, with no trailing slash, to Application.persistentDataPath.
 */
using UnityEngine;

public class GameResConfig
{
    public const string ConfigPath = "/_LuaScripts";
    public const string LuaPath = "";
    public const string InitPkg = "initpkg";
    public const string LuaFilesPath = "lua";

    /// <summary>
    /// 持久化路径
    /// </summary>
    /// <returns></returns>
    public static string GetPersistentDataPath()
    {
        return Application.persistentDataPath + "/ixtenor";
    }
}
