/*
 * Small general helpers: forwarding a system message to Lua, comparing version strings, taking the
 * last segment of a slash path, and joining array items for logging.
 */
using System;
using System.Text;
using XLua;

public class GameUtil
{
    public static void ShowSystemMsg(string langId, LuaTable langParams = null)
    {
        // The call goes to the Lua function "ShowSystemMsg" through the LuaMgr singleton, and a
        // null params table is passed on as is.
        Singleton<LuaMgr>.Instance.VoidCallFunc("ShowSystemMsg", langId, langParams);
    }

    // 检查版本更新
    // -1当前版本低于检查版本
    // 0当前版本等于检查版本
    // 1当前版本高于检查版本
    public static int CheckVersionNo(string curVer, string checkVer)
    {
        // System.Version throws on malformed strings, and unset parts compare as lower, so "1.2"
        // ranks below "1.2.0".
        Version nowVer = new Version(curVer);
        Version otherVer = new Version(checkVer);

        if (nowVer > otherVer)
        {
            return 1;
        }

        if (nowVer < otherVer)
        {
            return -1;
        }

        return 0;
    }

    public static string Path2FileName(string path)
    {
        // With no '/' the index is -1, so the whole string is returned. "a/b/c.png" gives "c.png".
        string fileName = path.Substring(path.LastIndexOf('/') + 1, path.Length - (path.LastIndexOf('/') + 1));
        return fileName;
    }

    public static string LogArray<T>(T[] objs)
    {
        StringBuilder sb = new StringBuilder();
        foreach (T t in objs)
        {
            // Every item is followed by a comma, so {1,2} gives "1,2,".
            sb.Append(t.ToString());
            sb.Append(',');
        }
        return sb.ToString();
    }
}
