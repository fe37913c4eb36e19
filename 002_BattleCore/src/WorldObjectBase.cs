/*
 * Handles the shared lifecycle of map objects, each drawn as either a pooled prefab instance or a
 * pooled sprite holder. Subclasses fill PrefabBundlePath or SpriteName, IsInVision and Location,
 * usually in their pool SetData. InstanceGObj then takes a pool buffer named after the subtype and
 * reuses a pooled transform, starts an asynchronous prefab load, or builds a sprite GameObject.
 * Each of these paths ends in OnPrefabReadyUse, which positions the transform, creates a HUD and
 * calls the AfterInstanceGObj hook. RecoverObject runs BeforeRecover, returns effects, HUD and
 * transform, resets the fields and bumps a counter so that load callbacks started before the
 * recovery are ignored.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.Rendering;

public abstract class WorldObjectBase
{
    /// <summary>
    /// Buffer picked by GetTypeName. It stays null until the first visible InstanceGObj and is set
    /// back to null by RecoverObject, which OnPrefabLoadFinished treats as "already recovered".
    /// </summary>
    protected WorldGoPool.PoolBuffer GoPoolBuffer;
    public Transform ObjTrans;
    public string PrefabBundlePath;
    public float PosOffsetY = 0f;
    public string SpriteName;
    protected int MonsterProtoId;
    /// <summary>
    /// Handle from WorldHUDMgr.CreateHUD, later passed back to RemoveHUD.
    /// </summary>
    protected int HudHandle = 0;
    public int PrefabHashCode;
    public string ObjName;
    public int ObjLevel;

    private WorldObjectType _objType;
    /// <summary>
    /// Effects keyed by an int id; RecoverObject hands each non-null one back to WorldPoolMgr under
    /// that same key. May be null.
    /// </summary>
    public Dictionary<int, Transform> EffectCache;

    private bool _isInVision;
    private Vector3 _location;
    /// <summary>
    /// Set at the end of every InstanceGObj call, even when nothing was drawn, so later calls do
    /// nothing until RecoverObject clears it.
    /// </summary>
    private bool _isDrawed = false;
    /// <summary>
    /// Generation counter, incremented once per recovery.
    /// </summary>
    private int _recoverCount = 0;

    public bool IsInVision
    {
        get { return _isInVision; }
        set { _isInVision = value; }
    }

    public virtual Vector3 Location
    {
        get { return _location; }
        set { _location = value; }
    }

    /// <summary>
    /// Returns 2 when an asynchronous prefab load was started and 0 otherwise. A prefab path takes
    /// precedence over SpriteName; with neither set, nothing is created.
    /// </summary>
    public float InstanceGObj()
    {
        Profiler.BeginSample("[Debug]InstanceGObj 1.1");
        // Stored for OnPrefabLoadFinished, which needs the type once the load completes.
        _objType = GetObjType();

        float delay = 0;


        if (IsInVision && !_isDrawed)
        {
            if (GoPoolBuffer == null)
            {
                string poolName = GetTypeName();
                GoPoolBuffer = WorldGoPool.Instance.GetBuffer(poolName);
            }

            Transform trans = null;

            if (!string.IsNullOrEmpty(PrefabBundlePath))
            {
                trans = GoPoolBuffer.GetItem(PrefabBundlePath);

                if (trans == null)
                {
                    delay = 2;
                    // The callback compares this captured copy with the live counter. Example: the
                    // load starts at count 3, RecoverObject raises it to 4, and the callback sees
                    // 3 != 4 and drops the result.
                    int recoverCount = _recoverCount;
                    ResFunc.ReadSimpleResSync<GameObject>(null, ResExtType.Prefab, PrefabBundlePath, null,
                        (origin, loadID) =>
                        {
                            if (recoverCount == _recoverCount)
                            {
                                OnPrefabLoadFinished(origin, loadID);
                            }
                        });
                }
                else
                {
                    OnPrefabReadyUse(trans);
                }
            }
            else if (!string.IsNullOrEmpty(SpriteName))
            {
                // All sprite objects share one pool key whatever their sprite name, because the
                // sprite is reassigned below on every use.
                trans = GoPoolBuffer.GetItem(SpriteRenderType);
                SpriteRenderer sRenderer = null;
                GameObject gObj = null;
                if (trans == null)
                {
                    gObj = new GameObject();
                    trans = gObj.transform;
                    trans.SetParent(GoPoolBuffer.RootTrans, false);
                    // A new holder is turned to the camera root's angles; pooled holders keep
                    // their earlier rotation.
                    trans.rotation = Quaternion.Euler(Singleton<WorldCameraMgr>.Instance.GetCameraRoot().localEulerAngles);
                }
                else
                {
                    gObj = trans.gameObject;
                }

                // A pooled holder may already carry a SpriteRenderer, so one is added only when it
                // is absent.
                sRenderer = gObj.GetComponent<SpriteRenderer>() == null
                    ? gObj.AddComponent<SpriteRenderer>()
                    : gObj.GetComponent<SpriteRenderer>();
                Singleton<WorldResMgr>.Instance.SetSprite(SpriteName, sRenderer, "6", ObjLevel);


                OnPrefabReadyUse(trans);
            }
        }

        Profiler.EndSample();
        _isDrawed = true;
        return delay;
    }

    /// <summary>
    /// BeforeRecover runs first, while ObjTrans and subclass state are still set. The subclass
    /// overrides also return the object to its data pool.
    /// </summary>
    public void RecoverObject()
    {
        BeforeRecover();

        if (EffectCache != null && EffectCache.Count > 0)
        {
            foreach (var uiEffectItem in EffectCache)
            {
                if (uiEffectItem.Value != null)
                {
                    Singleton<WorldPoolMgr>.Instance.RemoveEffectToPool(uiEffectItem.Value, uiEffectItem.Key);
                }
            }

            EffectCache.Clear();
        }
        
        Singleton<WorldHUDMgr>.Instance.RemoveHUD(HudHandle);
        if (ObjTrans != null)
        {
            // The transform goes back under the same key it was taken with: the prefab path, or
            // the shared sprite key.
            if (!string.IsNullOrEmpty(PrefabBundlePath))
            {
                GoPoolBuffer.RecoverItem(PrefabBundlePath, ObjTrans.transform);
            }
            else if (!string.IsNullOrEmpty(SpriteName))
            {
                GoPoolBuffer.RecoverItem(SpriteRenderType, ObjTrans.transform);
            }
        }

        ObjTrans = null;
        ObjName = string.Empty;
        ObjLevel = 0;
        IsInVision = false;
        PrefabBundlePath = string.Empty;
        SpriteName = string.Empty;
        PrefabHashCode = 0;
        PosOffsetY = 0;
        HudHandle = 0;
        _isDrawed = false;
        GoPoolBuffer = null;
        _recoverCount++;
    }

    protected virtual void BeforeRecover()
    {
    }

    protected virtual void AfterInstanceGObj()
    {
    }

    /// <summary>
    /// Reached only when the generation still matches. Throws if the prefab failed to load, returns
    /// early if the object is out of vision, and otherwise instantiates a new copy under the buffer
    /// root.
    /// </summary>
    private void OnPrefabLoadFinished(GameObject origin, int loadID)
    {
        Profiler.BeginSample("[Debug]OnPrefabLoadFinished");

        if (origin == null)
        {
            throw new Exception(PrefabBundlePath + "预制物不存在或加载失败");
        }

        if (!IsInVision)
        {
            return; // 加载完成时已经不可见了,这个时间是有可能耗费很久的,没必要继续执行
        }

        if (GoPoolBuffer != null) //如果为null 表示已经回收过了
        {
            ObjTrans = UnityEngine.Object.Instantiate(origin).transform;
            if (_objType == WorldObjectType.WorldObjectMonster || _objType == WorldObjectType.WorldObjectMarch)//怪物和行军单位需要计入引用
            {
                ResFunc.AddLifeRef(ObjTrans, PrefabBundlePath);
            }
            ObjTrans.SetParent(GoPoolBuffer.RootTrans, false);
            // Rotation is applied only when a camera root exists.
            if (Singleton<WorldCameraMgr>.Instance.GetCameraRoot())
            {
                ObjTrans.rotation = Quaternion.Euler(Singleton<WorldCameraMgr>.Instance.GetCameraRoot().localEulerAngles);
            }

            OnPrefabReadyUse(ObjTrans);
            Profiler.EndSample();
        }
    }

    /// <summary>
    /// Final step shared by pooled, freshly loaded and sprite objects.
    /// </summary>
    private void OnPrefabReadyUse(Transform trans)
    {
        Profiler.BeginSample("[Debug]OnPrefabReadyUse create hud");
        ObjTrans = trans;
        // Location itself is shifted, so it keeps the offset afterwards. Example: (3,5,0) with
        // PosOffsetY 0.5 becomes (3,5.5,0).
        Location = new Vector3(0, PosOffsetY, 0) + Location;
        ObjTrans.position = Location;

        HudHandle = Singleton<WorldHUDMgr>.Instance.CreateHUD(this);
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]OnPrefabReadyUse AfterInstanceGObj");
        AfterInstanceGObj();
        Profiler.EndSample();
    }


    /// <summary>
    /// Only monsters and marches are told apart; OnPrefabLoadFinished uses this to decide on
    /// lifetime references.
    /// </summary>
    private WorldObjectType GetObjType()
    {
        if (this is WorldObjectMonster)
        {
            return WorldObjectType.WorldObjectMonster;
        }
        else if (this is WorldObjectMarch)
        {
            return WorldObjectType.WorldObjectMarch;
        }
        else
        {
            return WorldObjectType.Unknow;
        }
    }

    /// <summary>
    /// Names the pool buffer per subtype. Because of the `is` checks, a subclass of a listed type
    /// gets its parent's name, and unlisted types share "Defalut".
    /// </summary>
    private string GetTypeName()
    {
        if (this is WorldObjectMonster)
        {
            return "WorldObjectMonster";
        }
        else if (this is WorldObjectCity)
        {
            return "WorldObjectCity";
        }
        else if (this is WorldObjectRelics)
        {
            return "WorldObjectRelics";
        }
        else if (this is WorldObjectRes)
        {
            return "WorldObjectRes";
        }
        else if (this is WorldObjectMarch)
        {
            return "WorldObjectMarch";
        }
        else if (this is WorldObjectWonder)
        {
            return "WorldObjectWonder";
        }
        else if (this is WorldObjectBelong)
        {
            return "WorldObjectBelong";
        }
        else
        {
            return "Defalut";
        }
    }

    /// <summary>
    /// Pool key shared by every sprite-based object.
    /// </summary>
    private static string SpriteRenderType = "SpriteRenderType";
}
