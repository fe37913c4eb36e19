/*
 * Routes resource, UI-package and scene requests to the shared ResMgr singleton, choosing between
 * asset-bundle loading and a file-path loading route according to ResMgr.IS_AB_MODE. In bundle
 * mode, names are lowercased through a cache. Otherwise GetBundleName turns a bundle and asset
 * name into a file path with an extension picked from the resource type. Synchronous reads of
 * Bytes, Scriptable and Text resources release their bundle straight after loading. FairyGUI
 * packages are counted per package name: ReadUI raises the count on every call and UnloadUI lowers
 * it, removing the package and its bundle when it reaches zero. The ForLua methods adapt Lua
 * delegate types to the generic readers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResFunc {
    /// <summary>
    /// Looked up on each access rather than stored, so every call goes to whatever instance the
    /// singleton holds at that moment.
    /// </summary>
    private static ElsaNo.ResMgr resMgr{
        get{
            return MonoBehaviourSingleton<ElsaNo.ResMgr>.Instance; 
        }
    }

    /// <summary>
    /// Package name to the number of ReadUI calls not yet matched by UnloadUI; the count rises even
    /// when the package was already loaded.
    /// </summary>
    private static Dictionary <string, int> _uiPackageRefCounts = new Dictionary<string, int> ();
    /// <summary>
    /// Original bundle name to its lowercase form; entries are added here and never removed.
    /// </summary>
    private static Dictionary <string, string> _bundleNameCaches = new Dictionary<string, string> ();

    /// <summary>
    /// Returns the request id produced by ResMgr, after the name has been resolved for the current
    /// mode.
    /// </summary>
    public static int ReadSimpleResSync<T> (object lifeRef, ResExtType resType, string bundleName, string assetName, Action<T, int> onReadFinished, bool requestIns = true) where T : UnityEngine.Object {
        bundleName = GetBundleName (resType, bundleName, assetName);
        int reqId = ReadAssetSync<T> (lifeRef, bundleName, assetName, onReadFinished, requestIns);

        // For data-like types only, the bundle is unloaded via UnloadBundleOnly once the
        // synchronous read has returned; this call also runs outside bundle mode, where bundleName
        // is a file path.
        if(resType == ResExtType.Bytes || resType == ResExtType.Scriptable || resType == ResExtType.Text){
            resMgr.UnloadBundleOnly(bundleName);
        }

        return reqId;
    }

    public static int ReadSimpleRes<T> (object lifeRef, ResExtType resType, string bundleName, string assetName, Action<T, int> onReadFinished, bool requestIns = true) where T : UnityEngine.Object {
        bundleName = GetBundleName (resType, bundleName, assetName);
        // The wrapper invokes the callback with ?., so a null onReadFinished is tolerated on this
        // path.
        return ReadAsset<T> (lifeRef, bundleName, assetName, (T asset, int args) => {
            onReadFinished?.Invoke(asset, args);
        }, requestIns);
    }

    static int ReadAssetSync<T> (object lifeRef, string bundleName, string assetName, Action<T, int> onReadFinished, bool requestIns) where T : UnityEngine.Object {
        int reqId;
        // The file-path route receives only bundleName, which GetBundleName has already turned
        // into a full path including the asset name, and the true flag marks the load as
        // synchronous (ReadAsset passes false).
        if(ElsaNo.ResMgr.IS_AB_MODE) {
            reqId = resMgr.ReadSync<T> (lifeRef, bundleName, assetName, onReadFinished, requestIns);
        }else {
            reqId = resMgr.ResModeLoad_EditorOnly<T> (lifeRef, bundleName, onReadFinished, true, requestIns);
        }
        return reqId;
    }

    static void ReadAssetArraySync<T> (object lifeRef, string bundleName, Action<T[]> onReadFinished) where T : UnityEngine.Object {
        if(ElsaNo.ResMgr.IS_AB_MODE) {
            // The bundle reader hands back a plain Object[], so it is converted before reaching
            // the typed callback.
            resMgr.ReadArraySync<T> (lifeRef, bundleName, (UnityEngine.Object[] assets) => {
                HandleObjectArray2GenericityArray<T>(assets, onReadFinished);
            });
        }else {
            resMgr.ResModeLoadArray_EditorOnly<T> (lifeRef, bundleName, onReadFinished);
        }
    }

    static int ReadAsset<T> (object lifeRef, string bundleName, string assetName, Action<T, int> onReadFinished, bool requestIns) where T : UnityEngine.Object {
        int reqId;
        if(ElsaNo.ResMgr.IS_AB_MODE) {
            reqId = resMgr.Read<T> (lifeRef, bundleName, assetName, onReadFinished, requestIns);
        }else {
            reqId = resMgr.ResModeLoad_EditorOnly<T> (lifeRef, bundleName, onReadFinished, false, requestIns);
        }
        return reqId;
    }

    static void ReadAssetArray<T> (object lifeRef, string bundleName, Action<T[]> onReadFinished) where T : UnityEngine.Object {
        if(ElsaNo.ResMgr.IS_AB_MODE) {
            resMgr.ReadArray<T> (lifeRef, bundleName, (UnityEngine.Object[] assets) => {
                HandleObjectArray2GenericityArray(assets, onReadFinished);
            });
        }else {
            resMgr.ResModeLoadArray_EditorOnly<T> (lifeRef, bundleName, onReadFinished);
        }
    }

    static void ReadBundle (object lifeRef, string bundleName, Action<AssetBundle> onReadFinished, bool isSync) {
        resMgr.ReadBundle (lifeRef, bundleName, onReadFinished, isSync);
    }

    /// <summary>
    /// Uses an 'as' cast, so elements of another type become null but keep their positions; for
    /// example, Sprite, Texture2D, Sprite read as Sprite gives [sprite, null, sprite].
    /// </summary>
    static void HandleObjectArray2GenericityArray<T> (UnityEngine.Object[] assets, Action<T[]> onReadFinished) where T : UnityEngine.Object {
        T[] result = new T[assets.Length];
        for (int i = 0; i < assets.Length; i++) {
            result[i] = assets[i] as T;
        }
        if (onReadFinished != null) {
            onReadFinished (result);
        }
    }

    static string GetBundleName (ResExtType resType, string bundleName, string assetName) {
        string resExt = GetResExtension (resType);
        string retBundle = string.Empty;

        // The path is built only outside bundle mode and for a known extension. Example:
        // "Art/UI/Icon", "btn" as Texture gives "Assets/Art/UI/Icon/btn.png", and with no
        // assetName it gives "Assets/Art/UI/Icon.png". Other names are prefixed with
        // BundleUtility.AssetsRoot instead.
        if(!ElsaNo.ResMgr.IS_AB_MODE &&  !string.IsNullOrEmpty (resExt)){
            if(bundleName.StartsWith("Art/")){
                if(string.IsNullOrEmpty(assetName)){
                    retBundle = string.Format ("Assets/{0}{1}", bundleName, resExt);
                }else{
                    retBundle = string.Format ("Assets/{0}/{1}{2}", bundleName, assetName, resExt); 
                }
            }else{
                if(string.IsNullOrEmpty(assetName)){
                    retBundle = string.Format ("{0}/{1}{2}", ElsaNo.BundleUtility.AssetsRoot, bundleName, resExt); 
                }else{
                    retBundle = string.Format ("{0}/{1}/{2}{3}", ElsaNo.BundleUtility.AssetsRoot, bundleName, assetName, resExt); 
                }
            }
        }else{
            // In bundle mode, or when the type has no extension, assetName plays no part and only
            // the lowercased bundle name is returned.
            retBundle = GetBundleNameLowerCache (bundleName);
        }

        return retBundle;
    }

    [XLua.CSharpCallLua]
    public delegate void LoadPrefabDoneHandler (GameObject obj, int reqId);
    /// <summary>
    /// The lambda adapts the Lua-bindable delegate type to the Action that ReadSimpleRes expects.
    /// </summary>
    public static int ReadPrefabForLua (object lifeRef, string bundleName, string assetName, LoadPrefabDoneHandler onReadFinished) {
        return ReadSimpleRes <GameObject> (lifeRef, ResExtType.Prefab, bundleName, assetName, (GameObject asset, int rId) => {
            onReadFinished (asset, rId);
        });
    }

    public static int ReadPrefabSyncForLua (object lifeRef, string bundleName, string assetName, Action<GameObject, int> onReadFinished) {
        return ReadSimpleResSync <GameObject>(lifeRef, ResExtType.Prefab, bundleName, assetName, onReadFinished);
    }

    public static int ReadTextureForLua (object lifeRef, string bundleName, string assetName, Action<Texture2D, int> onReadFinished) {
        return ReadSimpleRes < Texture2D > (lifeRef, ResExtType.Texture, bundleName, assetName, onReadFinished);
    }

    public static int ReadMatrialForLua (object lifeRef, string bundleName, string assetName, Action<Material, int> onReadFinished) {
        return ReadSimpleRes<Material> (lifeRef, ResExtType.Matrial, bundleName, assetName, onReadFinished);
    }

    public static int ReadShaderForLua (object lifeRef, string bundleName, string assetName, Action<Shader, int> onReadFinished) {
        return ReadSimpleRes<Shader> (lifeRef, ResExtType.Shader, bundleName, assetName, onReadFinished);
    }

    public static int ReadTextAssetForLua (object lifeRef, ResExtType resType, string bundleName, string assetName, Action<TextAsset, int> onReadFinished) {
        return ReadSimpleRes < TextAsset > (lifeRef, resType, bundleName, assetName, onReadFinished);
    }
    [XLua.CSharpCallLua]
    public delegate void LoadTextAssetDoneHandler (TextAsset txt, int reqId);
    public static int ReadTextAssetSyncForLua (object lifeRef, ResExtType resType, string bundleName, string assetName, LoadTextAssetDoneHandler onReadFinished) {
        // Resolves with ResExtType.Text whatever resType is passed, so outside bundle mode the
        // path ends in ".txt" and the bundle is released after the read.
        return ReadSimpleResSync <TextAsset> (lifeRef, ResExtType.Text, bundleName, assetName, (TextAsset asset, int rId) => {
            onReadFinished (asset, rId);
        });
    }

    /// <summary>
    /// Lowercased only in bundle mode, to match the names that the readers pass to ResMgr.
    /// </summary>
    public static void AddLifeRef (object lifeRef, string bundleName) {
        if(ElsaNo.ResMgr.IS_AB_MODE) {
            bundleName = GetBundleNameLowerCache (bundleName);
        }
        resMgr.AddLifeRef (lifeRef, bundleName);
    }

    public static string AssetBundleName2FilePath (string resName) {
        string filePath = resMgr.AssetBundleName2FilePath (resName);
        return filePath;
    }

    /// <summary>
    /// Same name rule as AddLifeRef; isForce is passed straight through to ResMgr.
    /// </summary>
    public static void UnloadBundleOnly (string bundleName, bool isForce = false) {
        if(ElsaNo.ResMgr.IS_AB_MODE) {
            bundleName = GetBundleNameLowerCache (bundleName);
        }
        resMgr.UnloadBundleOnly (bundleName, isForce);
    }

    public static void ReadSprites (object lifeRef, string bundleName, Action<Sprite[]> onReadFinished, bool isSync = false) {
        // Outside bundle mode the sprite sheet is addressed as AssetsRoot combined with the name
        // plus ".png", ignoring GetBundleName.
        if(!ElsaNo.ResMgr.IS_AB_MODE) {
            bundleName = System.IO.Path.Combine (ElsaNo.BundleUtility.AssetsRoot, bundleName + ".png");
        }else {
            bundleName = GetBundleNameLowerCache (bundleName);
        }

        if(isSync) {
            ReadAssetArraySync<Sprite> (lifeRef, bundleName, onReadFinished);
        }else {
            ReadAssetArray<Sprite> (lifeRef, bundleName, onReadFinished);
        }
    }

    /// <summary>
    /// Loads packages one after another: each completion callback starts the next. With three
    /// configs, index 0 loads, then idx becomes 1 and 2, and at 3 onAllReadFinished fires. uiCfgs
    /// must hold at least one entry because index 0 is read directly.
    /// </summary>
    public static void ReadUIList (ElsaNo.UICfg[] uiCfgs, Action onAllReadFinished) {
        int idx = 0;
        ReadUI (uiCfgs[0].pkg, uiCfgs[0].path, () => {
            HandleUIListReadFinished (uiCfgs, ++idx, onAllReadFinished);
        }, true);
    }

    /// <summary>
    /// idx is the position to load next; reaching Length ends the chain.
    /// </summary>
    static void HandleUIListReadFinished (ElsaNo.UICfg[] uiCfgs, int idx, Action onAllReadFinished) {
        if(idx < uiCfgs.Length) {
            ReadUI (uiCfgs[idx].pkg, uiCfgs[idx].path, () => {
                HandleUIListReadFinished (uiCfgs, ++idx, onAllReadFinished);
            }, true);
        }else {
            if (onAllReadFinished != null) {
                onAllReadFinished ();
            }
        }
    }

    /// <summary>
    /// Every call raises the count before checking whether the package is loaded, so each ReadUI
    /// needs a matching UnloadUI for the bundle to be released.
    /// </summary>
    public static void ReadUI (string pkgName, string bundleName, Action onReadFinished = null, bool isSync = false) {
        if (!_uiPackageRefCounts.ContainsKey (pkgName)) {
            _uiPackageRefCounts[pkgName] = 0;
        }
        _uiPackageRefCounts[pkgName] += 1;

        // Looks the package up by id (the bundle name) first and then by package name; a hit
        // either way completes at once without touching bundles.
        FairyGUI.UIPackage curPackage = FairyGUI.UIPackage.GetById (bundleName);
        if (curPackage == null) {
            curPackage = FairyGUI.UIPackage.GetByName (pkgName);
            if (curPackage != null) {
                if (onReadFinished != null) {
                    onReadFinished ();
                }
                return;
            }
        } else {
            if (onReadFinished != null) {
                onReadFinished ();
            }
            return;
        }

        if(ElsaNo.ResMgr.IS_AB_MODE) {
            bundleName = GetBundleNameLowerCache(bundleName);
            // Passes resMgr itself as lifeRef rather than a caller-supplied object; the callback
            // runs synchronously or later depending on isSync.
            ReadBundle (resMgr, bundleName, (AssetBundle ab) => {
                if (ab == null) {
                    Debug.LogWarning (string.Format ("{0} 加载AB失败，AB为nil", bundleName));
                }
                FairyGUI.UIPackage.AddPackage (ab);
                if (onReadFinished != null) {
                    onReadFinished ();
                }
            }, isSync);
        }else {
            // Outside bundle mode no package is added here; the caller is only notified.
            if(onReadFinished != null) {
                onReadFinished ();
            }
        }
    }

    /// <summary>
    /// The count is clamped at zero. For example, after two ReadUI calls the first UnloadUI leaves
    /// 1 and does nothing, and the second reaches 0 and unloads. A name never counted only logs a
    /// warning.
    /// </summary>
    public static void UnloadUI (string pkgName, string bundleName) {
        bool unloadBundle = false;
        if (_uiPackageRefCounts.ContainsKey (pkgName)) {
            int count = _uiPackageRefCounts[pkgName] - 1;
            count = Mathf.Max (0, count);
            unloadBundle = (count == 0);
            _uiPackageRefCounts[pkgName] = count;
        }else {
            Debugger.LogWarning(string.Format("Unload target ui is not exist : {0}", pkgName));
        }

        if (unloadBundle) {
            // Removal uses the registered id when the package is found by bundle name, and
            // otherwise the package name.
            FairyGUI.UIPackage target = FairyGUI.UIPackage.GetById (bundleName);
            if(target == null) {
                FairyGUI.UIPackage.RemovePackage (pkgName);
            }else {
                FairyGUI.UIPackage.RemovePackage (target.id);
            }

            if(ElsaNo.ResMgr.IS_AB_MODE) {
                    bundleName = GetBundleNameLowerCache(bundleName);
            }
            // The bundle is unloaded in both modes; the name is lowercased only in bundle mode.
            resMgr.UnloadBundleOnly(bundleName);
        }
    }

    public delegate void LoadProgressHandler(float progress);
    public delegate void LoadSceneCompleteHandler(ElsaNo.LoadState status);
    /// <summary>
    /// Forwards directly to ResMgr; progress and completion arrive through the two handlers, and
    /// mode defaults to replacing the current scene.
    /// </summary>
    public static void ReadScene (string sceneName, LoadProgressHandler progressHandler = null, LoadSceneCompleteHandler completeHandler = null, UnityEngine.SceneManagement.LoadSceneMode mode = UnityEngine.SceneManagement.LoadSceneMode.Single) {
        resMgr.ReadScene (sceneName, progressHandler, completeHandler, mode);
    }

    /// <summary>
    /// Caches the lowercase form per input string; for example, "UI/Main" maps to "ui/main" and
    /// later calls reuse the stored value.
    /// </summary>
    static string GetBundleNameLowerCache (string bundleName) {
        string retStr; 
        if(_bundleNameCaches.ContainsKey(bundleName)) {
            retStr = _bundleNameCaches[bundleName];
        }else{
            retStr = bundleName.ToLower();
            _bundleNameCaches[bundleName] = retStr;
        }
        return retStr;
    }

    /// <summary>
    /// Types without a case return an empty string, which makes GetBundleName fall back to the
    /// lowercased bundle name.
    /// </summary>
    static string GetResExtension (ResExtType resType) {
        string resExt = string.Empty;
        switch (resType) {
            case ResExtType.Prefab: {
                    resExt = ".prefab";
                }
                break;
            case ResExtType.Texture: {
                    resExt = ".png";
                }
                break;
            case ResExtType.Matrial: {
                    resExt = ".mat";
                }
                break;
            case ResExtType.Scriptable: {
                    resExt = ".asset";
                }
                break;
            case ResExtType.Shader: {
                    resExt = ".shader";
                }
                break;
            case ResExtType.LightMap: {
                    resExt = ".exr";
                }
                break;
            case ResExtType.Text: {
                    resExt = ".txt";
                }
                break;
            case ResExtType.Xml: {
                    resExt = ".xml";
                }
                break;
            case ResExtType.Bytes: {
                    resExt = ".bytes";
                }
                break;
            case ResExtType.AnimationClip: {
                    resExt = ".anim";
                }
                break;
            case ResExtType.Font: {
                    resExt = ".ttf";
                }
                break;
            case ResExtType.VideoClip: {
                    resExt = ".mp4";
                }
                break;
            case ResExtType.AudioClip: {
                    resExt = ".mp3";
                }
                break;
            case ResExtType.AudioClipOgg: {
                    resExt = ".ogg";
                }
                break;
            case ResExtType.AudioClipWav: {
                    resExt = ".wav";
                }
                break;
            default: {
                    break;
                }
        }
        return resExt;
    }

    public static void UnloadAsset (UnityEngine.Object asset) {
        // Goes straight to Unity's Resources.UnloadAsset, bypassing ResMgr and its life
        // references.
        Resources.UnloadAsset (asset);
    }

    public static void UnloadUnUseResources () {
        // Uses the singleton instance directly; this is the same object the resMgr property
        // returns.
        MonoBehaviourSingleton<ElsaNo.ResMgr>.Instance.ImmediatelyUnload ();
    }
}
