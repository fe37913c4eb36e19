using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Lua script bundles that require has opened, by their file path, so that the scripts of
/// one folder (and the config tables LuaConfigParser reads) come from one loaded bundle.
/// </summary>
public class LuaLoaderMgr : Singleton<LuaLoaderMgr>
{
    private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// The bundle opened from path, unless it has since been unloaded.
    /// </summary>
    public bool TryGetAssetBundle(string path, out AssetBundle bundle)
    {
        if (_bundles.TryGetValue(path, out bundle) && bundle != null)
        {
            return true;
        }
        _bundles.Remove(path);
        bundle = null;
        return false;
    }

    /// <summary>
    /// The script of a module name ("GameStart", "Game.Login" or "Game/Login"): a name without a
    /// folder lives in the bundle "&lt;prefix&gt;/external", any other in
    /// "&lt;prefix&gt;/&lt;first folder&gt;", as the asset whose name ends with the lower-case
    /// module path and ".lua". Null when there is no such script.
    /// </summary>
    public byte[] LoadLua(string prefix, ref string name)
    {
        string fileName = name.Replace('.', '/').ToLower() + ".lua";
        int index = fileName.IndexOf('/');
        string bundleName = prefix + "/" + (index == -1 ? "external" : fileName.Substring(0, index));
        string path = ResFunc.AssetBundleName2FilePath(bundleName);
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        AssetBundle bundle;
        if (!TryGetAssetBundle(path, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(path);
            if (bundle == null)
            {
                return null;
            }
            _bundles[path] = bundle;
        }

        foreach (string asset in bundle.GetAllAssetNames())
        {
            if (asset == fileName || asset.EndsWith("/" + fileName))
            {
                name = asset;
                return bundle.LoadAsset<TextAsset>(asset).bytes;
            }
        }
        return null;
    }
}
