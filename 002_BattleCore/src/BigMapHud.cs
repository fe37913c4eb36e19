/*
 * Builds the name and HP labels that float over objects on the world map, and controls how long
 * they live. WorldHUDMgr.Init loads the BigMapHud package asynchronously. It creates a world-space
 * FairyGUI panel under the world scene and registers each BaseHud subclass as the extension for
 * its package item, so pooled objects come back as those subclasses. CreateHUD picks a package
 * item, an offset and a data source from the world object's type, places the pooled UI in world
 * space, wraps it in a pooled HUDItem and calls SetData. The integer key it returns is what
 * RemoveHUD later uses to send both back to their pools.
 */
using System;
using System.Collections.Generic;
using Client2server;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

#region Boss-血量 hud

/// <summary>
/// 世界地图上boss血量
/// </summary>
public class BigMapBossHud : BaseHud
{
    /// <summary>
    /// Bar whose max is the unit's configured HP and whose value is the server's current HP;
    /// ShowHurt also divides by this max.
    /// </summary>
    private GProgressBar _ProgHp;
    private GTextField _TxtBossName;
    private GComponent _WidgetHurt;
    private GTextField _TxtHurtNum;
    private GTextField _TxtPct;
    private GTextField _TxtTime;
    private Transition _EffFly;

    /// <summary>
    /// Absolute end time in the same seconds as TimeUtil.GetTimeSec; the countdown shows the
    /// difference between the two.
    /// </summary>
    private int _endTime = 0;

    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        _ProgHp = GetChild("ProgHp").asProgress;
        _TxtPct = _ProgHp.GetChild("TxtPct").asTextField;
        _TxtTime = _ProgHp.GetChild("TxtTime").asTextField;
        _TxtBossName = GetChild("TxtBossName").asTextField;
        _WidgetHurt = GetChild("WidgetHurt").asCom;
        _TxtHurtNum = _WidgetHurt.GetChild("TxtHurtNum").asTextField;
        _EffFly = _WidgetHurt.GetTransition("EffFly");
        // Disabling touch keeps the label out of input hit testing.
        touchable = false;
    }

    /// <summary>
    /// 设置血量信息
    /// </summary>
    /// <param name="serverData"></param>
    public override void SetData(object serverData)
    {
        // Payloads that are not BossLandInfo, including null, are ignored and leave the previous
        // display in place.
        var bossInfo = serverData as BossLandInfo;
        if (bossInfo == null)
            return;

        UpdateBossHp(bossInfo.BossId, bossInfo.BossHp, bossInfo.DisappearTime);
    }

    /// <summary>
    /// 更新血量
    /// </summary>
    /// <param name="nowHp"></param>
    public void UpdateBossHp(int bossId, int nowHp, int time)
    {
        MonsterSt ms;
        // The monster config gives the unit id, name hash and level; a missing entry is logged and
        // nothing on the HUD changes.
        Singleton<ConfigManager>.Instance.DicMonster.TryGetValue(bossId, out ms);
        if (ms == null)
        {
            Debug.Log("bossId" + bossId);
            return;
        }

        // Max HP comes from the unit base config, not from the server data.
        UnitBaseSt ub = Singleton<ConfigManager>.Instance.DicUnitBase[ms.unit];
        if (ub == null)
            return;

        _TxtBossName.text = Singleton<UIFuncMgr>.Instance.GetLangByHashCode(ms.name) + " Lv." + ms.level;
        _ProgHp.max = ub.hp;
        _ProgHp.value = nowHp;
        // Percent with two decimals: a value of 2500 against a max of 10000 gives 0.25 * 100 = 25
        // and the text "25.00%".
        _TxtPct.text = Convert.ToDecimal(((float)_ProgHp.value / (float)_ProgHp.max) * 100).ToString("0.00") + "%";
        _endTime = time;

        // 删除定时器
        Timers.inst.Remove(OnCountDown);
        // Any earlier countdown registration is removed, then a one-second timer for the new end
        // time drives OnCountDown.
        Timers.inst.Add(1, -1, OnCountDown);
        // Calling once directly fills the time label at once instead of after the first tick.
        OnCountDown(null);
    }

    /// <summary>
    /// 根据时间倒计时
    /// </summary>
    /// <param name="param"></param>
    private void OnCountDown(object param)
    {
        // Remaining seconds. At exactly 0 the label still shows zero; only once the value is
        // negative does the timer unregister itself, leaving the last text shown.
        int time = _endTime - Singleton<TimeUtil>.Instance.GetTimeSec();
        if (time < 0)
        {
            // 删除定时器
            Timers.inst.Remove(OnCountDown);
            return;
        }

        _TxtTime.text = Singleton<TimeUtil>.Instance.FormatSecconds(time, true);
    }

    /// <summary>
    /// 展示伤害值
    /// </summary>
    /// <param name="hurtNum"></param>
    public void ShowHurt(int hurtNum)
    {
        // Zero or negative damage shows nothing.
        if (hurtNum <= 0)
            return;
        _WidgetHurt.visible = true;
        // Damage is shown as a share of max HP: 500 against a max of 10000 gives "-5.00%".
        _TxtHurtNum.text = "-" + Convert.ToDecimal(((float)hurtNum/(float)_ProgHp.max) * 100).ToString("0.00") + "%";
        // The widget is hidden again when the fly transition completes.
        _EffFly.Play(() => { _WidgetHurt.visible = false; });
    }

    public override void Destroy()
    {
        base.Destroy();
        // Clearing the end time and the timer stops countdown callbacks into a destroyed
        // component.
        _endTime = 0;
        Timers.inst.Remove(OnCountDown);
    }
}

#endregion Boss-血量 hud

#region 迷雾 hud

/// <summary>
/// Shows the name of a fog area, looked up in the map-open config by the integer id the manager
/// passes in.
/// </summary>
public class FogHud : BaseHud
{
    private GTextField _txtAllName;

    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        _txtAllName = GetChild("TxtName").asTextField;
        touchable = false;
    }

    public override void SetData(object serverData)
    {
        if (_txtAllName == null)
        {
            return;
        }
        // serverData must be a boxed int; ids of 0 or below, and ids missing from the config,
        // leave the text unchanged.
        int mapid = (int)serverData;
        MapOpenSt ms;
        if (mapid > 0 && Singleton<ConfigManager>.Instance.DicMapOpen.TryGetValue(mapid, out ms))
        {
            _txtAllName.text = Singleton<LuaMgr>.Instance.GetLan(ms.unitName);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        // After disposal the reference is null, so later SetData calls return early.
        _txtAllName = null;
    }
}

#endregion

#region 玩家城堡 hud

/// <summary>
/// Labels a player's castle with the name, an alliance tag and an office icon, coloured by the
/// owner's relation to the local player.
/// </summary>
public class PlayerCityHud : BaseHud
{
    private GTextField _TxtPlayerName;
    private GLoader _ImgTitle;


    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        _TxtPlayerName = GetChild("TxtPlayerName").asTextField;
        _ImgTitle = GetChild("ImgTitle").asLoader;
        touchable = false;
    }

    public override void SetData(object obj)
    {
        var castleInfo = obj as CastleLandInfo;
        if (castleInfo == null)
            return;

        bool isAlliance = castleInfo.AllianceId > 0;

        if (isAlliance)
        {
            // Alliance members get their short tag in brackets before the name, in the form
            // "[tag]name".
            _TxtPlayerName.text = "[" + castleInfo.AllianceShortName + "]" + castleInfo.PlayerName;
        }
        else
        {
            _TxtPlayerName.text = castleInfo.PlayerName;
        }

        // The local player's own castle is checked first. Otherwise a matching alliance id gives
        // the alliance colour, and everyone else, including players with no alliance, gets the
        // enemy colour.
        if (castleInfo.PlayerId == Singleton<CacheMgr>.Instance.Role.PlayerId)
        {
            _TxtPlayerName.color = MapDefine.LineColorMine;
        }
        else
        {
            // Testing isAlliance first stops a castle with alliance id 0 from matching a local
            // role whose alliance id is also 0.
            if (isAlliance && castleInfo.AllianceId == Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id)
            {
                _TxtPlayerName.color = MapDefine.LineColorAlliance;
            }
            else
            {
                _TxtPlayerName.color = MapDefine.LineColorEnemy;
            }
        }

        // 显示官职图标
        if (castleInfo.CurrentPos > 0)
        {
            _ImgTitle.visible = true;
            // The icon URL comes from a Lua function keyed by office position; an empty result
            // leaves the loader visible with whatever icon it already had.
            string url = Singleton<LuaMgr>.Instance.ObjectCallFunc("GetTitleIconUrl", castleInfo.CurrentPos) as string;
            if (!string.IsNullOrEmpty(url))
            {
                _ImgTitle.icon = url;
            }
        }
        else
        {
            _ImgTitle.visible = false;
        }
    }
}

#endregion

#region 圣物 hud

/// <summary>
/// Shows a relic's localized name from the relic config, keyed by RelicLandInfo.RelicId; other
/// payloads and unknown ids leave the text as it was.
/// </summary>
public class RelicsHud : BaseHud
{
    private GTextField _txtAllName;

    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        _txtAllName = GetChild("TxtName").asTextField;
        touchable = false;
    }

    public override void SetData(object serverData)
    {
        if (_txtAllName == null)
        {
            return;
        }
        RelicLandInfo rli = serverData as RelicLandInfo;
        if (rli == null)
        {
            return;
        }
        RelicSt rs;
        if (Singleton<ConfigManager>.Instance.DicRelic.TryGetValue(rli.RelicId, out rs))
        {
            _txtAllName.text = Singleton<LuaMgr>.Instance.GetLan(rs.relicName);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        _txtAllName = null;
    }
}

#endregion

#region 奇观 hud

/// <summary>
/// Shows which alliance and player hold a wonder, and the place name for its tile.
/// </summary>
public class WonderHud : BaseHud
{
    private GTextField _TxtAllName;
    private GTextField _TxtPlayerName;
    private GTextField _TxtPlaceName;

    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        _TxtAllName = GetChild("TxtAllName").asTextField;
        _TxtPlayerName = GetChild("TxtPlayerName").asTextField;
        _TxtPlaceName = GetChild("TxtPlaceName").asTextField;
        touchable = false;
    }

    /// <summary>
    /// 设置奇观信息
    /// </summary>
    /// <param name="serverData"></param>
    public override void SetData(object serverData)
    {
        var wanderInfo = serverData as WonderLandInfo;
        if (wanderInfo == null)
            return;

        // An alliance id above 0 means the wonder is held; otherwise the localized "wonder_none"
        // text is shown, and the same text fills in for an empty player name.
        bool isAlliance = wanderInfo.AllianceId > 0;

        if (isAlliance)
            _TxtAllName.text = "[" + wanderInfo.AllianceShortName + "]";
        else
            _TxtAllName.text = Singleton<LuaMgr>.Instance.GetLan("wonder_none");

        // 奇观玩家
        if (string.IsNullOrEmpty(wanderInfo.PlayerName))
            _TxtPlayerName.text = Singleton<LuaMgr>.Instance.GetLan("wonder_none");
        else
            _TxtPlayerName.text = wanderInfo.PlayerName;

        // 奇观城堡坐标地名
        Vector2 worldPos = MapUtil.GetTilePosByTileId(wanderInfo.TileId);
        // The tile id is turned into a tile position and matched against named location ranges;
        // with no match the previous place text stays.
        WonderLocationRange wlr = Singleton<WonderHelper>.Instance.GetWonderLocationByPos(new Vector2(worldPos.x, worldPos.y));
        if (wlr != null)
        {
            _TxtPlaceName.text = Singleton<UIFuncMgr>.Instance.GetLangByHashCode(wlr.Name);
        }

        // 奇观玩家信息着色
        if (!isAlliance || (isAlliance && wanderInfo.AllianceId == Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id))
        {
            // Unheld wonders and wonders held by the local player's own alliance get white; any
            // other alliance gets the enemy colour.
            _TxtPlayerName.color = Color.white;
        }
        else
        {
            _TxtPlayerName.color = MapDefine.LineColorEnemy;
        }
    }
}

#endregion 奇观 hud
#region HUDTIP_ITEM

/// <summary>
/// Pooled pairing of a HUD component and its transform, handed out by MemoryPoolMgr and filled in
/// by Init.
/// </summary>
public class HUDItem : IMemoryPoolInterface
{
    public GComponent tipUI;
    public Transform tipObject;

    /// <summary>
    /// 初始化HUD位置、朝向和缩放
    /// </summary>
    /// <param name="ui"></param>
    /// <param name="obj"></param>
    /// <param name="hudPos"></param>
    /// <param name="scale"></param>
    /// <param name="fwd"></param>
    public void Init(GComponent ui, Transform obj, Vector3 hudPos, float scale, Vector3 fwd)
    {
        tipUI = ui;
        tipObject = obj;
        // The manager passes the main camera's forward, so the flat UI faces the view; the uniform
        // scale shrinks UI units to world size.
        tipObject.forward = fwd;
        tipObject.position = hudPos;
        tipObject.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// 处理血条移动
    /// </summary>
    /// <param name="moveIncrement"></param>
    /// <param name="time"></param>
    public void MoveHUD(ref Vector3 moveIncrement, float time)
    {
    }

    /// <summary>
    /// 销毁HUD
    /// </summary>
    public virtual void DestroySelf()
    {
    }

    #region IMemoryPoolInterface 成员

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Reset needs tipObject and tipUI still set, so it only works on items that went through
        // Init; it hides the UI and clears both references for reuse.
        DestroySelf();
        tipObject.localPosition = Vector3.zero;
        tipUI.scale = Vector2.one;
        tipUI.visible = false;
        tipObject = null;
        tipUI = null;
    }

    #endregion IMemoryPoolInterface 成员
}

#endregion HUDTIP_ITEM
#region WorldHUDMgr HUD管理

/// <summary>
/// Hud管理器
/// </summary>
public class WorldHUDMgr : Singleton<WorldHUDMgr>
{
    /// <summary>
    /// Root object under the world scene transform. It stays null until the package has loaded, and
    /// Init tests it to avoid rebuilding.
    /// </summary>
    private GameObject _parentNodeGObj;
    /// <summary>
    /// World-space container to which every HUD display object is added.
    /// </summary>
    private Container _panelContainer;


    /// <summary>
    /// Package item URLs are resolved after loading; while they are unset, CreateHUD finds an empty
    /// url and returns -1.
    /// </summary>
    private string _monsterHudURL;
    private string _cityHudURL;
    private string _wonderHudURL;
    private string _relicsHudURL;
    private string _fogHudURL;

    /// <summary>
    /// Pool of HUD components keyed by URL, parented to the root object.
    /// </summary>
    private GObjectPool _hudTipGObjPool;
    /// <summary>
    /// Next index to hand out. It starts at 1, so 0 and -1 never name a live HUD.
    /// </summary>
    private int _hudIndexSeed = 1;
    /// <summary>
    /// Live HUD items by index; CreateHUD fills it and RemoveHUD clears entries.
    /// </summary>
    private Dictionary<int, HUDItem> tipCaches;


    /// <summary>
    /// Each read returns the seed and then advances it, so keys run 1, 2, 3 and on. Once the seed
    /// reaches Int32.MaxValue, the getter returns 1 without advancing.
    /// </summary>
    private int HudIndex
    {
        get
        {
            int result;
            if (_hudIndexSeed < Int32.MaxValue)
            {
                result = _hudIndexSeed++;
            }
            else
            {
                result = 1;
            }
            return result;
        }
    }

    public WorldHUDMgr()
    {
        tipCaches = new Dictionary<int, HUDItem>();
    }

    /// <summary>
    /// 初始化管理器
    /// </summary>
    public void Init()
    {
        if(_parentNodeGObj == null)
        {
            UIObjectFactory.SetLoaderExtension(typeof(GLoaderExtensions));
            // Loading is asynchronous and everything below runs in the callback, so CreateHUD
            // calls made before it finishes return -1.
            ResFunc.ReadUIList(cfgs, () => {
                _parentNodeGObj = new GameObject("WorldHUD");
                _parentNodeGObj.transform.localPosition = new Vector3(0, 0, 0);
                _parentNodeGObj.transform.SetParent(Singleton<WorldMgr>.Instance.TransWorldScene);
                UIPanel panel = _parentNodeGObj.AddComponent<UIPanel>();
                // Both the panel and its container are set to world-space rendering with batching,
                // so HUDs are drawn in the 3D scene.
                panel.SetFairyBatch(true, RenderMode.WorldSpace);
                _panelContainer = panel.container;
                _panelContainer.renderMode = RenderMode.WorldSpace;
                _panelContainer.fairyBatching = true;
                _monsterHudURL = UIPackage.GetItemURL(cfgs[0].pkg, "BossHud");
                _cityHudURL = UIPackage.GetItemURL(cfgs[0].pkg, "PlayerCity");
                _wonderHudURL = UIPackage.GetItemURL(cfgs[0].pkg, "WonderHud");
                _relicsHudURL = UIPackage.GetItemURL(cfgs[0].pkg, "RelicsHud");
                _fogHudURL = UIPackage.GetItemURL(cfgs[0].pkg, "FogHud");
                // The pool is created before InitExt, but no object is taken from it until
                // CreateHUD runs, and by then the extensions are registered.
                _hudTipGObjPool = new GObjectPool(_parentNodeGObj.transform);
                InitExt();
            });
        }
    }
    /// <summary>
    /// Single package entry; Init reads cfgs[0].pkg for every URL.
    /// </summary>
    private ElsaNo.UICfg[] cfgs = new ElsaNo.UICfg[] {
       new ElsaNo.UICfg() { pkg = "BigMapHud", path = "UI/BigMapHud" }
   };

    // 自定义UI
    private void InitExt()
    {
        // Registering the subclasses makes pooled objects of these items instances of the HUD
        // classes, which CreateHUD relies on when it casts to BaseHud.
        UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("BigMapHud", "BossHud"), typeof(BigMapBossHud));
        UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("BigMapHud", "PlayerCity"), typeof(PlayerCityHud));
        UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("BigMapHud", "WonderHud"), typeof(WonderHud));
        UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("BigMapHud", "RelicsHud"), typeof(RelicsHud));
        UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("BigMapHud", "FogHud"), typeof(FogHud));
    }

    /// <summary>
    /// 创建血条
    /// </summary>
    public int CreateHUD(WorldObjectBase worldObject)
    {
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]hud 1");
        string url = null;
        object serverData = null;
        // The offset is added to the object's world position: a monster at (10, 5, 0) gets its HUD
        // at (9.2, 5.5, 0).
        Vector3 hudoffset = Vector3.zero;
        // 根据类型设置不同的头顶UI
        if (worldObject is WorldObjectMonster)
        {
            url = _monsterHudURL;
            var monster = worldObject as WorldObjectMonster;
            serverData = monster.MonsterServerData;
            hudoffset = new Vector3(-0.8f, 0.5f, 0);
        }
        else if (worldObject is WorldObjectCity)
        {
            url = _cityHudURL;
            var city = worldObject as WorldObjectCity;
            serverData = city.CastleInfo;
            hudoffset = new Vector3(-1, 0.3f, 0);
        }
        else if (worldObject is WorldObjectWonder)
        {
            url = _wonderHudURL;
            var wonder = worldObject as WorldObjectWonder;
            serverData = wonder.WonderServerData;
            hudoffset = new Vector3(-1.2f, -0.3f, 0);
        }
        else if (worldObject is WorldObjectRelics)
        {
            url = _relicsHudURL;
            var relicd = worldObject as WorldObjectRelics;
            serverData = relicd.RelicServerData;
            hudoffset = new Vector3(-1, 0.3f, 0);
        }
        else if (worldObject is WorldObjectFog)
        {
            url = _fogHudURL;
            var fog = worldObject as WorldObjectFog;
            // Fog passes its id, which FogHud unboxes as an int.
            serverData = fog.FogId;
            hudoffset = new Vector3(-1, 0.3f, 0);
        }
        UnityEngine.Profiling.Profiler.EndSample();

        // Unsupported object types, or calls made before loading finishes, yield -1, which
        // RemoveHUD ignores.
        if (string.IsNullOrEmpty(url))
        {
            return -1;
        }

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]hud 2");
        GComponent hudUI = null;
        Transform hudtrans = null;
        HUDItem hud = null;
        // Each UI unit becomes 0.01 world units, so a HUD 200 units wide spans 2 world units.
        float hudscale = 0.01f;
        hudUI = _hudTipGObjPool.GetObject(url).asCom;
        hudUI.visible = true;
        hudtrans = hudUI.displayObject.cachedTransform;
        // Every renderer under the HUD is moved to the sorting layer named "14".
        Renderer[] renders = hudtrans.GetComponentsInChildren<Renderer>();
        if (renders != null && renders.Length > 0)
        {
            foreach (var re in renders)
            {
                re.sortingLayerName = "14";
            }
        }
        // Switches nested containers to world space as well, so the whole subtree renders like the
        // panel.
        SetChildRenderMode(hudUI.displayObject);
        _panelContainer.AddChild(hudUI.displayObject);
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]hud 3");
        hud = MemoryPoolMgr.Instance.GetHUDItem();
        // The HUD is placed at the object's position plus the type's offset and faces along the
        // main camera's forward.
        hud.Init(hudUI, hudtrans, worldObject.ObjTrans.transform.position + hudoffset, hudscale, Camera.main.transform.forward);
        var hindex = HudIndex;
        // Assigning through the indexer overwrites, rather than throwing, if the key is already
        // present.
        tipCaches[hindex] = hud;
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]hud 4");
        // SetData runs last, after the component is placed and the item is registered.
        BaseHud bhud = hudUI as BaseHud;
        if (bhud != null)
        {
            bhud.SetData(serverData);
        }
        UnityEngine.Profiling.Profiler.EndSample();

        return hindex;
    }

    /// <summary>
    /// 移除HUD
    /// </summary>
    public void RemoveHUD(int hudIndex)
    {
        // Non-positive indices, such as the -1 from an unsupported CreateHUD call, are ignored;
        // unknown indices do nothing.
        if (hudIndex <= 0)
            return;

        HUDItem tip = FindTip(hudIndex);
        if (tip != null)
        {
            DestroyTip(tip);
            tipCaches.Remove(hudIndex);
        }
    }

    /// <summary>
    /// 查找HUD
    /// </summary>
    /// <param name="tipIndex"></param>
    /// <returns></returns>
    public HUDItem FindTip(int tipIndex)
    {
        HUDItem hitem = null;
        // Returns null when the index is not cached.
        if (tipCaches.TryGetValue(tipIndex, out hitem))
            return hitem;
        return hitem;
    }

    /// <summary>
    /// 销毁HUD
    /// </summary>
    /// <param name="hud"></param>
    private void DestroyTip(HUDItem hud)
    {
        if (hud != null)
        {
            // The component goes back to the pool for its URL, and the item goes back to the
            // memory pool.
            _hudTipGObjPool.ReturnObject(hud.tipUI);
            MemoryPoolMgr.Instance.RecoverItem(hud);
        }
    }

    /// <summary>
    /// 递归设置子节点渲染方式
    /// </summary>
    /// <param name="target"></param>
    private void SetChildRenderMode(DisplayObject target)
    {
        Container target2D = target as Container;
        if (target2D == null)
            return;
        // A container already in world space is treated as done, and its children are not visited.
        if (target2D.renderMode == RenderMode.WorldSpace)
            return;
        target2D.renderMode = RenderMode.WorldSpace;
        for (int i = 0; i < target2D.numChildren; i++)
        {
            DisplayObject child = target2D.GetChildAt(i);
            SetChildRenderMode(child);
        }
    }
}

#endregion WorldHUDMgr HUD管理
