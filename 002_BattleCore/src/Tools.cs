using System.IO;
using UnityEngine;
using XLua;

/// <summary>
/// Where require finds the game's Lua scripts.
/// </summary>
public static class Tools
{
    /// <summary>
    /// In bundle mode the path names the script bundles ("/lua/" gives lua/external and
    /// lua/&lt;folder&gt;, see LuaLoaderMgr); otherwise it is a folder under Application.dataPath
    /// holding &lt;module path&gt;.lua files.
    /// </summary>
    public static void AddSearchPath(LuaEnv luaEnv, string path)
    {
        luaEnv.AddLoader((ref string filepath) =>
        {
            if (ElsaNo.ResMgr.IS_AB_MODE)
            {
                return Singleton<LuaLoaderMgr>.Instance.LoadLua(path.Trim('/'), ref filepath);
            }
            string file = Application.dataPath + path + filepath.Replace('.', '/') + ".lua";
            if (!File.Exists(file))
            {
                return null;
            }
            filepath = file;
            return File.ReadAllBytes(file);
        });
    }

    public static void Require(LuaEnv luaEnv, string name)
    {
        luaEnv.DoString("require '" + name + "'", name);
    }
}
