/*
 * Holds global settings for resource loading and builds platform-specific paths from Unity's
 * Application data. DataPath picks the folder for game data: persistentDataPath on mobile, an
 * editor folder chosen by whether asset-bundle downloading is on, and otherwise a folder named
 * after the product. AppContentPath gives the URL of the packaged read-only content.
 * GetVersionFileFullPath joins DataPath with the platform folder from GetManifestName.
 */
using System;
using UnityEngine;

public class AESettings
{
    public const string _abSuffix = "";

    public const string defaultPkg = "default.zip";

    public static bool UseLocalResources = true;
	
	public static bool VersionCheck = false;

    public static bool UncompressDefaultPkg = true;

    public static string m_sUpdateServerURL = "http://203.0.113.1:8080/";

    public static string m_sUpdateServerURL2 = "http://203.0.113.2:8080/";

    public static string ScriptVersion = "1";

    static bool _assetBundleMgrDownloadAB = false;
    /// <summary>
    /// Always false while UseLocalResources is true; otherwise it reports the private flag, which
    /// starts false.
    /// </summary>
    public static bool m_AssetBundleMgrDownloadAB
    {
        get
        {
            if (UseLocalResources)
                return false;

            return _assetBundleMgrDownloadAB;
        }
    }

    public static string DataPath
    {
        get 
        {
            // Lower-cased product name, e.g. a product "MyGame" gives "c:/mygame/" in the final
            // desktop fallback.
            string name = Application.productName.ToLower();
            if (Application.isMobilePlatform)
                return Application.persistentDataPath + "/";

            if (Application.isEditor)
                if (m_AssetBundleMgrDownloadAB)
                    return Application.dataPath.Replace("/Assets", "") + "/DownLoad/";
                else
                    return Application.dataPath + "/assetBundles/default/";
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                // Keeps dataPath up to and including its last slash, then appends the product-name
                // folder.
                int i = Application.dataPath.LastIndexOf('/');
                return Application.dataPath.Substring(0, i + 1) + name + "/";
            }
            else
                return "c:/" + name + "/";
        }
    }
    
    public static string AppContentPath()
    {
        string path = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                path = "jar:file://" + Application.dataPath + "!/assets/";
                break;
            case RuntimePlatform.IPhonePlayer:
                path = "file://" + Application.dataPath + "/Raw/";
                break;
            default:
                path = "file://" + Application.dataPath + "/StreamingAssets/";
                break;
        }
        return path;
    }

    public static string GetManifestName()
    {
        string platform = String.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                platform = "android";
                break;
            case RuntimePlatform.IPhonePlayer:
                platform = "ios";
                break;
            // Every platform other than iOS, the editor and desktop included, reports "android".
            default:
                platform = "android";
                break;
        }

        return platform;
    }

    public static string GetVersionFileFullPath()
    {
        // E.g. on Android this gives persistentDataPath + "/android/version.txt".
        return AESettings.DataPath + AESettings.GetManifestName() + "/version.txt";
    }
}
