/*
 * Tracks asset bundles as ResItem entries keyed by bundle name, loads them together with their
 * dependencies, and unloads idle ones on a timer. InitMgr must run first: it reloads the version
 * table and then the AssetBundleManifest, and until the manifest is set the Read methods return
 * without loading. Each read looks up or creates the item, attaches the caller's lifeRef, and
 * builds a pooled ResLoadQueue holding the dependencies followed by the bundle. The asset is read
 * at once if the item is already loaded, or after the queue finishes otherwise. LoopCheck runs
 * every five seconds, queuing items that report WILL_UNLOAD and releasing a bounded batch per
 * pass; scene loading and memory clearing run as coroutines on this component.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FairyGUI;

namespace ElsaNo
{
    public class ResMgr : MonoBehaviourSingleton<ResMgr>
    {
        public static bool Encrypt = false;
        public const string NAME = "ResMgr";

        /// <summary>
        /// 打开或关闭Assetbundle加载模式
        /// </summary>
        public static bool IS_AB_MODE;

        /// <summary>
        /// Seconds between LoopCheck passes, which Start schedules.
        /// </summary>
        private const float LOOP_CHECK_CD = 5;
        /// <summary>
        /// Cap on the willUnloadItems entries visited in one LoopCheck pass; any beyond it wait for
        /// the next pass.
        /// </summary>
        private const int PER_FRAME_UNLOAD_MAX = 50;

        private int frameUnloadCount = 0;
        private ResVersionBase resVersion = null;
        private AssetBundleManifest bundlesManifest = null;

        private Dictionary<string, ResItem> resItems = new Dictionary<string, ResItem>();
        /// <summary>
        /// Reset whenever a new item joins willUnloadItems, so the list is re-sorted by ID only
        /// when it has changed.
        /// </summary>
        private bool unloadItemSorted = false;
        private List<ResItem> willUnloadItems = new List<ResItem>(64);
        /// <summary>
        /// Backing counter for RequestIndex; it starts at 0, so the first ID issued is 1.
        /// </summary>
        private int requestSeedIndex = 0;

        /// <summary>
        /// Dependency lists per bundle, filled on first lookup; they are cleared when InitMgr
        /// reloads the manifest.
        /// </summary>
        private Dictionary<string, string[]> _bundlesManifestCache = new Dictionary<string, string[]>();

        private const string BUNDLE_MANIFEST_NAME = "AssetBundleManifest";

        /// <summary>
        /// 计划GC 频率
        /// </summary>
        int m_luaGCFrequency = 2;

        public ResMgr()
        {
            // Building the manager forces AssetBundle mode and the hash-based version table, so
            // GetResItem rejects any bundle name that is not in the version file.
            ResMgr.IS_AB_MODE = true;
            resVersion = new ResVersionABMode();
        }

        /// <summary>
        /// Issues a new request ID on each read. It counts up and wraps from int.MaxValue back to
        /// 1, so an issued ID is never 0, the value ReadSync and Read return when they fail.
        /// </summary>
        private int RequestIndex
        {
            get
            {
                if (requestSeedIndex < int.MaxValue)
                {
                    requestSeedIndex++;
                }
                else
                {
                    requestSeedIndex = 1;
                }
                return requestSeedIndex;
            }
        }

        void Start()
        {
            // The first pass runs immediately, then every LOOP_CHECK_CD seconds.
            InvokeRepeating("LoopCheck", 0, LOOP_CHECK_CD);
        }

        private void LoopCheck()
        {
            // An item whose Check returns false and whose state is WILL_UNLOAD is ready to
            // release; the Contains test keeps it from being queued twice across passes.
            foreach (var item in this.resItems.Values)
            {
                if (!item.Check())
                {
                    if (item.State == ResItem.RES_ITEM_STATE.WILL_UNLOAD)
                    {
                        if (!willUnloadItems.Contains(item))
                        {
                            unloadItemSorted = false;
                            willUnloadItems.Add(item);
                        }
                    }
                }
            }

            if (willUnloadItems.Count > 0)
            {
                // The list is sorted ascending by ID only when new entries have arrived; the loop
                // below walks it from the end, so higher IDs are handled first.
                if (willUnloadItems.Count > 1 && !unloadItemSorted)
                {
                    unloadItemSorted = true;
                    // ID 排序
                    willUnloadItems.Sort((ResItem a, ResItem b) => a.ID - b.ID);
                }
                this.frameUnloadCount = 0;
                // Walking backwards lets RemoveAt drop entries without shifting the ones not yet
                // visited. Each visited entry is removed whether or not it unloads; with 120
                // queued, one pass visits the 50 at the end and leaves 70.
                for (int i = this.willUnloadItems.Count - 1; i >= 0; i--)
                {
                    this.frameUnloadCount++;

                    if (this.frameUnloadCount > PER_FRAME_UNLOAD_MAX)
                    {
                        break;
                    }
                    ResItem item = this.willUnloadItems[i];

                    // Check and State are tested again because they can change after the item was
                    // queued, for example after GetResItem calls UnusedResumeLoaded on it. Such an
                    // item leaves the list without being unloaded.
                    if (!item.Check() && item.State == ResItem.RES_ITEM_STATE.WILL_UNLOAD)
                    {
                        item.Unload(false);
                    }
                    willUnloadItems.RemoveAt(i);
                }
            }
            // Shrinking the memory pool runs on the same five-second timer.
            MemoryPoolMgr.Instance.Shrink();
        }
        /// <summary>
        /// Init mgr logic
        /// </summary>
        public void InitMgr()
        {
            // Nothing is reset if the version file is missing. Otherwise every existing item loses
            // its bundle, the item map and dependency cache are emptied, and the manifest is
            // loaded again, so items obtained before this call must not be relied on afterwards.
            if (resVersion.ReadSync())
            {
                ResItem.ResetID();
                foreach (var item in this.resItems.Values)
                {
                    item.UnloadBundleOnly(false);
                }
                this.resItems.Clear();
                this._bundlesManifestCache.Clear();
                this.InitBundleManifest();
            }
        }
        /// <summary>
        /// Read mainFest file
        /// </summary>
        private void InitBundleManifest()
        {
            string packName = BundleUtility.GetPlatformName();
            // ResMgr itself serves as the lifeRef of the platform-named bundle, which holds the
            // manifest asset.
            ResItem resItem = this.GetResItem(this, BundleUtility.GetPlatformName());
            if (resItem == null)
            {
                Debugger.LogError(string.Format("InitBundleManifest for {0}, resItem must not be nil", packName));
                return;
            }

            // The manifest object is kept in bundlesManifest and its bundle is unloaded right
            // after the read; until this callback runs, every Read method returns early.
            resItem.LoadSync((ResItem item) =>
            {
                item.ReadSync<AssetBundleManifest>(BUNDLE_MANIFEST_NAME, (AssetBundleManifest mainFest, int args) =>
                {
                    this.bundlesManifest = mainFest;
                    item.UnloadBundleOnly(false);
                }, 0, false);
            });
        }

        /// <summary>
        /// Forces out everything queued: three LoopCheck passes, then up to ten more while entries
        /// remain. One call therefore makes between 3 and 13 passes, each visiting at most 50
        /// entries.
        /// </summary>
        public void ImmediatelyUnload()
        {
            UnityEngine.Profiling.Profiler.BeginSample("ImmediatelyUnload");
            int index = 0;
            int maxCount = 10;
            this.LoopCheck();
            this.LoopCheck();
            this.LoopCheck();

            while (this.willUnloadItems.Count > 0 && index++ < maxCount)
            {
                this.LoopCheck();
            }
            UnityEngine.Profiling.Profiler.EndSample();
        }

        /// <summary>
        /// Looks up the lowercased name in the version table. Names under video/ get .mp4 appended
        /// to the hash, so Video/Intro becomes the hash of video/intro plus .mp4. An unknown name
        /// logs a warning and returns an empty string.
        /// </summary>
        public string GetResHashName(string resName)
        {
            resName = resName.ToLower();
            ResItem.RES_ITEM_DATA data = null;

            if (!this.resVersion.TryGetValue(resName, out data))
            {
                Debugger.LogWarning(string.Format("GetResHashName {0}, resData must not be nil", resName));
                return string.Empty;
            }

            return resName.StartsWith("video/") ? data.resHash + ".mp4" : data.resHash;
        }

        /// <summary>
        /// 依赖 shaderWarmup.shaderVariants 导出; asset bundle 数量
        /// </summary>
        public void ShaderPreloadWarmup()
        {
            // warmup shaders
            if (ResMgr.IS_AB_MODE)
            {
                // Loaded synchronously with the manager as lifeRef. Every shader in the bundle
                // goes into ShaderMgr's cache before the variant collection named
                // CommonShaderVariant is warmed up. Nothing happens while the manifest is unset,
                // because ReadBundle returns early.
                ReadBundle(this, "shader/common_shader", (AssetBundle bundle) =>
                {
                    UnityEngine.Profiling.Profiler.BeginSample("ResMgr.Shader.WarmupAllShaders");
                    ShaderMgr.BuildCache(bundle.LoadAllAssets<Shader>());
                    bundle.LoadAsset<ShaderVariantCollection>("CommonShaderVariant").WarmUp();
                    UnityEngine.Profiling.Profiler.EndSample();
                }, true);
            }
        }

        /// <summary>
        /// Load a Object to memory, without GameObject.Instantiate to scene. Synchronous
        /// </summary>
        public int ReadSync<T>(object lifeRef, string bundleName, string assetName, Action<T, int> onReadFinished, bool requestIns) where T : UnityEngine.Object
        {
            // Returns 0 without calling back until InitMgr has loaded the manifest.
            if (this.bundlesManifest == null)
            {
                return 0;
            }

            if (onReadFinished == null)
            {
                Debugger.LogError(string.Format("ReadSync {0}, lifeRef or onReadFinished must not be nil", bundleName));
                return 0;
            }

            ResItem resItem = this.GetResItem(lifeRef, bundleName);
            if (resItem == null)
            {
                Debugger.LogError(string.Format("ReadSync {0}, resItem must not be nil", bundleName));
                return 0;
            }
            int requestID = this.RequestIndex;
            // The queue is built even when the item is already loaded, because building it
            // attaches lifeRef to every dependency and calls MarkID on them.
            ResLoadQueue depends = this.GetDependsResLoadQueue(lifeRef, bundleName);
            // States strictly between INIT and WILL_UNLOAD count as loaded, and the asset is read
            // at once. Otherwise the dependencies and the bundle are loaded synchronously, and the
            // read happens in the queue's finish callback, which also returns the queue to
            // ResLoadQueuePool.
            if (resItem.State > ResItem.RES_ITEM_STATE.INIT && resItem.State < ResItem.RES_ITEM_STATE.WILL_UNLOAD)
            {
                resItem.ReadSync<T>(assetName, onReadFinished, requestID, requestIns);
            }
            else
            {
                depends.SetFinishedCallBack(delegate (ResLoadQueue loadQueue)
                {
                    resItem.ReadSync<T>(assetName, onReadFinished, requestID, requestIns);
                    ResLoadQueuePool.Recover(loadQueue);
                });
                depends.RunSync();
            }
            // The returned ID is the same one passed to the item's read.
            return requestID;
        }

        /// <summary>
        /// Loads all asset objects with sub asset representations. Synchronous
        /// </summary>
        public void ReadArraySync<T>(object lifeRef, string bundleName, Action<UnityEngine.Object[]> onReadFinished) where T : UnityEngine.Object
        {
            // Follows the same flow as ReadSync but without a request ID; every asset in the
            // bundle is passed to onReadFinished as one array.
            if (this.bundlesManifest == null)
            {
                return;
            }

            if (onReadFinished == null)
            {
                Debugger.LogError(string.Format("ReadArraySync {0}, onReadFinished must not be nil", bundleName));
                return;
            }

            ResItem resItem = this.GetResItem(lifeRef, bundleName);
            if (resItem == null)
            {
                Debugger.LogWarning(string.Format("ReadArraySync {0}, resItem must not be nil", bundleName));
                return;
            }
            ResLoadQueue depends = this.GetDependsResLoadQueue(lifeRef, bundleName);

            if (resItem.State > ResItem.RES_ITEM_STATE.INIT && resItem.State < ResItem.RES_ITEM_STATE.WILL_UNLOAD)
            {
                resItem.ReadArraySync<T>(onReadFinished);
            }
            else
            {
                depends.SetFinishedCallBack(delegate (ResLoadQueue loadQueue)
                {
                    resItem.ReadArraySync<T>(onReadFinished);
                    ResLoadQueuePool.Recover(loadQueue);
                });
                depends.RunSync();
            }
        }

        /// <summary>
        /// Load a Object to memory, without GameObject.Instantiate to scene. Asynchronous
        /// </summary>
        public int Read<T>(object lifeRef, string bundleName, string assetName, Action<T, int> onReadFinished, bool requestIns) where T : UnityEngine.Object
        {
            // Asynchronous counterpart of ReadSync. The asset read runs as a coroutine on this
            // component and the dependency queue uses Run instead of RunSync, so onReadFinished
            // may fire after this method has returned the ID.
            if (this.bundlesManifest == null)
            {
                return 0;
            }

            if (onReadFinished == null)
            {
                Debugger.LogError(string.Format("Read {0}, onReadFinished must not be nil", bundleName));
                return 0;
            }

            ResItem resItem = this.GetResItem(lifeRef, bundleName);

            // Unlike the other read methods, an unknown bundle still calls onReadFinished here,
            // with null and request ID 0.
            if (resItem == null)
            {
                Debugger.LogWarning(string.Format("Read {0}, resItem must not be nil", bundleName));
                onReadFinished(null, 0);
                return 0;
            }

            int requestID = this.RequestIndex;
            ResLoadQueue depends = this.GetDependsResLoadQueue(lifeRef, bundleName);

            if (resItem.State > ResItem.RES_ITEM_STATE.INIT && resItem.State < ResItem.RES_ITEM_STATE.WILL_UNLOAD)
            {
                StartCoroutine(resItem.Read<T>(assetName, onReadFinished, requestID, requestIns));
            }
            else
            {
                depends.SetFinishedCallBack(delegate (ResLoadQueue loadQueue)
                {
                    StartCoroutine(resItem.Read<T>(assetName, onReadFinished, requestID, requestIns));
                    ResLoadQueuePool.Recover(loadQueue);
                });
                depends.Run();
            }

            return requestID;
        }

        /// <summary>
        /// Loads all asset objects with sub asset representations. Asynchronous
        /// </summary>
        public void ReadArray<T>(object lifeRef, string bundleName, Action<UnityEngine.Object[]> onReadFinished) where T : UnityEngine.Object
        {
            // Asynchronous form of ReadArraySync, using a coroutine for the read and Run for the
            // dependencies.
            if (this.bundlesManifest == null)
            {
                return;
            }

            if (onReadFinished == null)
            {
                Debugger.LogError(string.Format("ReadArray {0}, onReadFinished must not be nil", bundleName));
                return;
            }

            ResItem resItem = this.GetResItem(lifeRef, bundleName);
            if (resItem == null)
            {
                Debugger.LogWarning(string.Format("ReadArray {0}, resItem must not be nil", bundleName));
                return;
            }
            ResLoadQueue depends = this.GetDependsResLoadQueue(lifeRef, bundleName);

            if (resItem.State > ResItem.RES_ITEM_STATE.INIT && resItem.State < ResItem.RES_ITEM_STATE.WILL_UNLOAD)
            {
                StartCoroutine(resItem.ReadArray<T>(onReadFinished));
            }
            else
            {
                depends.SetFinishedCallBack(delegate (ResLoadQueue loadQueue)
                {
                    StartCoroutine(resItem.ReadArray<T>(onReadFinished));
                    ResLoadQueuePool.Recover(loadQueue);
                });
                depends.Run();
            }
        }

        /// <summary>
        /// Delivers the AssetBundle itself rather than an asset; isSync selects RunSync or Run for
        /// loading the dependencies.
        /// </summary>
        public void ReadBundle(object lifeRef, string bundleName, Action<AssetBundle> onReadFinished, bool isSync)
        {
            if (this.bundlesManifest == null)
            {
                return;
            }

            if (onReadFinished == null)
            {
                Debugger.LogError(string.Format("Read {0}, onReadFinished must not be nil", bundleName));
                return;
            }

            ResItem resItem = this.GetResItem(lifeRef, bundleName);
            if (resItem == null)
            {
                Debugger.LogWarning(string.Format("ReadBundle {0}, resItem must not be nil", bundleName));
                return;
            }
            // Dependencies are collected with a null lifeRef, so only the named bundle gets
            // lifeRef attached, through the GetResItem call above.
            ResLoadQueue depends = this.GetDependsResLoadQueue(null, bundleName);

            if (resItem.State > ResItem.RES_ITEM_STATE.INIT && resItem.State < ResItem.RES_ITEM_STATE.WILL_UNLOAD)
            {
                if (onReadFinished != null)
                {
                    onReadFinished(resItem.Bundle);
                }
            }
            else
            {
                depends.SetFinishedCallBack((loadQueue) =>
                {
                    if (onReadFinished != null)
                    {
                        onReadFinished(resItem.Bundle);
                    }
                });


                if (isSync)
                {
                    depends.RunSync();
                }
                else
                {
                    depends.Run();
                }
            }
        }

        /// <summary>
        /// Unload a res
        /// </summary>
        public void UnloadBundleOnly(string bundleName, bool isForce = false)
        {
            // The null lifeRef adds no reference. A name missing from the version table is
            // ignored, while a listed but untracked name is created as an item first.
            ResItem resItem = this.GetResItem(null, bundleName);
            if (resItem == null)
            {
                return;
            }
            resItem.UnloadBundleOnly(isForce);
        }

        /// <summary>
        /// Pins the bundle and all its dependencies to lifeRef without loading anything; the
        /// dependency queue is built only for that side effect and goes straight back to the pool.
        /// </summary>
        public void AddLifeRef(object lifeRef, string bundleName)
        {
            if (lifeRef == null)
            {
                Debugger.LogError(string.Format("AddLifeRef {0}, lifeRef must not be nil", bundleName));
                return;
            }
            this.GetResItem(lifeRef, bundleName);
            ResLoadQueuePool.Recover(this.GetDependsResLoadQueue(lifeRef, bundleName));
        }

        /// <summary>
        /// Builds LocalAssetBundlePath/hash for a bundle name, used as given without lowercasing.
        /// An unknown name or a missing version table gives an empty string and a warning.
        /// </summary>
        public string AssetBundleName2FilePath(string resName)
        {
            StringBuilder builder = new StringBuilder();
            ResItem.RES_ITEM_DATA data = null;
            if (resVersion != null && resVersion.TryGetValue(resName, out data))
            {
                builder.Append(BundleUtility.LocalAssetBundlePath);
                builder.Append("/");
                builder.Append(data.resHash);
            }
            else
            {
                Debugger.LogWarning(resName + "  bundle not found");
                return string.Empty;
            }

            return builder.ToString();
        }

        public void ChangeState_EditorOnly(object lifeRef, string bundleName, ResItem.RES_ITEM_STATE targetState)
        {
            ResItem resItem = this.GetResItem(null, bundleName);
            resItem.ChangeState_EditorOnly(targetState);
        }

        public int ResModeLoad_EditorOnly<T>(object lifeRef, string bundleName, Action<T, int> onReadFinished, bool isSync, bool requestIns) where T : UnityEngine.Object
        {
            int requestID = 0;
            return requestID;
        }

        public void ResModeLoadArray_EditorOnly<T>(object lifeRef, string bundleName, Action<T[]> onReadFinished) where T : UnityEngine.Object
        {
        }

        /// <summary>
        /// 加载Scene，支持单场景和叠加场景两种方式
        /// </summary>
        /// <param name="sceneName">Unique Scene Name</param>
        /// <param name="progressHandler">Loading progress callback method handle</param>
        /// <param name="completeHandler">Loading complete callback method handle</param>
        /// <param name="mode">Scene load mode, default value is ADDITIVE, added to current scene</param>
        public void ReadScene(string sceneName, ResFunc.LoadProgressHandler progressHandler = null, ResFunc.LoadSceneCompleteHandler completeHandler = null, UnityEngine.SceneManagement.LoadSceneMode mode = LoadSceneMode.Additive)
        {
            // In AssetBundle mode the scene's bundle, named by the lowercased scene name, is read
            // asynchronously with no lifeRef and no asset name, and the scene load starts only
            // when that read calls back.
            if (ResMgr.IS_AB_MODE)
            {
                string bundleName = sceneName.ToLower();
                Read<GameObject>(null, bundleName, null, (GameObject item, int reqId) =>
                {
                    StartCoroutine(LoadScene(sceneName, mode, progressHandler, completeHandler));
                }, false);
            }
            else
            {
                StartCoroutine(LoadScene(sceneName, mode, progressHandler, completeHandler));
            }
        }

        /// <summary>
        /// Reports real progress until Unity's 0.9 hold point, which is reached while
        /// allowSceneActivation is false. It then advances progress by 0.04 per frame before
        /// letting the scene activate: 0.9 becomes 0.94, then 0.98, then 1.02 clamped to 1, which
        /// takes three frames.
        /// </summary>
        private IEnumerator LoadScene(string sceneName, LoadSceneMode mode, ResFunc.LoadProgressHandler progressHandler, ResFunc.LoadSceneCompleteHandler completeHandler)
        {
            float progress = 0;
            AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, mode);
            async.allowSceneActivation = false;

            // 异步加载场景，加载到90%不再往下加载
            while (async.progress < 0.9f)
            {
                progress = async.progress;
                if (progressHandler != null)
                {
                    progressHandler(progress);
                }

                yield return null;
            }

            // 模拟处理资源，将进度从90%慢慢加载到100%
            progress = async.progress;
            while (progress < 1)
            {
                progress = progress + 0.04f;

                if (progress > 1)
                {
                    progress = 1;
                }

                if (progressHandler != null)
                {
                    progressHandler(progress);
                }

                yield return null;
            }

            // Always true once the loop above exits; enabling activation is what lets isDone
            // become true.
            if (progress >= 1)
            {
                // 允许场景切换
                async.allowSceneActivation = true;
            }

            // 待场景切换完成
            while (!async.isDone)
            {
                if (progressHandler != null)
                {
                    progressHandler(progress);
                }

                yield return null;
            }

            yield return async;

            // The loaded scene is made active by name before completeHandler receives
            // LoadState.Complete.
            Scene scene = SceneManager.GetSceneByName(sceneName);
            SceneManager.SetActiveScene(scene);

            if (completeHandler != null)
            {
                completeHandler(LoadState.Complete);
            }
        }

        /// <summary>
        /// Removing the handler before adding it keeps OnSceneUnloaded subscribed only once,
        /// however often this is called; it then stays subscribed and runs for every scene unload.
        /// </summary>
        public void UnloadScene(Scene scene)
        {
            SceneManager.UnloadSceneAsync(scene);
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void OnSceneUnloaded(Scene obj)
        {
            StageCamera.CheckMainCamera();
        }

        /// <summary>
        /// Returns the tracked item for a bundle, creating it from the version table on first use.
        /// In AssetBundle mode an unlisted name gives null; otherwise a record is built whose name,
        /// hash and path all equal the bundle name, with size 0. Keys match exactly as given. Each
        /// call attaches a non-null lifeRef and calls UnusedResumeLoaded on the item.
        /// </summary>
        private ResItem GetResItem(object lifeRef, string bundleName)
        {
            ResItem resItem = null;
            if (!this.resItems.TryGetValue(bundleName, out resItem))
            {
                ResItem.RES_ITEM_DATA data = null;
                if (!this.resVersion.TryGetValue(bundleName, out data))
                {
                    if (IS_AB_MODE)
                    {
                        Debugger.LogWarning(string.Format("GetResItem {0}, resData must not be nil", bundleName));
                        return null;
                    }
                    data = new ResItem.RES_ITEM_DATA();
                    data.resName = bundleName;
                    data.resHash = bundleName;
                    data.resFullPath = bundleName;
                    data.resSize = 0;
                }
                resItem = new ResItem(data);
                this.resItems[bundleName] = resItem;
            }
            if (lifeRef != null)
            {
                resItem.AddLifeRef(lifeRef);
            }
            resItem.UnusedResumeLoaded();
            return resItem;
        }

        /// <summary>
        /// Returns null until the manifest is loaded. Each bundle's dependency list comes from the
        /// manifest once and is then cached. The pooled queue receives the dependencies in reverse
        /// manifest order and the requested bundle last, so the bundle is queued after all of them.
        /// Outside AssetBundle mode only the bundle itself is queued.
        /// </summary>
        private ResLoadQueue GetDependsResLoadQueue(object lifeRef, string bundleName)
        {
            if (this.bundlesManifest == null)
            {
                return null;
            }

            string[] dependencies = null;

            if(_bundlesManifestCache.ContainsKey(bundleName))
            {
                dependencies = _bundlesManifestCache[bundleName];
            }else
            {
                 dependencies = this.bundlesManifest.GetAllDependencies(bundleName);
                _bundlesManifestCache[bundleName] = dependencies;
            }

            ResLoadQueue resLoadQueue = ResLoadQueuePool.Get();
            ResItem resItem = null;
            for (int i = dependencies.Length - 1; i >= 0; i--)
            {
                if (!IS_AB_MODE)
                {
                    continue;
                }
                resItem = this.GetResItem(lifeRef, dependencies[i]);
                resItem.MarkID();
                resLoadQueue.AddJob(resItem);
            }

            // The main bundle gets no lifeRef here; callers attach it through their own GetResItem
            // call.
            resItem = this.GetResItem(null, bundleName);
            resItem.MarkID();
            resLoadQueue.AddJob(resItem);

            return resLoadQueue;
        }

        /// <summary>
        /// Starts the delayed clear described at WaitSecondsClearMemory.
        /// </summary>
        public void LowMemoryCallback()
        {
            StartCoroutine(WaitSecondsClearMemory());
        }

        public void ClearMemory(Action callback)
        {
            StartCoroutine(WaitFrameClearMemory(callback));
        }

        /// <summary>
        /// The counter starts at 2 and drops by one per call. The first two calls wait 1.6 s before
        /// unloading unused assets; the third goes below zero, resets to 2 and waits 3.2 s. Another
        /// 1.6 s passes before the GC collection.
        /// </summary>
        public IEnumerator WaitSecondsClearMemory()
        {
            m_luaGCFrequency -- ;
            if (m_luaGCFrequency < 0)
            {
                m_luaGCFrequency = 2;
                yield return new WaitForSeconds(1.6f);
            }
            yield return new WaitForSeconds(1.6f);
            Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(1.6f);
            GC.Collect();
        }

        /// <summary>
        /// Frame-paced clear: unused Unity assets are unloaded, then a GC runs, then ResFunc's own
        /// unload, then a second GC, each separated by an end-of-frame wait, and finally the
        /// optional callback.
        /// </summary>
        public IEnumerator WaitFrameClearMemory(Action callback)
        {
            Resources.UnloadUnusedAssets();
            yield return new WaitForEndOfFrame();
            GC.Collect();
            yield return new WaitForEndOfFrame();
            ResFunc.UnloadUnUseResources();
            yield return new WaitForEndOfFrame();
            GC.Collect();
            yield return new WaitForEndOfFrame();
            if (callback != null)
            {
                callback();
            }

        }
    }
}
