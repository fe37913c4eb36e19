/*
 * Caches inactive scene Transforms in named buckets so they can be reused instead of recreated.
 * WorldGoPool is a MonoBehaviour singleton holding PoolBuffers. GetBuffer finds a bucket or
 * creates one, and RecoverItem parks a Transform under a tag at a far-off position. GetItem hands
 * back the newest parked Transform with a matching tag. Every 0.5 seconds LoopCheck lets each
 * bucket destroy objects that stayed idle too long. PoolBuffer and BufferItem objects come from
 * MemoryPoolMgr, so its Fill must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// 世界对象缓存池
/// </summary>
public class WorldGoPool : MonoBehaviour
{
    /// <summary>
    /// 对象缓存池
    /// </summary>
    public class PoolBuffer : IMemoryPoolInterface
    {
        /// <summary>
        /// Values come from Init, and BufferInitSet can override them for some names.
        /// </summary>
        public struct BufferConfig
        {
            /// <summary>
            /// 上次检测时间 cd
            /// </summary>
            public float LoopCheckCdTime;

            /// <summary>
            /// 缓存不活动超时时间
            /// </summary>
            public uint InactiveTimeMax;

            /// <summary>
            /// 每次销毁缓存对象的数量
            /// </summary>
            public uint PerFrameDisposeCountMax;

            /// <summary>
            /// 回收偏移点
            /// </summary>
            public Vector3 RecoverWorldPos;
        }

        /// <summary>
        /// 缓存单体
        /// </summary>
        public class BufferItem : IMemoryPoolInterface
        {
            /// <summary>
            /// The cached object. Reset destroys its GameObject unless this field was set to null
            /// first.
            /// </summary>
            public Transform RefTrans;
            public string Tag;
            public float LastActiveTime;

            public BufferItem()
            {
            }

            public void Init()
            {
            }

            /// <summary>
            /// Runs when the item returns to MemoryPoolMgr, so returning an item that still holds a
            /// Transform destroys that object.
            /// </summary>
            public void Reset()
            {
                if (RefTrans != null)
                {
                    Object.Destroy(RefTrans.gameObject);
                    RefTrans = null;
                }

                Tag = string.Empty;
                LastActiveTime = 0f;
            }
        }

        public string Name;
        public Transform RootTrans;
        /// <summary>
        /// Parked entries in order of recovery, newest last.
        /// </summary>
        private List<BufferItem> _items;
        public BufferConfig Config;
        private float _sumReqTimes;
        private float _catchReqTimes;
        private float _lastLoopCheckTime = 0f;

        public PoolBuffer()
        {
        }

        public int BufferSize
        {
            get { return _items == null ? 0 : _items.Count; }
        }

        public float HitRate
        {
            get { return _sumReqTimes.Equals(0f) ? 0f : _catchReqTimes / _sumReqTimes; }
        }

        /// <summary>
        /// Called once when MemoryPool creates the buffer. Default settings: check every 5 seconds,
        /// treat objects idle more than 5 seconds as expired, and dispose a limited number per
        /// check.
        /// </summary>
        public void Init()
        {
            _items = new List<BufferItem>();
            _lastLoopCheckTime = 0;
            Config = new BufferConfig
            {
                LoopCheckCdTime = 5f,
                InactiveTimeMax = 5,
                PerFrameDisposeCountMax = 10,
                RecoverWorldPos = new Vector3(1000, 1000, 1000),
            };

            _sumReqTimes = 0f;
            _catchReqTimes = 0f;
        }

        /// <summary>
        /// Destroys the root GameObject and each cached object, then returns all items to
        /// MemoryPoolMgr.
        /// </summary>
        public void Reset()
        {
            Name = string.Empty;
            if (RootTrans != null)
            {
                Object.Destroy(RootTrans.gameObject);
            }

            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                MemoryPoolMgr.Instance.RecoverItem(item);
            }

            _items.Clear();
        }

        /// <summary>
        /// Expired items are disposed at most once per LoopCheckCdTime, checking from the newest
        /// entry backward.
        /// </summary>
        public void LoopCheck()
        {
            if (MapDefine.IsDebug)
            {
                // Debug only: renames the root to show cache size and hit rate. The in-use count
                // assumes handed-out objects are still children of the root.
                RootTrans.name = Name + " Ins:" + (RootTrans.childCount - _items.Count) + " Cache:" + _items.Count + " HitRate:" + HitRate;
            }

            if (_items.Count <= 0)
            {
                return;
            }

            if (Time.time - _lastLoopCheckTime < Config.LoopCheckCdTime)
            {
                return;
            }

            _lastLoopCheckTime = Time.time;
            // i counts disposals and stops once it exceeds PerFrameDisposeCountMax. With the
            // default of 10, up to 11 items go per check.
            for (int i = 0, len = _items.Count - 1; len >= 0 && i <= Config.PerFrameDisposeCountMax; len--)
            {
                BufferItem item = _items[len];
                if (Time.time - item.LastActiveTime > Config.InactiveTimeMax)
                {
                    i++;
                    _items.RemoveAt(len);
                    MemoryPoolMgr.Instance.RecoverItem(item);
                }
            }
        }

        /// <summary>
        /// Returns null when nothing with this tag is cached, and the caller must then create its
        /// own object. The Transform is returned where it was parked.
        /// </summary>
        public Transform GetItem(string tag)
        {
            _sumReqTimes++;
            Transform retVal = null;
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                if (item.Tag != tag)
                {
                    continue;
                }

                _catchReqTimes++;
                _items.RemoveAt(i);
                retVal = item.RefTrans;

                // Cleared before the item goes back to the pool, so its Reset does not destroy the
                // object being handed out.
                item.RefTrans = null;
                MemoryPoolMgr.Instance.RecoverItem(item);
                break;
            }

            return retVal;
        }

        /// <summary>
        /// Does nothing on null. Otherwise moves the object to RecoverWorldPos and records the
        /// time, which starts its idle timer.
        /// </summary>
        public void RecoverItem(string tag, Transform target)
        {
            if (target == null)
            {
                return;
            }

            target.position = Config.RecoverWorldPos;
            var item = MemoryPoolMgr.Instance.GetPoolBufferItem();
            item.RefTrans = target;
            item.Tag = tag;
            item.LastActiveTime = Time.time;
            _items.Add(item);
        }
    }

    private List<PoolBuffer> _buffers;
    private readonly float _loopCheckTime;
    private static WorldGoPool _instance;

    /// <summary>
    /// Sets the interval at which Start schedules LoopCheck.
    /// </summary>
    public WorldGoPool()
    {
        _loopCheckTime = 0.5f;
    }

    public static WorldGoPool Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _buffers = new List<PoolBuffer>();
        _instance = this;
    }

    private void Start()
    {
        // Calls LoopCheck by name, right away and then every 0.5 seconds.
        InvokeRepeating("LoopCheck", 0f, _loopCheckTime);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Each buffer also applies its own cooldown, so most calls return without disposing anything.
    /// </summary>
    private void LoopCheck()
    {
        Profiler.BeginSample("WorldGObjPool.LoopCheck");
        for (int i = _buffers.Count - 1; i >= 0; i--)
        {
            var buf = _buffers[i];
            buf.LoopCheck();
        }

        Profiler.EndSample();
    }

    /// <summary>
    /// 各种自定义
    /// </summary>
    /// <param name="bufferName"></param>
    /// <param name="target"></param>
    private void BufferInitSet(string bufferName, PoolBuffer target)
    {
        // Creates the root GameObject as a child of this object, then applies per-name overrides.
        // "MapTiles" checks every 0.5 seconds and disposes up to 60 items per check.
        target.Name = bufferName;
        target.RootTrans = new GameObject(target.Name).transform;
        target.RootTrans.parent = transform;
        switch (target.Name)
        {
            case "MapTiles":
                target.Config.LoopCheckCdTime = 0.5f;
                target.Config.PerFrameDisposeCountMax = 60;
                break;
        }
    }

    /// <summary>
    /// 获取桶缓冲
    /// </summary>
    /// <param name="bufferName"></param>
    /// <returns></returns>
    public PoolBuffer GetBuffer(string bufferName)
    {
        PoolBuffer retVal = null;
        // Scans the whole list; if two buffers share a name, the later one is returned.
        for (int i = 0; i < _buffers.Count; i++)
        {
            var buf = _buffers[i];
            if (buf.Name != bufferName)
            {
                continue;
            }

            retVal = buf;
        }

        // A missing name gets a new buffer from MemoryPoolMgr, so each name keeps one buffer until
        // Clear.
        if (retVal == null)
        {
            retVal = MemoryPoolMgr.Instance.GetPoolBuffer();
            BufferInitSet(bufferName, retVal);
            _buffers.Add(retVal);
        }

        return retVal;
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void Clear()
    {
        // Returning each buffer resets it, which destroys its root and every cached object.
        for (int i = _buffers.Count - 1; i >= 0; i--)
        {
            var pb = _buffers[i];
            MemoryPoolMgr.Instance.RecoverItem(pb);
        }

        _buffers.Clear();
        _buffers = new List<PoolBuffer>();
    }
}
