/*
 * Drives the startup version check that runs before the resource update: it waits briefly,
 * registers itself as the callback target of UpdateMgr, and checks that the network is reachable.
 * In asset-bundle mode it reads the bundled app config, reads the local resource version file,
 * then fetches the server JSON and picks the first platform entry whose app range accepts the
 * local app version. That entry fills the shared BundleUpdate version fields and CurServerAddress.
 * Any stop along the way shows a message box instead of continuing. Otherwise
 * UpdateMgr.CheckAndUpdate runs, and its progress, message and result callbacks are turned into
 * game events or popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using GameFramework.EventSystem;
using LitJson;
using ElsaNo;
using UnityEngine;

public class GameResMgr : MonoBehaviourSingleton<GameResMgr>, UpdateCallBackInterface
{
    private string _downloadURL;
    /// <summary>
    /// Static so other code can read it after startup; it is replaced by each server-JSON entry
    /// examined, not only by the matching one.
    /// </summary>
    public static ServerAddress[] CurServerAddress;
    /// <summary>
    /// Cached by GetAppConfigJson, so the Resources load happens at most once.
    /// </summary>
    private Dictionary<string, object> _appConfigJson;
    /// <summary>
    /// Set only when a server entry's appRange accepts the local app version; RealStart reads it
    /// after GetServerAppVersion has finished.
    /// </summary>
    private bool _isMatch = false;
    private string _jsonPath = "";
    /// <summary>
    /// Set together with _error by GetServerAppVersion, so RealStart can show the reason after the
    /// nested coroutine returns.
    /// </summary>
    private bool _hasError=false;
    private string _error="";
    

    [Serializable]
    public class ServerAddress
    {
        public string Name;
        public string IP;

        public ServerAddress(string strName, string strIP)
        {
            Name = strName;

            IP = strIP;
        }
    }

    public void StartUp()
    {
        StartCoroutine(RealStart());
    }

    public IEnumerator RealStart()
    {
        yield return new WaitForSeconds(0.07f);
        // Registers this object as the UpdateCallBackInterface, so UpdateMgr reports back through
        // OnProgress, OnMessage, OnUpdateSuccess and OnUpdateFailed.
        MonoBehaviourSingleton<UpdateMgr>.Instance.Init(this);


        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Retry restarts the whole startup sequence from the short wait.
            EventCallback0 cb = delegate
            {
                StopCoroutine(RealStart());
                StartCoroutine(RealStart());
            };
            Singleton<UIMgr>.Instance.ShowUI(UIName.MessageBoxPanel, 
                Singleton<InitLang>.Instance.Lang(LangStr.NetError), 
                Singleton<InitLang>.Instance.Lang(LangStr.NetNotReachable),
                Singleton<InitLang>.Instance.Lang(LangStr.Retry),  
                Singleton<InitLang>.Instance.Lang(LangStr.Quit), 
                cb,
                new EventCallback0(delegate
                {
                    Application.Quit();
                }));


            // Ends startup here; nothing further runs until the user picks Retry or Quit.
            yield break;
        }


        if (!System.IO.Directory.Exists(BundleUtility.LocalAssetBundlePath))
        {
            // The local bundle folder must exist before anything reads or writes version or bundle
            // files there.
            System.IO.Directory.CreateDirectory(BundleUtility.LocalAssetBundlePath);
        }

        // Defaults used when no version information is found; outside asset-bundle mode both stay
        // at this value when CheckAndUpdate runs.
        BundleUpdate.localAppVer = "0.0.0.0";
        BundleUpdate.localResVer = "0.0.0.0";

        if (ResMgr.IS_AB_MODE)
        {
            // The config must provide "v" (local app version) and "json" (server JSON address); a
            // missing key throws here.
            _appConfigJson = GetAppConfigJson();
            BundleUpdate.localAppVer = _appConfigJson["v"].ToString();
            _jsonPath = _appConfigJson["json"].ToString();

            Debugger.Log("本地app版本:" + BundleUpdate.localAppVer +"json :"+_jsonPath);
            // The local resource version is read before the server request, so both versions are
            // known before the match result is checked.
            yield return StartCoroutine(GetLocalResVersion());
            yield return StartCoroutine(GetServerAppVersion());
            if (_hasError)
            {
                Debugger.LogWarning("请求服务器版本信息出错:"+_error);
                Singleton<UIMgr>.Instance.ShowUI(UIName.MessageBoxPanel, 
                    Singleton<InitLang>.Instance.Lang(LangStr.NetError), 
                    _error,
                    Singleton<InitLang>.Instance.Lang(LangStr.Ok), "", new EventCallback0(delegate
                    {
                        Application.Quit();
                    }), null); 
             yield break;
            }
            
            // A false result also covers the case where no key matched the platform, so the user
            // is asked to install a newer app.
            if (!_isMatch)
            {
                Debug.LogWarning("版本过低,请到appstore下载最新版本!");
                Singleton<UIMgr>.Instance.ShowUI(UIName.MessageBoxPanel, 
                    Singleton<InitLang>.Instance.Lang(LangStr.AppVerError), 
                    Singleton<InitLang>.Instance.Lang(LangStr.DownloadNew), 
                    Singleton<InitLang>.Instance.Lang(LangStr.Ok), "", new EventCallback0(delegate
                    {
                        // The tick count is added as a query parameter so a cached page is not
                        // served, for example "url?t=638..."; the app then quits.
                        _downloadURL = string.Format("{0}?t={1}", _downloadURL, DateTime.Now.Ticks);
                        Debug.Log("下载APP:" + _downloadURL);
                        Application.OpenURL(_downloadURL);
                        Application.Quit();
                    }), null); 
                
                
                yield break;
            }
        }

        // Reached only when there is no error and the app version matches, or when not in
        // asset-bundle mode.
        MonoBehaviourSingleton<UpdateMgr>.Instance.CheckAndUpdate();
    }

    private void OpenURL()
    {
    }

    IEnumerator GetLocalResVersion()
    {
        string resVersionFilePath = System.IO.Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.VersionFileName);
        if (System.IO.File.Exists(resVersionFilePath))
        {

            var versionBytes = System.IO.File.ReadAllBytes(resVersionFilePath);
            // Only a successful parse writes the version; on failure the coroutine ends before
            // UpdateLocalResVer is raised.
            if (!BundleUtility.ResolveDecryptedVersionData(versionBytes, out BundleUpdate.localResVer, out var error))
            {
                Debug.LogWarning("本地资源解析失败:" + error);
                yield break;
            }

            Debug.Log("本地资源版本号" + BundleUpdate.localResVer);
        }
        else
        {
            // A missing file means nothing has been downloaded yet, so the lowest version is used.
            BundleUpdate.localResVer = "0.0.0.0";
        }

        Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.UpdateLocalResVer);
    }

    public IEnumerator GetServerAppVersion()
    {
        // The tick query keeps HTTP caches from returning an old server.json.
        _jsonPath = string.Format("{0}?t={1}", _jsonPath, DateTime.Now.Ticks);
        Debug.LogFormat("Req server.json url:{0}", _jsonPath);
        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(_jsonPath);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debugger.LogWarning(www.error + _jsonPath);
            _error = www.error;
            _hasError = true;
            yield break;
        }

        Dictionary<string, object> jsonResult = MiniJSON.Json.Deserialize(www.downloadHandler.text) as Dictionary<string, object>;
        if (jsonResult == null)
        {
            Debugger.LogWarning("server.json parse failed:" + _jsonPath);
            _error = Singleton<InitLang>.Instance.Lang(LangStr.GetServerInfoError);
            _hasError = true;
            yield break;
        }
        foreach (var j in jsonResult)
        {
            // Keys are matched by a case-insensitive substring, so a key such as "Android_release"
            // is selected when the platform name is "android".
            if (j.Key.ToLower().Contains(BundleUtility.GetPlatformName().ToLower()))
            {
                List<object> versionJson = j.Value as List<object>;
                // Entries are tried in order. With entries A and B where only B's appRange accepts
                // the local version, A's download URL and server list are written first and then
                // overwritten by B's, and B is used. When nothing matches, the last entry's URL is
                // kept for the download prompt.
                for (int i = 0; i < versionJson.Count; i++)
                {
                    Dictionary<string, object> verJson = versionJson[i] as Dictionary<string, object>;
                    _downloadURL = Convert.ToString(verJson["download"]);
                    List<object> serverAddress = verJson["serverAddress"] as List<object>;
                    CurServerAddress=new ServerAddress[serverAddress.Count];
                    for (int j1 = 0; j1 < serverAddress.Count; j1++)
                    {
                        Dictionary<string, object> serJson = serverAddress[j1] as Dictionary<string, object>;
                        CurServerAddress[j1]=new ServerAddress(Convert.ToString(serJson["name"]),Convert.ToString(serJson["ip"]));
                    }
                    if (VersionUtils.validateVersion(BundleUpdate.localAppVer, Convert.ToString(verJson["appRange"])))
                    {   
                        _isMatch = true;
                        BundleUpdate.Init(Convert.ToString(verJson["patch"]));
                        BundleUpdate.serverResVer = Convert.ToString(verJson["resVer"]);
                        BundleUpdate.serverAppVer = Convert.ToString(verJson["appVer"]);

                        Debugger.Log("服务器App版本:" + BundleUpdate.serverAppVer);
                        Debugger.Log("服务器资源版本:" + BundleUpdate.serverResVer);
                        Debugger.Log("资源更新地址:" + Convert.ToString(verJson["patch"]));

                        // Stops at the first match, so later entries and keys are never examined.
                        yield break;
                    }
                }
            }
        }
    }

    public void OnUpdateFailed()
    {
        Debugger.Log("OnUpdateFailed");
    }

    public void OnUpdateSuccess()
    {
        // UpdateMgr is disposed first; game initialisation then runs only if a ResMgr instance
        // exists.
        MonoBehaviourSingleton<UpdateMgr>.Instance.Dispose();
        if (MonoBehaviourSingleton<ResMgr>.Instance != null)
        {
            MonoBehaviourSingleton<ResMgr>.Instance.InitMgr();
            MonoBehaviourSingleton<ResMgr>.Instance.ShaderPreloadWarmup();

            // StartGameInit is raised before CompleteVerUpdate, so listeners of the second event
            // see an initialised game.
            Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.StartGameInit);
            Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.CompleteVerUpdate);
        }
    }

    public void OnProgress(float progress)
    {
        Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.UpdateProgressValue, progress);
    }

    public void OnMessage(string msg,bool log=true)
    {
        if(log)
            Debug.Log(msg);
        Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.UpdateProgressTxt, msg);
    }

    /// <summary>
    /// Wraps each PopupDelegate into a FairyGUI EventCallback0; a null delegate stays null, so that
    /// button gets no handler.
    /// </summary>
    public void OnPopUpMessageBoxTwo(string title, string msg, string txtOk, string txtCancle, PopupDelegate okCallback,
        PopupDelegate cancleCallback)
    {
        EventCallback0 okClick = null;
        if (okCallback != null)
        {
            okClick = () => { okCallback(); };
        }

        EventCallback0 cancleClick = null;
        if (cancleCallback != null)
        {
            cancleClick = () => { cancleCallback(); };
        }

        Singleton<UIMgr>.Instance
            .ShowUI(UIName.MessageBoxPanel, title, msg, txtOk, txtCancle, okClick,
                cancleClick);
    }

    public void OnPopUpMessageBox(string title, string msg, string txtOk, PopupDelegate okCallback)
    {
        EventCallback0 okClick = null;
        if (okCallback != null)
        {
            okClick = () => { okCallback(); };
        }

        Singleton<UIMgr>.Instance
            .ShowUI(UIName.MessageBoxPanel, title, msg, txtOk, string.Empty, okClick, null);
    }

    public Dictionary<string, object> GetAppConfigJson()
    {
        if (_appConfigJson != null)
        {
            return _appConfigJson;
        }
        TextAsset textAsset = Resources.Load<TextAsset>("appConfig");
        // The parsed result is cached even when the cast fails and gives null.
        _appConfigJson = MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>;
        return _appConfigJson;
    }
}
