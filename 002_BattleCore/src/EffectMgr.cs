/*
 * Loads effect prefabs asynchronously, attaches them to scene objects or FairyGUI components, and
 * destroys tracked EffectObj entries by guid. AddEffById and AddUIEffById read "path" and "times"
 * from the Lua config returned by "GetEffectConifg". AddParticleEffectById reads
 * ConfigManager.DicEffects and goes through AddParticleEffect. Every load passes through
 * LoadEffectAsyn, which adds a life reference and an AEEffect component before the caller's
 * callback runs. RemoveEffect and FindEffectGameObject later find effects by the effectId written
 * onto that AEEffect.
 */
using System.Collections.Generic;
using XLua;
using UnityEngine;

public class EffectMgr : Singleton<EffectMgr>
{
    private const string PathPrefabs = "Effect/Prefabs/";
    /// <summary>
    /// Tracked effect objects keyed by guid; OnDestroyPoolObj destroys an entry and removes it from
    /// this map.
    /// </summary>
    private readonly Dictionary<int, EffectObj> _dicActiveEffectPc = new Dictionary<int, EffectObj>();
    /// <summary>
    /// Scene object named "[EffectMgr]"; each call to Init creates a new one.
    /// </summary>
    private GameObject _rootObj = null;
    private int _iTempGuid = 0;

    public int m_iCapacity = 3;
    public bool m_bNeedExpand = true;
    public int m_iExpendNum = 2;

    public void Init()
    {
        _rootObj = new GameObject("[EffectMgr]");
    }

    /// <summary>
    /// An unknown guid is ignored, so a second call for the same guid does nothing.
    /// </summary>
    public void OnDestroyPoolObj(int guid)
    {
        if (_dicActiveEffectPc.ContainsKey(guid))
        {
            _dicActiveEffectPc[guid].OnDestroy();
            _dicActiveEffectPc.Remove(guid);
        }
    }

    /// <summary>
    /// Handles each guid separately, so any repeated guid after the first is a no-op.
    /// </summary>
    public void OnDestroyPoolObj(List<int> guidList)
    {
        for (var i = 0; i < guidList.Count; i++)
        {
            OnDestroyPoolObj(guidList[i]);
        }
    }

    /// <summary>
    /// Returns null when the key is not tracked.
    /// </summary>
    public EffectObj GetInPoolObj(int index)
    {
        if (_dicActiveEffectPc.ContainsKey(index))
            return _dicActiveEffectPc[index];
        return null;
    }
    #region Effect

    /// <summary>
    /// When the load finishes, the effect gets an auto-destroy timer if autoDel is set, is tagged
    /// with effectId, is parented under goParent at the offset with uniform scale, and is passed to
    /// ldoneLuaFunc.
    /// </summary>
    public void AddEffById(string effectId, GameObject goParent, Vector3 offset, float scale, bool autoDel, float duartion, LuaFunction delLuaFunc,LuaTable delLuaTab, LuaFunction ldoneLuaFunc)
    {
        LuaTable effectCfgItemTabMb = LuaMgr.Instance.LuaTableCallFunc("GetEffectConifg", effectId);
        // An unknown id logs a warning and loads nothing.
        if (effectCfgItemTabMb == null)
        {
            Debug.LogWarningFormat("AddParticleEffectById effect can not find:{0}", effectId);
            return;
        }

        // A nonzero duartion is kept; only zero falls back to the config, e.g. autoDel true,
        // duartion 0, times 2.5 gives a 2.5 timer.
        if (autoDel && duartion == 0)
        {
            duartion = effectCfgItemTabMb.Get<float>("times");
        }
        var effectName = effectCfgItemTabMb.Get<string>("path");
        LoadEffectAsyn(effectName, (goEffect) =>
        {
            if (goEffect == null)
            {
                return;
            }
            // Checked when loading completes, not when it starts; Unity's null check also catches
            // a parent destroyed during the load.
            if (goParent == null)
            {
                Object.Destroy(goEffect);
                return;
            }
            //销毁特效处理
            if (autoDel)
            {
                var autodestroy = goEffect.AddComponent<EffAutoDestroy>();
                autodestroy.Init(delLuaFunc, delLuaTab, duartion);
            }

            // Tagged with its id, so that RemoveEffect finds it under goParent.
            goEffect.GetComponent<AEEffect>().effectId = effectId;
            // Setting parent keeps the world position, but the next line overwrites localPosition,
            // so the final offset is relative to goParent.
            goEffect.transform.parent = goParent.transform;
            goEffect.transform.localPosition = offset;
            goEffect.transform.localScale = scale * Vector3.one;

            if (ldoneLuaFunc != null)
            {
                ldoneLuaFunc.Call(goEffect);
            }
        });
    }
    /// <summary>
    /// The UI variant shows the effect through a GoWrapper held by a child graph named "Effect"
    /// under goParent, which gives one wrapped effect per component.
    /// </summary>
    public void AddUIEffById(string effectId, FairyGUI.GComponent goParent, Vector3 offset, float scale, bool autoDel, float duartion, LuaFunction delLuaFunc, LuaTable delLuaTab, LuaFunction ldoneLuaFunc)
    {
        LuaTable effectCfgItemTabMb = LuaMgr.Instance.LuaTableCallFunc("GetEffectConifg", effectId);
        if (effectCfgItemTabMb == null)
        {
            Debug.LogWarningFormat("AddParticleEffectById effect can not find:{0}", effectId);
            return;
        }

        if (autoDel && duartion == 0)
        {
            duartion = effectCfgItemTabMb.Get<float>("times");
        }
        var effectName = effectCfgItemTabMb.Get<string>("path");
        LoadEffectAsyn(effectName, (goEffect) =>
        {
            if (goEffect == null)
            {
                return;
            }
            goEffect.transform.localPosition = offset;
            goEffect.transform.localScale = scale * Vector3.one;

            //销毁特效处理
            if (autoDel)
            {
                var autodestroy = goEffect.AddComponent<EffAutoDestroy>();
                autodestroy.Init(delLuaFunc, delLuaTab, duartion);
            }

            // Unlike AddEffById, the timer is added before this check and the transform is set
            // first, so a missing parent still destroys the loaded object.
            if (goParent == null)
            {
                Object.Destroy(goEffect);
                return;
            }
            FairyGUI.GObject effGraph = goParent.GetChild("Effect");

            FairyGUI.GoWrapper effGo;
            if (effGraph == null)
            {
                // On the first call a new graph named "Effect" is created, which later calls find
                // by name.
                FairyGUI.GGraph ggraph = FairyGUI.UIObjectFactory.NewObject(FairyGUI.ObjectType.Graph) as FairyGUI.GGraph;
                ggraph.name = "Effect";
                goParent.AddChild(ggraph);
                effGo = new FairyGUI.GoWrapper();
                ggraph.SetNativeObject(effGo);
            }
            else
            {
                // Reuses the existing wrapper and destroys its previous target, so a new effect
                // replaces the old one rather than stacking.
                effGo = ((effGraph as FairyGUI.GGraph).displayObject as FairyGUI.GoWrapper);
                if (effGo.wrapTarget != null)
                    Object.Destroy(effGo.wrapTarget);
            }
            effGo.wrapTarget = goEffect;

            if (ldoneLuaFunc != null)
            {
                ldoneLuaFunc.Call(goEffect);
            }
        });
    }

    /// <summary>
    /// Destroys only the first matching effect; if none matches, nothing happens.
    /// </summary>
    public void RemoveEffect(string effectId, GameObject goParent)
    {
        GameObject goEffect = FindEffectGameObject(goParent, effectId);

        if (goEffect != null)
        {
            Object.Destroy(goEffect);
        }
    }
    /// <summary>
    /// The id is compared as a string, so 12 matches an effectId of "12".
    /// </summary>
    public GameObject FindEffectGameObject(GameObject go, int effectId)
    {
        return FindEffectGameObject(go, effectId.ToString());
    }

    public GameObject FindEffectGameObject(GameObject go, string effectId)
    {
        if (go == null)
        {
            return null;
        }

        // GetComponentsInChildren includes go itself and, by default, only active children, so an
        // inactive effect is not found.
        AEEffect[] effArr = go.GetComponentsInChildren<AEEffect>();
        if (effArr != null && effArr.Length > 0)
        {
            foreach (AEEffect eff in effArr)
            {
                if (eff.effectId.Equals(effectId.ToString()))
                {
                    return eff.gameObject;
                }
            }
        }

        return null;
    }
    #endregion

    #region 粒子特效
    /// <summary>
    /// The config supplies the prefab path, local offset and sound list; pos is passed as zero and
    /// the callback then sets the configured offset.
    /// </summary>
    public void AddParticleEffectById(int effectId, GameObject parentGo, string sortLayerName, int sortingOrder, bool loop, bool autoDestroy, Vector3 scale, System.Action<GameObject> action)
    {
        if (!Singleton<ConfigManager>.Instance.DicEffects.ContainsKey(effectId))
        {
            Debug.LogWarningFormat("AddParticleEffectById effect can not find:{0}", effectId);
            return;
        }

        EffectsSt effectConfig = Singleton<ConfigManager>.Instance.DicEffects[effectId];
        AddParticleEffect(effectConfig.path, parentGo, Vector2.zero, sortLayerName, sortingOrder, loop, autoDestroy, scale, null, null, (loadEffect) =>
        {
            // Stores the int id as a string so the int overload of FindEffectGameObject can find
            // it.
            loadEffect.GetComponent<AEEffect>().effectId = effectId.ToString();
            if (parentGo != null)
            {
                loadEffect.transform.localPosition = new Vector3(effectConfig.xOffset, effectConfig.yOffset);
                // With worldPositionStays false, the localPosition set just before is kept
                // relative to parentGo; rotation is reset afterwards.
                loadEffect.transform.SetParent(parentGo.transform, false);
                loadEffect.transform.localEulerAngles = Vector3.zero;
            }
            if (action != null)
            {
                action(loadEffect);
            }
        }, effectConfig.sound);
    }

    /// <summary>
    /// Configures every ParticleSystem, including inactive children, then applies auto-destroy,
    /// parenting, sounds and the callback in that order.
    /// </summary>
    public void AddParticleEffect(string effectName, GameObject parentGo, Vector2 pos, string sortLayerName, int sortingOrder, bool loop, bool autoDestroy, Vector3 scale, LuaFunction luafunc, LuaTable lua, System.Action<GameObject> action, List<Vector3_Int> sounds)
    {
        LoadEffectAsyn(effectName, (effect) =>
        {
            if (effect == null)
            {
                return;
            }
            Component[] pcArray = effect.GetComponentsInChildren(typeof(ParticleSystem), true);
            // The sorting layer is only overridden when it is not "Default", and then on
            // MeshRenderers as well as particle renderers.
            if (!sortLayerName.Equals("Default"))
            {
                Component[] renderList = effect.GetComponentsInChildren(typeof(MeshRenderer), true);
                if (renderList != null)
                {
                    for (int k = 0; k < renderList.Length; k++)
                    {
                        MeshRenderer mesh = (MeshRenderer)renderList[k];
                        mesh.sortingLayerName = sortLayerName;
                    }
                }

                if (pcArray != null)
                {
                    for (int k = 0; k < pcArray.Length; k++)
                    {
                        ParticleSystem ps1 = (ParticleSystem)pcArray[k];
                        ps1.GetComponent<Renderer>().sortingLayerName = sortLayerName;
                    }
                }
            }

            if (pcArray != null)
            {
                for (int k = 0; k < pcArray.Length; k++)
                {
                    ParticleSystem ps1 = (ParticleSystem)pcArray[k];
                    // The sorting order is applied to particle renderers whatever the layer.
                    ps1.GetComponent<Renderer>().sortingOrder = sortingOrder;
                }
            }
            if (pcArray != null)
            {
                // A zero vector means the prefab's own scale is kept; otherwise each particle
                // system's transform gets this scale.
                if (scale != default(Vector3))
                {
                    for (int k = 0; k < pcArray.Length; k++)
                    {
                        ParticleSystem ps1 = (ParticleSystem)pcArray[k];
                        ps1.GetComponent<Renderer>().transform.localScale = scale;
                    }
                }
            }

            if (autoDestroy)
            {
                // The auto-destroy component carries the Lua callback and table.
                var autodestroy = effect.AddComponent<ParticleAutoDestruction>();
                autodestroy.luafunc = luafunc;
                autodestroy.lua = lua;
            }

            if (pcArray != null)
            {
                for (int k = 0; k < pcArray.Length; k++)
                {
                    ParticleSystem ps1 = (ParticleSystem)pcArray[k];
                    // The same loop flag is set on every particle system.
                    ps1.loop = loop;
                }
            }

            if (parentGo != null)
            {
                // pos is set before SetParent with worldPositionStays false, so it ends up
                // relative to parentGo with z at 0.
                effect.transform.localPosition = pos;
                effect.transform.SetParent(parentGo.transform, false);
            }

            if (sounds != null)
            {
                BattleDef.PlaySoundByListV3(sounds, TimeModel.Others);
            }

            if (action != null)
            {
                action(effect);
            }
        });
    }

    #endregion
    /// <summary>
    /// Loads the prefab by path; on success adds a life reference under that name, makes sure
    /// AEEffect exists, then calls action. A failed load never calls action.
    /// </summary>
    private void LoadEffectAsyn(string name, System.Action<GameObject> action)
    {
        ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, name, null, (goEffect, reqID) =>
        {
            if (goEffect != null)
            {
                ResFunc.AddLifeRef(goEffect, name);
                InitEffect(goEffect);
                action(goEffect);
            }
        }, true);
    }
    /// <summary>
    /// Makes sure AEEffect exists, so the callbacks above can call GetComponent&lt;AEEffect&gt;()
    /// and set effectId.
    /// </summary>
    private void InitEffect(GameObject resObj)
    {
        AEEffect ae = resObj.GetComponent<AEEffect>();
        if (ae == null)
        {
            ae = resObj.AddComponent<AEEffect>();
        }
    }
}
