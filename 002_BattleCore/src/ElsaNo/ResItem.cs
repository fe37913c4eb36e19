/*
 * Tracks one AssetBundle through its lifetime: opening it synchronously or as a coroutine, reading
 * assets out of it, and deciding when it may be released. Load and LoadSync move the state from
 * UNLOADED through LOADING to LOADED, then hand every queued finish callback the item once. Reads
 * on a loaded item call UnusedResumeLoaded, which pulls it back to LOADED and stamps its active
 * time. Check drops dead weak references and, when nothing keeps the item in use, moves it one
 * step toward WILL_UNLOAD, the state a non-forced Unload requires before it releases the bundle.
 * Clear returns the item to UNLOADED so a later Load reopens the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

namespace ElsaNo
{
    /// <summary>
    /// 资源列表中的某一项信息
    /// </summary>
    public class ResItem : IAddLifeRef
    {
        /// <summary>
        /// 资源项状态
        /// </summary>
        public enum RES_ITEM_STATE
        {
            /// <summary>
            /// Value 0 is shared by LOADING and INIT, which is why the constructor sets UNLOADED
            /// explicitly: a new item must not look like one being loaded.
            /// </summary>
            LOADING = 0,        // 正在加载中
            /// <summary>
            /// The lower bound of the loaded states (ResMgr reads an item directly when its state
            /// is above INIT and below WILL_UNLOAD); an item still loading is not above it.
            /// </summary>
            INIT = LOADING,
            /// <summary>
            /// The numeric order is relied on. LoadSync and Load treat any value below UNLOADED as
            /// already loaded, Unload needs at least WILL_UNLOAD, and ResLoadQueue binds references
            /// only to states strictly between LOADING and UNLOADED.
            /// </summary>
            LOADED = 1,         // 加载完成，正在使用
            UNUSED = 2,         // 无寿命计数，但是正在被某个队列加载读取使用，暂时不能回收释放
            WILL_UNLOAD = 3,    // 将要被回收到然后等待释放
            UNLOADED = 4,       // 资源已被回收
        }

        /// <summary>
        /// 资源静态数据项
        /// </summary>
        public class RES_ITEM_DATA
        {
            public string resName;
            public string resHash;
            public int resSize;
            public string resFullPath;    // 没有后缀

            /// <summary>
            /// Fields start as empty strings rather than null, so ToString and resName reads return
            /// a non-null string.
            /// </summary>
            public RES_ITEM_DATA()
            {
                resName = string.Empty;
                resHash = string.Empty;
                resSize = 0;
                resFullPath = string.Empty;
            }

            public override string ToString()
            {
                return resFullPath;
            }
        }

        /// <summary>
        /// Seconds after the last load or read during which Check still reports the item in use.
        /// For example, last active at 10.0 keeps it protected until Time.time reaches 13.0.
        /// </summary>
        private const int UNLOAD_PROTECTED_CD = 3;
        /// <summary>
        /// Shared by all items. MarkID hands out 1, 2, 3 and so on, and ResetID restarts the count
        /// at 0.
        /// </summary>
        private static int idSeed = 0;
        /// <summary>
        /// Changed only by UpdateTimeRecord, and only while the state is UNLOADED, as a running
        /// halving average of the gaps between activity stamps.
        /// </summary>
        private float avgRequestSpaceTime;   // 平均请求间隔时间
        private RES_ITEM_STATE state;
        private RES_ITEM_DATA data;
        /// <summary>
        /// Time.time of the last load or read. 0 means never active, and both Check and
        /// UpdateTimeRecord treat it as no record.
        /// </summary>
        private float lastActiveTime = 0.0f; // 上次活跃时间
        private int loadTimes = 0;
        /// <summary>
        /// Weak references, so the item does not keep its holders alive. Dead entries are dropped
        /// by Check and RemoveLifeRef, and 8 is only the initial capacity.
        /// </summary>
        private List<WeakReference> lifeRefs = new List<WeakReference>(8);
        private AssetBundle bundle = null;
        /// <summary>
        /// Cache filled by BundleMainAsset. Once set, it is returned for every later main-asset
        /// request, whatever type is requested.
        /// </summary>
        private UnityEngine.Object bundleMainAsset = null;
        /// <summary>
        /// True while an asset read is in progress. Check counts it as use, so the item is not
        /// moved toward unloading in the middle of a read.
        /// </summary>
        private bool isReadingAsset = false;
        private int id = 0; // 编辑器专用，区分重复使用的资源

        /// <summary>
        /// 最近一次有本剧对象的时间
        /// </summary>
        public float LastActiveTime { get { return lastActiveTime; } }

        /// <summary>
        /// 加载次数
        /// </summary>
        public int LoadTimes { get { return loadTimes; } }

        /// <summary>
        /// 平均请求间隔时间
        /// </summary>
        public float AvgRequestSpaceTime { get { return avgRequestSpaceTime; } }

        /// <summary>
        /// 资源主体
        /// </summary>
        public AssetBundle Bundle { get { return bundle; } }

        /// <summary>
        /// 资源的当前状态
        /// </summary>
        public RES_ITEM_STATE State { get { return state; } private set { state = value; } }

        /// <summary>
        /// 资源静态数据，这个保存资源的静态信息，正常情况下当ItemState为ResItemState_Loading（正在加载）时可以获取到该信息，
        /// </summary>
        public RES_ITEM_DATA Data { get { return data; } private set { data = value; } }

        /// <summary>
        /// 加载完成事件回调（这个回调在Load之前的注册才有效）
        /// 每次读取完成后（无论是主动加载还是读取已经加载成功资源）清空
        /// </summary>
        public event Action<ResItem> OnLoadFinishedEvent;
        
        /// <summary>
        /// 编辑器专用，ID从1开始，运行时请勿使用。
        /// </summary>
        public int ID { get { return id; } }

        /// <summary>
        /// A new item holds only its static data and starts UNLOADED, so the first Load or LoadSync
        /// opens the file.
        /// </summary>
        public ResItem(RES_ITEM_DATA data)
        {
            Data = data;
            State = RES_ITEM_STATE.UNLOADED;
            isReadingAsset = false;
        }

        public override string ToString()
        {
            return null == Data ? string.Empty : Data.resName;
        }

        /// <summary>
        /// Resets to UNLOADED but keeps lastActiveTime and loadTimes, so timing history and the
        /// load count survive an unload. It does not unload the bundle; Unload and UnloadBundleOnly
        /// do that before calling it.
        /// </summary>
        private void Clear()
        {
            bundle = null;
            isReadingAsset = false;
            State = RES_ITEM_STATE.UNLOADED;
            lifeRefs.Clear();
        }

        /// <summary>
        /// Returns whether the item is still in use. When it is not, the item moves one step:
        /// LOADED to UNUSED, or UNUSED to WILL_UNLOAD. An item already UNLOADED returns false and
        /// nothing changes.
        /// </summary>
        public bool Check()
        {
            if (State == RES_ITEM_STATE.UNLOADED)
            {
                return false;
            }

            bool finalIsUsing = false;

            // 清理已经释放的引用
            for (int i = lifeRefs.Count - 1; i >= 0; i--)
            {
                WeakReference item = lifeRefs[i];

                // 事实证明Unity的Object销毁并不会是引用变成空，要特别注意。
                bool isNeedRemove = item.Target == null || ((item.Target is UnityEngine.Object) && ((UnityEngine.Object)item.Target) == null);

                // 为了清理使用计数权重。
                if (isNeedRemove)
                {
                    lifeRefs.RemoveAt(i);
                }
                else
                {
                    break; // 一旦发现有效的对象那么其后一定是有效对象，这样就无强制从头遍历了。
                }
            }

            // 判断当前是否正在被使用。
            bool isProtected = !lastActiveTime.Equals(0.0f) &&
                Time.time - lastActiveTime < UNLOAD_PROTECTED_CD;
            // Any one reason counts: an activity stamp within UNLOAD_PROTECTED_CD, a read in
            // progress, or a live reference. With no references and last active at 10.0, Check at
            // 12.9 returns true and leaves the state alone, while Check at 13.0 returns false and
            // marks the item.
            finalIsUsing = isProtected || isReadingAsset || lifeRefs.Count > 0;

            // 判断是否需要标记为未使用
            if (!finalIsUsing)
            {
                // Advances only one step per call, so getting from LOADED to WILL_UNLOAD takes two
                // consecutive Checks that find no use.
                MarkUnused();
            }
            return finalIsUsing;
        }

        /// <summary>
        /// 增加一个生存引用
        /// </summary>
        /// <param name="obj">用于产生生存引用的对象</param>
        public void AddLifeRef(object obj)
        {
            if (lifeRefs == null)
            {
                return;
            }
            // The same object may be added more than once, and each addition is a separate entry.
            lifeRefs.Add(new WeakReference(obj));
        }

        /// <summary>
        /// 移除目标所有引用
        /// </summary>
        /// <param name="obj"></param>
        public void RemoveLifeRef(object obj)
        {
            if (lifeRefs == null)
            {
                return;
            }

            // Walks from the newest entry backwards, dropping dead entries on the way, and removes
            // only the newest entry whose target is obj by reference. An object added twice keeps
            // one entry, and dead entries older than the match stay in the list.
            for (int i = lifeRefs.Count - 1; i >= 0; i--)
            {
                WeakReference item = lifeRefs[i];
                if (item.Target == null || ((item.Target is UnityEngine.Object) && ((UnityEngine.Object)item.Target) == null))
                {
                    lifeRefs.RemoveAt(i);
                }
                else if (item.Target == obj)
                {
                    lifeRefs.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 判断当前资源是否没有引用
        /// </summary>
        /// <returns></returns>
        public bool IsNilRef()
        {
            // Dead entries still in the list count as references here until Check or RemoveLifeRef
            // drops them.
            return null == lifeRefs || lifeRefs.Count == 0;
        }

        public string MainResName()
        {
            return Data.resName;
        }

        /// <summary>
        /// 同步从磁盘读取AssetBundle
        /// </summary>
        /// <param name="onReadFinished">加载完成后执行，只有这个回调可注册，且在之前注册的所有回调会被无条件执行以免堆积（但仅有第一次注册的加载目标方可触发加载，之后加载完成未清理之前注册的都会正常格式运行）</param>
        public void LoadSync(Action<ResItem> onReadFinished)
        {
            // The callback is queued before any state test. A caller arriving while the item is
            // LOADING is therefore served by the TriggerFinishedEvent of the load already running.
            OnLoadFinishedEvent += onReadFinished;

            // 正在加载中，等待加载完成后统一回调
            if (state == RES_ITEM_STATE.LOADING)
            {
                // LoadSync moves from LOADING to LOADED without yielding, so LOADING seen here
                // comes from an asynchronous Load in progress. The queued callback runs when that
                // coroutine finishes.
                return;
            }

            // 已经加载过直接回调，以免产生重复加载
            if ((int)state < (int)ResItem.RES_ITEM_STATE.UNLOADED)
            {
                // LOADED, UNUSED and WILL_UNLOAD land here. Callbacks fire at once without
                // reloading, and the state is not moved back to LOADED.
                TriggerFinishedEvent();
                return;
            }

            // 同步加载文件
            loadTimes++;
            State = RES_ITEM_STATE.LOADING;
            // Runs synchronously. The state becomes LOADED even when LoadFromFile returns null;
            // later reads then see a null bundle and report null.
            bundle = AssetBundle.LoadFromFile(Data.resFullPath);
            State = RES_ITEM_STATE.LOADED;
            // Stamps lastActiveTime, which opens the UNLOAD_PROTECTED_CD window that Check tests.
            UpdateTimeRecord();
            TriggerFinishedEvent();
        }

        /// <summary>
        /// 从Assetbundle包中抽取资源
        /// 1、资源属于本包
        /// 2、资源未被加载或者被卸载
        /// 3、AssetBundle为本资源bundle
        /// 提示：只有在加载队列中的资源才绑定引用。
        /// </summary>
        /// <param name="onReadFinished"></param>
        /// <returns></returns>
        public IEnumerator Load(Action<ResItem> onReadFinished)
        {
            OnLoadFinishedEvent += onReadFinished;

            // 正在加载中，等待加载完成后统一回调
            if (state == RES_ITEM_STATE.LOADING)
            {
                yield break;
            }

            // 已经加载过直接回调，以免产生重复加载
            if ((int)state < (int)ResItem.RES_ITEM_STATE.UNLOADED)
            {
                TriggerFinishedEvent();
                yield break;
            }

            // 开始异步加载Bundle
            loadTimes++;
            // Set before the yield, so any Load or LoadSync call arriving while the file is
            // opening only queues its callback.
            State = RES_ITEM_STATE.LOADING;
            AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(Data.resFullPath);
            yield return req;

            // 标记当前加载好的bundle
            bundle = req.assetBundle;
            // As in LoadSync, LOADED is set even when the request produced no bundle.
            State = RES_ITEM_STATE.LOADED;
            UpdateTimeRecord();
            // Runs the callbacks of every caller that queued during the yield, then empties the
            // event.
            TriggerFinishedEvent();
        }

        /// <summary>
        /// For GameObject, Material and Texture the lookup is filtered by type. For any other T the
        /// name is looked up untyped, so a caller casting with as T gets null when the object found
        /// has another type.
        /// </summary>
        private UnityEngine.Object LoadAsset<T>(string assetName) where T : UnityEngine.Object
        {
            if (typeof(T) == typeof(GameObject) ||
                (typeof(T) == typeof(Material)) ||
                typeof(T) == typeof(Texture))
            {
                return bundle.LoadAsset<T>(assetName);
            }
            return bundle.LoadAsset(assetName);
        }

        /// <summary>
        /// Asynchronous twin of LoadAsset with the same type rule. Callers read the result from the
        /// request's asset after it completes.
        /// </summary>
        private AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : UnityEngine.Object
        {
            if (typeof(T) == typeof(GameObject) ||
                (typeof(T) == typeof(Material)) ||
                typeof(T) == typeof(Texture))
            {
                return bundle.LoadAssetAsync<T>(assetName);
            }
            return bundle.LoadAssetAsync(assetName);
        }

        /// <summary>
        /// 使用同步方法刘加载主体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private UnityEngine.Object BundleMainAsset<T>() where T : UnityEngine.Object
        {
            // Runs only while nothing is cached and a bundle exists. It keeps the first asset, in
            // GetAllAssetNames order, whose name does not end in .fbx or .FBX and that loads
            // non-null through LoadAsset<T>. If none loads, it returns null and scans again on the
            // next call.
            if (null == bundleMainAsset && null != bundle)
            {
                isReadingAsset = true;
                string[] allNames = bundle.GetAllAssetNames();
                foreach (string assetName in allNames)
                {
                    // 排除FBX
                    if (assetName.EndsWith(".fbx") || assetName.EndsWith(".FBX"))
                    {
                        continue;
                    }

                    // 从AB中加载实体
                    bundleMainAsset = LoadAsset<T>(assetName);
                    if (bundleMainAsset != null)
                    {
                        break;
                    }
                }
                isReadingAsset = false;
            }
            return bundleMainAsset;
        }

        /// <summary>
        /// 以同步方式从ab包中读取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assetName"></param>
        /// <param name="onReadFinished"></param>
        /// <param name="requestID">请求ID，用于区分返回，注意返回值可能为null即使有assetName</param>
        /// <param name="requestIns">是否需要实例化（如果资源是GameObject）</param>
        /// <returns></returns>
        public int ReadSync<T>(string assetName, Action<T, int> onReadFinished, int requestID, bool requestIns)
            where T : UnityEngine.Object
        {
            // A missing bundle is reported through the callback with request id 0 instead of the
            // caller's requestID, and the method also returns 0. A successful read returns
            // requestID.
            if (bundle == null)
            {
                onReadFinished(null, 0);
                return 0;
            }
            if (null == onReadFinished)
            {
                Debugger.LogWarning("Read<T> onLoadFinished is must.");
                return 0;
            }

            // 使用资源，结束隐退，取消隐退队列中的项目
            UnusedResumeLoaded();

            // By this point UnusedResumeLoaded has revived an UNUSED or WILL_UNLOAD item and
            // restarted its protection window. An empty or null name asks for the main asset:
            // bundle.mainAsset is tried first, then BundleMainAsset as a fallback.
            if (string.IsNullOrEmpty(assetName))
            {
                T mainAsset = bundle.mainAsset as T;

                // 如果mainAsset没有卸载，会加载失败的
                if (bundle.mainAsset == null)
                {
                    mainAsset = BundleMainAsset<T>() as T;
                }

                // 添加实例化逻辑
                if (requestIns && mainAsset is GameObject)
                {
                    // Instantiate appends a (Clone) suffix to the name, so the clone is renamed to
                    // the source name and callers see the asset's own name.
                    T ins = GameObject.Instantiate(mainAsset) as T;
                    ins.name = mainAsset.name;
                    onReadFinished(ins, requestID);
                }
                else
                {
                    onReadFinished(mainAsset, requestID);
                }
            }
            else
            {
                // The as T cast yields null when the name is absent or the object found has
                // another type. The callback then receives null together with the caller's
                // requestID.
                T asset = LoadAsset<T>(assetName) as T;
                if (requestIns && asset is GameObject)
                {
                    T ins = GameObject.Instantiate(asset) as T;
                    ins.name = asset.name;
                    onReadFinished(ins, requestID);
                }
                else
                {
                    onReadFinished(asset, requestID);
                }
            }
            return requestID;
        }

        /// <summary>
        /// 以同步方式从Ab包中读取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="onReadFinished"></param>
        public void ReadArraySync<T>(Action<UnityEngine.Object[]> onReadFinished) where T : UnityEngine.Object
        {
            // As in ReadSync, a missing bundle is reported before the callback is checked.
            // Otherwise every asset of type T is loaded in one call.
            if (null == bundle)
            {
                onReadFinished(null);
                return;
            }
            if (null == onReadFinished)
            {
                Debugger.LogWarning("ReadArraySync<T> onLoadFinished is must.");
                return;
            }

            // 使用资源，结束隐退，取消隐退队列中的项目
            UnusedResumeLoaded();

            onReadFinished(bundle.LoadAllAssets<T>());
        }

        /// <summary>
        /// 从Assetbundle包中抽取资源
        /// </summary>
        /// <param name="assetName">"-Main-"</param>
        /// <param name="onReadFinished"></param>
        /// <param name="requestID">请求ID，用于区分返回，注意返回值可能为null即使有assetName</param>
        /// <param name="requestIns">是否需要实例化（如果资源是GameObject）</param>
        /// <returns></returns>
        public IEnumerator Read<T>(string assetName, Action<T, int> onReadFinished, int requestID, bool requestIns)
            where T : UnityEngine.Object
        {
            if (bundle == null)
            {
                onReadFinished(null, 0);
                yield break;
            }
            if (null == onReadFinished)
            {
                Debugger.LogWarning("Read<T> onLoadFinished is must.");
                yield break;
            }

            // 使用资源，结束隐退，取消隐退队列中的项目
            UnusedResumeLoaded();

            // The main-asset path waits until the end of the frame, then checks the bundle again,
            // because an Unload or UnloadBundleOnly during the wait sets it to null.
            if (string.IsNullOrEmpty(assetName))
            {
                // 等待一帧后再读取主体
                yield return new WaitForEndOfFrame();
                if (null == bundle)
                {
                    Debugger.LogError(string.Format("Read<T> invalid, {0} bundle is nil.", Data.resName));
                    onReadFinished(null, requestID);
                    yield break;
                }
                T mainAsset = bundle.mainAsset as T;

                // mainAsset不存在时从包中加载主体
                if (null == bundle.mainAsset)
                {
                    mainAsset = BundleMainAsset<T>() as T;
                }

                if (requestIns && mainAsset is GameObject)
                {
                    if (null != mainAsset)
                    {
                        T ins = GameObject.Instantiate(mainAsset) as T;
                        ins.name = mainAsset.name;
                        onReadFinished(ins, requestID);
                    }
                    else
                    {
                        Debugger.LogWarning(string.Format("Read<T> may be invalid, {0} clone is nil.", Data.resName));
                        onReadFinished(null, requestID);
                    }
                }
                else
                {
                    onReadFinished(mainAsset, requestID);
                }
            }
            else
            {
                // Stays true across the yield, so Check reports the item as in use and a
                // non-forced Unload leaves it loaded until the request completes.
                isReadingAsset = true;
                AssetBundleRequest bundleReq = LoadAssetAsync<T>(assetName);
                yield return bundleReq;
                isReadingAsset = false;
                // A load that produced nothing reports request id 0. The main-asset path keeps
                // requestID instead.
                if (bundleReq.asset == null)
                {
                    onReadFinished(null, 0);
                    yield break;
                }

                if (requestIns && bundleReq.asset is GameObject)
                {
                    // Renamed for the same reason as the synchronous clone: it keeps the source
                    // name without the (Clone) suffix.
                    T ins = GameObject.Instantiate(bundleReq.asset as T) as T;
                    ins.name = bundleReq.asset.name;
                    onReadFinished(ins, requestID);
                }
                else
                {
                    onReadFinished(bundleReq.asset as T, requestID);
                }
            }
        }

        /// <summary>
        /// 从Assetbundle包中抽取资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="onReadFinished"></param>
        /// <returns></returns>
        public IEnumerator ReadArray<T>(Action<UnityEngine.Object[]> onReadFinished) where T : UnityEngine.Object
        {
            if (null == bundle)
            {
                onReadFinished(null);
                yield break;
            }
            if (null == onReadFinished)
            {
                Debugger.LogWarning("ReadArray<T> onLoadFinished is must.");
                yield break;
            }

            // 使用资源，结束隐退，取消隐退队列中的项目
            UnusedResumeLoaded();

            // Marked as reading, as in Read, while all assets of type T load asynchronously.
            isReadingAsset = true;
            AssetBundleRequest bundleReq = bundle.LoadAllAssetsAsync<T>();
            yield return bundleReq;
            isReadingAsset = false;

            // asset holds the first loaded object, so a null here means nothing of type T was
            // found, and the callback receives null rather than an empty array.
            if (null == bundleReq.asset)
            {
                onReadFinished(null);
            }
            else
            {
                onReadFinished(bundleReq.allAssets);
            }
        }

        /// <summary>
        /// 资源卸载
        /// </summary>
        /// <param name="isForce">是否强制卸载</param>
        public void Unload(bool isForce = false)
        {
            // Check also runs for its side effect. From LOADED, the first non-forced Unload only
            // reaches UNUSED and returns; a second one, still outside the protection window,
            // reaches WILL_UNLOAD and releases the bundle. A forced call skips both guards.
            bool isUsing = Check();
            if (isUsing && !isForce)
            {
                return;
            }
            if (state < RES_ITEM_STATE.WILL_UNLOAD && !isForce)
            {
                return;
            }
            Profiler.BeginSample("LoopCheck-Item-Unload");

            // 卸载自身相关的资源
            if (bundle != null)
            {
                // Passing true also unloads every object already loaded from this bundle, so
                // assets handed out by Read and ReadSync are destroyed with it.
                bundle.Unload(true);
            }
            Clear();
            Profiler.EndSample();
        }

        /// <summary>
        /// 直接清理资源（不进行强制检测引用，强制释放，忽略隐退状态）
        /// </summary>
        /// <param name="isForce">强制不依赖Unity的内部检测</param>
        public void UnloadBundleOnly(bool isForce = false)
        {
            // Skips Check and the state guard entirely. isForce becomes the bundle's
            // unload-all-objects flag: false drops only the bundle and keeps assets already read,
            // while true destroys them as Unload does.
            Profiler.BeginSample("Manual-Item-Unload");

            if (bundle != null)
            {
                bundle.Unload(isForce);
            }

            Clear();
            Profiler.EndSample();
        }

        // 使用资源，结束隐退，取消隐退队列中的项目
        public void UnusedResumeLoaded()
        {
            // Only UNUSED and WILL_UNLOAD are revived, so a LOADING or UNLOADED item keeps its
            // state. The timestamp is refreshed in every case, restarting the protection window.
            if (State == RES_ITEM_STATE.UNUSED ||
                State == RES_ITEM_STATE.WILL_UNLOAD)
            {
                State = RES_ITEM_STATE.LOADED;
            }
            UpdateTimeRecord();
        }

        public void MarkID()
        {
            // An id is assigned only once per item. After ResetID, newly marked items start again
            // at 1 while earlier items keep their ids, so ids can repeat across a reset.
            if (id <= 0)
            {
                id = ++idSeed;
            }
        }

        /// <summary>
        /// 重置ID
        /// </summary>
        public static void ResetID()
        {
            idSeed = 0;
        }

        /// <summary>
        /// Sets the state directly, without the transition rules MarkUnused and UnusedResumeLoaded
        /// apply.
        /// </summary>
        public void ChangeState_EditorOnly(RES_ITEM_STATE targetState)
        {
            State = targetState;
        }

        /// <summary>
        /// WILL_UNLOAD, LOADING and UNLOADED are left unchanged, so repeated unused Checks stop at
        /// WILL_UNLOAD.
        /// </summary>
        private void MarkUnused()
        {
            if (State == RES_ITEM_STATE.LOADED)
            {
                State = RES_ITEM_STATE.UNUSED;
            }
            else if (State == RES_ITEM_STATE.UNUSED)
            {
                State = RES_ITEM_STATE.WILL_UNLOAD;
            }
        }

        private void TriggerFinishedEvent()
        {
            // The event is detached before it is invoked, so each callback runs once. A callback
            // that calls Load or LoadSync again registers on a fresh event instead of the one
            // being invoked.
            Action<ResItem> onFinished = OnLoadFinishedEvent;
            OnLoadFinishedEvent = null;
            if (null == onFinished)
            {
                return;
            }
            onFinished(this);
        }

        /// <summary>
        /// 更新时间记录
        /// </summary>
        private void UpdateTimeRecord()
        {
            // The average changes only when this runs while UNLOADED and an earlier stamp exists.
            // The first gap is taken as it is, and later gaps are averaged with the old value:
            // stamps at 10 and 16 give 6, then a next gap of 4 gives (4 + 6) / 2 = 5.
            if (State == RES_ITEM_STATE.UNLOADED)
            {
                if (!lastActiveTime.Equals(0.0f))
                {
                    if (avgRequestSpaceTime.Equals(0.0f))
                    {
                        avgRequestSpaceTime = Time.time - lastActiveTime;
                    }
                    else
                    {
                        avgRequestSpaceTime = ((Time.time - lastActiveTime) + avgRequestSpaceTime) / 2f;
                    }
                }
            }
            // The stamp is written whatever the state.
            lastActiveTime = Time.time;
        }
    }
}
