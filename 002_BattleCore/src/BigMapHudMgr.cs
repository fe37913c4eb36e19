/*
 * Pools and places FairyGUI HUD components for objects on the big map. OnCreateHud hands out an
 * increasing integer id and reuses a pooled component of the requested type name when one is free.
 * It hides the HUD if its tile is in fog, then scales and positions it relative to its parent.
 * OnDestroyHud hides and destroys the component and returns its holder to the pool for that type
 * name. Start must run first, since it sets the instance and finds the BigMapHud panel that new
 * components are added to.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class BigMapHudMgr : MonoBehaviour
{
    private UIPanel _uiPanel;
    private static BigMapHudMgr _ins;
    
    /// <summary>
    /// Free holders keyed by HUD type name. A list is created the first time a type is requested,
    /// so a destroyed HUD always finds its type's list.
    /// </summary>
    private Dictionary<string, List<BigMapHudObj>> _dicFreeHudPool = new Dictionary<string, List<BigMapHudObj>>();

    /// <summary>
    /// Live holders keyed by the id returned from OnCreateHud.
    /// </summary>
    private Dictionary<int, BigMapHudObj> _dicId2HudObj = new Dictionary<int, BigMapHudObj>();

    /// <summary>
    /// Incremented before each use, so the first id handed out is 1.
    /// </summary>
    private int _iTempGuid = 0;
    
    // Use this for initialization
    void Start ()    
    {
        _ins = this;

        _dicFreeHudPool.Clear();
        
        Transform anchor = GameObject.Find("BigMapHud").transform;
        UIPanel panel = anchor.GetComponent<UIPanel>();
        _uiPanel = panel;
        
        InitExt();
    }

    private void InitExt()
    {
       
    }

    /// <summary>
    /// Null until Start has run on the component.
    /// </summary>
    public static BigMapHudMgr Instance
    {
        get
        {
            return _ins;
        }
    }

    //在模型上面的头顶挂载UI  
    public int OnCreateHud(Transform parentTrans, string hudTypeName, Vector3 offset, Vector2 tilePos)
    {
        _iTempGuid++;
        var hudObj = GetHudFromPool(hudTypeName, parentTrans, offset, _iTempGuid);
        if (Singleton<ModuleMgr>.Instance.MapOpen.IsInFogArea(tilePos))
        {
            hudObj.visible(false);
        }
        else
        {
            hudObj.visible(true);
        }
        _dicId2HudObj[hudObj.m_hudId] = hudObj;
        
        hudObj.m_GCom.SetScale(0.013f, 0.013f);
        // The position is the parent's local position plus the offset, set only here at creation.
        // A parent at (2,0,5) with offset (0,1.5,0) puts the HUD at (2,1.5,5).
        hudObj.m_GCom.displayObject.cachedTransform.localPosition = hudObj.m_Parent.localPosition + hudObj.m_offset;

        return hudObj.m_hudId;
    }

    public BigMapHudObj GetHudObj(int index)
    {
        if (_dicId2HudObj.ContainsKey(index))
        {
            return _dicId2HudObj[index];
        }
        else
        {
            return null;
        }
    }

    public bool OnDestroyHud( int index)
    {
        // An unknown or already destroyed id returns false and leaves the pool unchanged.
        if (!_dicId2HudObj.ContainsKey(index))
        {
            return false;
        }
        var hudObj = GetHudObj(index);
        if (hudObj != null)
        {
            hudObj.m_isUsing = false;
            hudObj.m_GCom.visible = false;
            hudObj.m_GCom.Destroy();
            //保存入缓存池            
            _dicFreeHudPool[hudObj.m_hudTypeName].Add(hudObj);
            //移除头上的Hud信息
            _dicId2HudObj.Remove(hudObj.m_hudId);
        }
        return true;        
    }
    
    private BigMapHudObj GetHudFromPool(string hudTypeName, Transform parentTrans, Vector3 offset, int guid)
    {
        BigMapHudObj hudObj = null;

        List<BigMapHudObj> lsFreeHud;
        if (_dicFreeHudPool.ContainsKey(hudTypeName))
        {
            lsFreeHud = _dicFreeHudPool[hudTypeName];
        }
        else
        {
            lsFreeHud = new List<BigMapHudObj>();
            _dicFreeHudPool[hudTypeName] = lsFreeHud;
        }

        BaseHud gComp;
        //从缓存池拿
        if (lsFreeHud.Count > 0)
        {
            // Reuse takes the oldest free entry at index 0.
            hudObj = lsFreeHud[0];
            lsFreeHud.RemoveAt(0);
            gComp = hudObj.m_GCom;
        }
        else //无对象就从预设创建
        {
            hudObj = new BigMapHudObj();
            // The type name is also the component name inside the BigMapHud package. The result is
            // null when the created object is not a BaseHud, and then null is returned at the end.
            gComp = UIPackage.CreateObject("BigMapHud", hudTypeName).asCom as BaseHud;           
            _uiPanel.ui.AddChild(gComp);
            var uiarray = gComp.displayObject.gameObject.GetComponentsInChildren<Renderer>();
            if (uiarray != null && uiarray.Length > 0)
            {
                foreach (var ui in uiarray)
                {
                    // Every renderer under a newly created component is moved to sorting layer
                    // "14". Reused components keep the layer that was set when they were first
                    // created.
                    ui.sortingLayerName = "14";
                }
            }
        }

        if (gComp != null)
        {
            hudObj.OnCreate(parentTrans, gComp, offset, guid, hudTypeName);
            gComp.visible = true;            
            return hudObj;
        }

        return null;
    }
}
