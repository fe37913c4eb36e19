/*
 * Brings the local asset bundle folder up to date with the server's version file, driving a
 * caller-supplied callback with messages, progress, dialogs and a final success or failure.
 * CheckAndUpdate starts the CheckUpdate coroutine, which first unpacks a bundled zip if no local
 * version file exists, then compares versions and, on a mismatch, downloads the remote version
 * list and fetches each bundle whose MD5 has no matching local file. Downloads run up to three at
 * a time; completion callbacks update shared counters that Update turns into progress each frame
 * while a timer samples download speed. CheckAndRepair then verifies local bundles and
 * re-downloads failures, and hasError and mError carry failures between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElsaNo;
using System.IO;
using System;
using System.Threading;
using DG.Tweening;
using GameFramework.Tool;

public class UpdateMgr : MonoBehaviourSingleton<UpdateMgr>
{
    public string URL = "http://203.0.113.77/Patches/";
    public static string mVersion = "0.0.0.0";

    /// <summary>
    /// Receives every message, progress value, dialog and the final success or failure; Init must
    /// set it before CheckAndUpdate, since every path calls into it.
    /// </summary>
    private ElsaNo.UpdateCallBackInterface mCallback;
    private string mMsg = string.Empty;
    private string mFileName;
    private long mFileSize = 0;
    private long mDownLoadSize = 0;
    private string mError;
    public bool hasError;
    private bool mIsDownloadingFile = false;
    private bool mIsDownloading = false;
    private bool mIsDecompressing = false;
    private DateTime mLastModified;
    private const int sametimeDownloadMax = 3;
    private const int forceGCCoolDown = 1;
    private int sametimeDownloadCount = 0;
    private float lastForceGCTime = 0;
    private int mZipFileNumber = 0;
    /// <summary>
    /// Single-element array handed to the decompressor so the background thread can write progress
    /// into it while Update reads it on the main thread.
    /// </summary>
    private int[] mDecompressProgress = new int[1];
    /// <summary>
    /// Total bytes of all bundles queued in this update, used as the denominator of download
    /// progress in Update.
    /// </summary>
    long patchesSize = 0;

    private System.Timers.Timer mTimer;
    /// <summary>
    /// Bytes gained during the last timer second, computed on the timer's thread from mCurrentSize,
    /// which Update refreshes.
    /// </summary>
    private long mDownloadSpeed = 0;
    private long mPreSize = 0;
    private long mCurrentSize = 0;
    private int retryCnt = 0;
    /// <summary>
    /// Filled by the local bundle check with the entries that failed, then handed to
    /// DownloadAssetBundleInfos for repair.
    /// </summary>
    private Dictionary<string, AssetInfo> errorAssetBundleInfos = new Dictionary<string, AssetInfo>();

    public void Init(ElsaNo.UpdateCallBackInterface callback)
    {
        this.mCallback = callback;
    }

    /// <summary>
    /// Outside asset bundle mode there is nothing to fetch, so success is reported at once without
    /// starting the coroutine.
    /// </summary>
    public void CheckAndUpdate() {
        ////ResMgr 首先必须要配置filelist之后再调用
        if (ElsaNo.ResMgr.IS_AB_MODE) {
            StartCoroutine(CheckUpdate());
        }
        else {
            mCallback.OnUpdateSuccess();
        }
    }

    public IEnumerator CheckUpdate() {
        // Fires every 1000 ms with AutoReset, so mDownloadSpeed is bytes per second; for example
        // mCurrentSize going from 4,000,000 to 4,600,000 within one tick gives 600,000.
        mTimer = new System.Timers.Timer(1000);
        mTimer.Elapsed += new System.Timers.ElapsedEventHandler((System.Object source, System.Timers.ElapsedEventArgs e) => {
            mDownloadSpeed = mCurrentSize - mPreSize;
            mPreSize = mCurrentSize;
        });
        mTimer.AutoReset = true;
        mTimer.Start();
        mDownLoadSize = 0;

        //解压数据
        string localVersionFile = Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.VersionFileName);
        // A missing local version file means the bundle folder has never been populated, so the
        // packaged resources are unpacked before any version comparison.
        if (!File.Exists(localVersionFile) )
        {
            bool isTempZip = false;
            string zipFilePath = Path.Combine("assets/", BundleUtility.ZipFileName);
            // The entry is looked up inside Application.dataPath; a size above zero means a
            // packaged zip exists and is first copied out to the local bundle path.
            if( isTempZip || GameFramework.Tool.lzip.getEntrySize(Application.dataPath, zipFilePath) > 0) {
                mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.UnzipRes), true);
                // The real entry count is unknown during the copy, so progress is shown against a
                // fixed scale of 100.
                mZipFileNumber = 100;
                mDecompressProgress[0] = 0;
                mIsDecompressing = true;
                yield return null;
                int resAndroid = 0;
                string path = Application.dataPath;
                // The copy runs on a separate thread so frames keep rendering; the thread clears
                // mIsDecompressing to release the wait loop below.
                Thread bgThread = new Thread(()=> {
                    resAndroid = GameFramework.Tool.lzip.extract_entry(path, zipFilePath,
                        Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.ZipFileName));
                    mIsDecompressing = false;
                });
                bgThread.Start();
                int resAndroidTmp = 0;
                while (mIsDecompressing) {
                    // Progress is estimated by adding one step every half second, capped at 100;
                    // after 10 seconds it reads 20, which Update shows as 0.2.
                    mDecompressProgress[0] = Mathf.Min(resAndroidTmp++, mZipFileNumber);
                    yield return new WaitForSeconds(0.5f);
                }
                // A negative result from the library is treated as failure, and the code is
                // appended to the message.
                if (resAndroid < 0) {
                    mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.UnzipResFail) + ":"+resAndroid, true);
                    mCallback.OnUpdateFailed();
                    yield break;
                }
                mCallback.OnProgress(1);
                yield return null;
                isTempZip = true;
                // From here on the copied file is the archive to decompress, and isTempZip marks
                // it for deletion afterwards.
                zipFilePath = Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.ZipFileName);
            }
            if (File.Exists(zipFilePath)) {
                mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.UnzipRes), true);
                // Here the real file count is known, so the library's own counter in
                // mDecompressProgress gives true progress against it.
                mZipFileNumber = lzip.getTotalFiles(zipFilePath);
                mDecompressProgress[0] = 0;
                mIsDecompressing = true;
                int res = 0;  //解压缩函数内部张手机会出现卡顿
                Thread bgThread = new Thread(()=> {
                    res = lzip.decompress_File(zipFilePath, BundleUtility.LocalAssetBundlePath, mDecompressProgress);
                    mIsDecompressing = false;
                });
                bgThread.Start();
                // Waits one frame at a time until the worker thread finishes; res is read only
                // after that, once the thread has written it.
                while (mIsDecompressing) {
                    yield return null;
                }
                if (res < 0) {
                    mCallback.OnMessage(Singleton <InitLang>.Instance.Lang(LangStr.UnzipResFail) + ":" + res, true);
                    mCallback.OnUpdateFailed();
                    yield break;
                }
                mCallback.OnProgress(1);

                if (isTempZip) { //temp 解压缩完成之后 删掉AAA 防止覆盖 文件(修复i4版本json为空bug)
                    File.Delete(zipFilePath);
                }
                // The unpacked version file gives the local resource version; on a parse failure
                // only a warning is logged and the flow continues.
                if (!BundleUtility.ResolveDecryptedVersionData(File.ReadAllBytes(localVersionFile), out BundleUpdate.localResVer, out mError))
                {
                    UnityEngine.Debug.LogWarning(Singleton<InitLang>.Instance.Lang(LangStr.AnylaseConfigFail) + mError);
                }
            }
        }

        // If the version is still the default, the local version file is read again, which covers
        // runs where the unpacked branch above was skipped.
        if (string.Equals(BundleUpdate.localResVer, "0.0.0.0"))
        {
            // 重新提取一遍，分两次执行流程
            if (File.Exists(localVersionFile))
            {
                if (!BundleUtility.ResolveDecryptedVersionData(File.ReadAllBytes(localVersionFile), out BundleUpdate.localResVer, out mError))
                {
                    Debugger.LogWarning(Singleton <InitLang>.Instance.Lang(LangStr.AnylaseConfigFail) + mError);
                }
            }
            UnityEngine.Debug.Log(Singleton<InitLang>.Instance.Lang(LangStr.LocalResVer) + BundleUpdate.localResVer);
        }

        // Only a version mismatch triggers the remote check; equal versions go straight to the
        // completion messages.
        if (BundleUpdate.localResVer != BundleUpdate.serverResVer)
        {
            mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.GetDiffFileList), true);
            // The tick count is appended as a query parameter so each request URL differs and a
            // cached copy is not returned.
            WWW www = new WWW(string.Format("{0}Resources/{1}?t={2}", BundleUpdate.BaseDownloadingURL, BundleUtility.VersionFileName, DateTime.Now.Ticks));
            mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.GetRemoteConfig), true);
            yield return www;
            if (www.error != null)
            {
                mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.GetRemoteConfigFail), true);
                mError = www.error;
                hasError = true;
                Debug.Log(string.Format("{0}-网址:{1},错误:{2}",
                    Singleton<InitLang>.Instance.Lang(LangStr.GetRemoteConfigFail), www.url, www.error));
                mCallback.OnUpdateFailed();
                yield break;
            }

            // 分析远程版本文件
            string version;
            Dictionary<string, AssetInfo> remoteVersionDict = new Dictionary<string, AssetInfo>();
            bool ret;
            // ResMgr.Encrypt decides which parser reads the downloaded bytes; both fill
            // remoteVersionDict and the remote version string.
            if (ResMgr.Encrypt)
            {
                ret = BundleUtility.ResolveEncryptedVersionData(www.bytes, ref remoteVersionDict, out version, out mError);
            }
            else
            {
                ret = BundleUtility.ResolveDecryptedVersionData(www.bytes, ref remoteVersionDict, out version, out mError);
            }
            
            if (!ret)
            {
                mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.AnylaseRemoteConfig), true);
                hasError = true;
                UnityEngine.Debug.LogWarning(Singleton<InitLang>.Instance.Lang(LangStr.AnylaseRemoteConfig) + mError);
                mCallback.OnUpdateFailed();
                yield break;
            }

            // Indexes local files by name with the last extension removed, so a file such as
            // abc123.ab is keyed as abc123, matching the MD5 keys of remote entries; a name with
            // no dot, or only a leading dot, stays whole.
            DirectoryInfo assetBundleFolder = new DirectoryInfo(BundleUtility.LocalAssetBundlePath);
            FileInfo[] assetBundleInfos = assetBundleFolder.GetFiles();
            Dictionary<string, FileInfo> localAssetBundleDict = new Dictionary<string, FileInfo>();
            foreach (FileInfo assetBundleInfo in assetBundleInfos)
            {
                string name = assetBundleInfo.Name;
                int index = name.LastIndexOf('.');
                if (index > 0)
                {
                    name = name.Substring(0, index);
                }

                localAssetBundleDict.Add(name, assetBundleInfo);
            }

            // The version file itself sits in the same folder and is not a bundle, so it is
            // dropped from the comparison.
            if (localAssetBundleDict.ContainsKey(BundleUtility.VersionFileName))
            {
                localAssetBundleDict.Remove(BundleUtility.VersionFileName);
            }

            List<AssetInfo> updateFiles = new List<AssetInfo>();

            // Compare.
            foreach (var remoteVersion in remoteVersionDict.Values)
            {
                FileInfo localAssetBundleInfo;
                if (localAssetBundleDict.TryGetValue(remoteVersion.MD5, out localAssetBundleInfo))
                {
                    localAssetBundleDict.Remove(remoteVersion.MD5);
                }
                else
                {
                    updateFiles.Add(remoteVersion);
                }
            }

            int patchesCount = 0;
            patchesSize = 0;
            for (int i = 0; i < updateFiles.Count; i++)
            {
                patchesCount++;
                patchesSize += updateFiles[i].Size;
            }
            if (patchesCount > 0)
            {
                 mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.UpdateFileSize) + ":" + BundleUpdate.GetSizeString(patchesSize), true);
                //空间检测
                if (GetMSize(patchesSize) >= CheckAvailableSpace())
                {
                    mCallback.OnPopUpMessageBox(Singleton<InitLang>.Instance.Lang(LangStr.NoEnoughSpace),
                        Singleton<InitLang>.Instance.Lang(LangStr.ClearSpaceAndRestart),
                        Singleton<InitLang>.Instance.Lang(LangStr.Ok), () =>
                        {
                            Application.Quit();
                        });
                    mCallback.OnUpdateFailed();
                    yield break;
                }

                //提示日常网络消耗
                {
                    // The coroutine polls these flags every frame until the user confirms;
                    // cancelling quits the application, so the flags are only changed on confirm.
                    bool waitForConfirm = true;
                    bool continueDownload = false;
                    mCallback.OnPopUpMessageBoxTwo(
                        Singleton<InitLang>.Instance.Lang(LangStr.NetTypeTip),
                        string.Format(Singleton<InitLang>.Instance.Lang(LangStr.NetWarning),
                        BundleUpdate.GetSizeString(patchesSize),
                        (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) ?
                        Singleton<InitLang>.Instance.Lang(LangStr.Net4G) : Singleton<InitLang>.Instance.Lang(LangStr.NetWifi)),
                        Singleton<InitLang>.Instance.Lang(LangStr.Ok),
                        Singleton<InitLang>.Instance.Lang(LangStr.Cancel),
                        () =>
                        {
                            waitForConfirm = false;
                            continueDownload = true;
                        },
                        () =>
                        {
                            Application.Quit();
                        });
                    while (waitForConfirm)
                    {
                        yield return null;
                    }
                    if (!continueDownload)
                    {
                        yield break;
                    }
                }

                // All counters are reset before the batch so progress and speed start from zero
                // for this update.
                mFileSize = 0;
                mDownLoadSize = 0;
                mPreSize = 0;
                mCurrentSize = 0;
                mIsDownloadingFile = true;
                mIsDownloading = true;
                for (int i = 0; i < updateFiles.Count; i++)
                {
                    // Before each new download, any error left by a finished one stops the batch
                    // and reports failure.
                    if (CheckError())
                    {
                        yield break;
                    }

                    // Limits parallel transfers to sametimeDownloadMax; the completion callback
                    // decrements the count, which frees a slot on a later frame.
                    while (sametimeDownloadCount >= sametimeDownloadMax)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    AssetInfo info = updateFiles[i];
                    mFileSize = info.Size;
                    mMsg = Singleton<InitLang>.Instance.Lang(LangStr.Downloading);
                    sametimeDownloadCount++;

                    StartCoroutine(BundleUpdate.DownloadFile(info.AssetBundleName, info.MD5,OnDownloadFileFinidhedUpdate, "Resources/", FileMode.Create, info.Size, default(DateTime), 0));
                }

                // Waits until every started download has called back, so the error check and
                // version write below see the final state.
                while (sametimeDownloadCount > 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                if (CheckError())
                {
                    yield break;
                }
                else
                {
                    mIsDownloading = false;
                    mCallback.OnProgress(1.0f);
                    // The new version file is written and the local version advanced only after
                    // all downloads succeeded, so an interrupted update is compared again on the
                    // next run.
                    File.WriteAllBytes(localVersionFile, www.bytes);
                    BundleUpdate.localResVer = version;
                }
            }

            if (!File.Exists(localVersionFile))
            {
                File.WriteAllBytes(localVersionFile, www.bytes);
            }

            if (!File.Exists(localVersionFile))
            {
                File.WriteAllBytes(localVersionFile, www.bytes);
            }

            remoteVersionDict.Clear();
            remoteVersionDict = null;

            localAssetBundleDict.Clear();
            localAssetBundleDict = null;


            mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.CheckRes), true);
            // Verifies the bundles after download and may re-download broken ones; hasError tells
            // whether repair gave up.
            yield return StartCoroutine(CheckAndRepair());

            if (hasError)
            {
                mCallback.OnUpdateFailed();
                yield break;
            }
        }

        mCallback.OnProgress(1.0f);
        mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.Complete), true);
        mCallback.OnUpdateSuccess();
    }

    /// <summary>
    /// Recursive check: each failed check downloads the listed bad bundles and checks again, up to
    /// three repairs, after which a blocking dialog offers only quitting.
    /// </summary>
    public IEnumerator CheckAndRepair()
    {
        Debugger.Log(string.Format("第{0}次检查资源:", retryCnt));
        if (!BundleUtility.CheckLocalAssetBundles(true, ref errorAssetBundleInfos, (cnt, all) =>
       {
           mCallback.OnMessage(string.Format("{0}:{1}/{2}", Singleton<InitLang>.Instance.Lang(LangStr.CheckRes), cnt, all), false);
           // Called per checked bundle with the count done and the total, feeding both the message
           // and the progress bar.
           float progress = cnt / all;
           mCallback.OnProgress(progress);
       }))
        {
            // Stops repairing once an earlier step has set hasError, even if retries remain.
            if (retryCnt < 3 && !hasError)
            {
                mCallback.OnMessage(string.Format("{0}个资源错误,开始修复", errorAssetBundleInfos.Count), true);
                retryCnt++;
                yield return DownloadAssetBundleInfos(errorAssetBundleInfos);
                yield return StartCoroutine(CheckAndRepair());
            }
            else
            {
                hasError = true;
                mCallback.OnPopUpMessageBox(Singleton<InitLang>.Instance.Lang(LangStr.ResUpdateFail), Singleton<InitLang>.Instance.Lang(LangStr.ErrorRetry),
                    Singleton<InitLang>.Instance.Lang(LangStr.Ok), () =>
                    {
                        Application.Quit();
                    });
            }
        }
    }

    /// <summary>
    /// Returns true and reports failure to the callback and a quit dialog whenever a download or
    /// parse step has stored a non-empty error.
    /// </summary>
    public bool CheckError()
    {
        if (!string.IsNullOrEmpty(mError))
        {
            hasError = true;
            Debugger.LogWarning(mError);
            mCallback.OnPopUpMessageBox(Singleton<InitLang>.Instance.Lang(LangStr.UpdateFail), mError, Singleton<InitLang>.Instance.Lang(LangStr.Ok), () =>
            {
                Application.Quit();
            });
            mCallback.OnMessage(Singleton<InitLang>.Instance.Lang(LangStr.UpdateFail) + mError, true);
            mCallback.OnUpdateFailed();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 1048576 is bytes per mebibyte; integer division drops the remainder, so 1,500,000 bytes
    /// gives 1.
    /// </summary>
    public int GetMSize(long size)
    {
        return (int)(size / 1048576);
    }

    public int CheckAvailableSpace()
    {
        return DiskUtils.CheckAvailableSpace(true);
    }

    /// <summary>
    /// Downloads run one after another here, each waiting for the previous one, unlike the parallel
    /// batch in CheckUpdate; the final number passed to DownloadFile is kept as is.
    /// </summary>
    public IEnumerator DownloadAssetBundleInfos(Dictionary<string, AssetInfo> assetInfos)
    {
        foreach (var item in assetInfos)
        {
            AssetInfo info = item.Value;
            mFileSize = info.Size;
            Debugger.LogWarning("downloading" + item.Value.AssetBundleName + " MD5" + item.Value.MD5);
            yield return StartCoroutine(BundleUpdate.DownloadFile(info.AssetBundleName, info.MD5,OnDownloadFileFinidhed, "Resources/", FileMode.Create,info.Size,new DateTime(),17));
        }
       
        yield return null;
    }

    /// <summary>
    /// Used by repair downloads; it only records the file name and error, leaving counters
    /// untouched.
    /// </summary>
    void OnDownloadFileFinidhed(string fileName, long fileSize, string error)
    {
        mFileName = fileName;
        mError = error;
    }

    void OnDownloadFileFinidhedUpdate(string fileName, long fileSize, string error)
    {
        mFileName = fileName;
        mError = error;
        // A "Request timeout" error is cleared, so that file counts as finished, its size is
        // added, and the batch does not stop.
        if (!string.IsNullOrEmpty(mError) && mError.Equals("Request timeout"))  //特殊错误忽略 比如超时
        {
            mError = string.Empty;
        }
        if (string.IsNullOrEmpty(mError))
        {
            mDownLoadSize = mDownLoadSize + fileSize;
        }
        // Always decremented, success or failure, so the wait loops in CheckUpdate can end.
        sametimeDownloadCount--;

        // Forces a garbage collection at most once per forceGCCoolDown second, however many
        // downloads finish in that time.
        if (Time.time - lastForceGCTime > forceGCCoolDown) {
            lastForceGCTime = Time.time;
            System.GC.Collect();
        }
    }

    void Update()
    {
        if (mIsDownloading)
        {
            if (mIsDownloadingFile)
            {
                
                // Progress is completed bytes plus bytes of requests still in flight over the
                // total; 30 MB finished and 5 MB in flight of 100 MB shows 0.35.
                mCallback.OnProgress((mDownLoadSize + BundleUpdate.GetDownloadFileSize()) / (float)patchesSize);
            }
            else
            {
                mCallback.OnProgress(BundleUpdate.GetDownloadPorgress());
            }
            if (BundleUpdate.m_currentRequests != null) {
                // mMsg is a format string taking downloaded size, total size and speed, in that
                // order.
                mCallback.OnMessage(string.Format(mMsg,
                    BundleUpdate.GetSizeString(mDownLoadSize + BundleUpdate.GetDownloadFileSize()),
                    BundleUpdate.GetSizeString(patchesSize),
                    BundleUpdate.GetSizeString(mDownloadSpeed)), false);
            }
            // Feeds the timer's speed sample with the same running byte total shown in progress.
            mCurrentSize = mDownLoadSize + BundleUpdate.GetDownloadFileSize();
        }
        else if (mIsDecompressing)
        {
            // Covers both unpacking steps: the estimated 0 to 100 scale during the zip copy and
            // the real file count during decompression.
            mCallback.OnProgress(((float)mDecompressProgress[0]) / mZipFileNumber);
        }
    }

    /// <summary>
    /// Stops the speed timer, clears the downloader's state and removes this object from the scene.
    /// </summary>
    public void Dispose()
    {
        if (mTimer != null)
        {
            mTimer.Close();
        }
        BundleUpdate.Clear();
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        Dispose();
    }
}
