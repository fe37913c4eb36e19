/*
 * Resolves localized UI text and loads the language table. SetStringsSource reads Text/{cfgName}
 * and then Text/UIStringsHash in callbacks. It decodes the first asset into a Lua table keyed by
 * uint hash and hands that table to FairyGUI's UIPackage.SetStringsSource and to Lua's
 * SetLanguage. GetLangByHashCode reads that table, so it returns an empty string until the load
 * callback has run. GetLangByName asks Lua's GetLang instead.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.Profiling;
using XLua;

public class UIFuncMgr : Singleton<UIFuncMgr>
{
    private LuaTable _languageMap;

    public string GetLangByHashCode(string hashCode)
    {
        if (hashCode == null)
            return "";

        // The parse result is ignored: a non-numeric code leaves nameHash at 0, which is then
        // looked up like any other key.
        uint.TryParse(hashCode, out uint nameHash);
        if (_languageMap == null)
        {
            Debug.LogError("_languageMap == null");
            return "";
        }
            

        var lang = _languageMap.Get<uint, string>(nameHash);
        // A missing entry falls back to the input text, so "12345" comes back unchanged.
        if (lang == null)
            return hashCode;

        return lang;
    }

    public string GetLangByName(string langId)
    {
        var lang = (string)LuaMgr.Instance.ObjectCallFunc("GetLang", langId, "");
        return lang;
    }

    public void SetStringsSource(string cfgName)
    { 
        ResFunc.ReadSimpleRes<TextAsset>(null, ResExtType.Bytes, $"Text/{cfgName}", null, (TextAsset obj, int reqID) => {
            
            if (obj == null)
            {
                Debug.LogError($"Text/{cfgName}不存在");
                return;
            }
            
            // The second read is nested, so both assets are present before the table is built.
            ResFunc.ReadSimpleRes<TextAsset>(null, ResExtType.Bytes, $"Text/UIStringsHash", null, (TextAsset obj2, int reqID2) => {

                if (obj2 == null)
                {
                    Debug.LogError("Text/UIStringsHash 不存在");
                    return;
                }

                Profiler.BeginSample("[Debug]UIFuncMgr.SetStringsSource Load TextUIStringsHash");
                
                var bytes = obj.bytes;
                var buffer = new ByteBuffer(bytes);
                // Layout is a ushort count followed by that many int hash and string pairs. The
                // int is cast to uint, so -1 becomes 4294967295.
                ushort count = buffer.ReadUshort();

                // A new table replaces the old one, so each call rebuilds the map from scratch.
                _languageMap = LuaMgr.Instance.CreateLuaTable();
                for (int i = 0; i < count; i++)
                {
                    uint hash = (uint)buffer.ReadInt();
                    string val = buffer.ReadString();
                    _languageMap.Set(hash, val);
                }
                UIPackage.SetStringsSource(obj2.bytes, _languageMap);
                LuaMgr.Instance.VoidCallFunc("SetLanguage", _languageMap);
                
                Profiler.EndSample();
            }, true);
            
        }, true);
        
    }
}
