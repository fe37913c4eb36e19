/*
 * Loads and caches the world map's rendering resources and answers tile lookups for the map view.
 * AddLoadMapAtlasTasks2Queue queues the shared atlas material and then each atlas; every atlas
 * gets its own material instance and fills _tileDic, which SetSprite, SetSpriteAndOrder and
 * GetSpriteInfoByName read by sprite name. Water, road and ice materials are loaded on first use
 * and then reused. UpdateTileEff attaches tile effects, records them in each object's EffectCache
 * and recycles them through WorldPoolMgr; an optional EffectClearData timer removes an effect
 * after its end time. The remaining methods read config tables and the BigMap cache to pick frame
 * ids, sprite names and map types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Assets.Script.Load;


/// <summary>
/// 世界地图资源加载管理器
/// </summary>
public class WorldResMgr : Singleton<WorldResMgr>
{
    /// <summary>水面材质</summary>
    private Material _matWater = null;
    /// <summary>通道材质</summary>
    private Material _roadSurfaceMat;
    /// <summary>冰山材质</summary>
    private Material _iceMat = null;
    /// <summary>图集材质</summary>
    private Material _matMapAtlas = null;

    /// <summary>水面附加贴图</summary>
    public Texture2D TexAlphaWater;

    #region 神秘事件地块点击特效
    /// <summary>
    /// Loaded once by GetTileClickObj; _isLoadingClickObj blocks a second load while the first is
    /// still in flight.
    /// </summary>
    private GameObject _clickObj = null;
    private bool _isLoadingClickObj = false;
    #endregion

    #region 更新地块特效

    /// <summary>
    /// 增删地块特效
    /// </summary>
    /// <param name="objBase">操作对象</param>
    /// <param name="effectId">特效ID</param>
    /// <param name="isAdd">增删</param>
    /// <param name="autoDestroy">自动销毁</param>
    public void UpdateTileEff(WorldObjectBase objBase, int effectId, bool isAdd, bool autoDestroy = false, int showEndTimeSec = -1)
    {
        // Tiles out of vision get no effect changes, for adding and removing alike.
        if (objBase == null || !objBase.IsInVision)
            return;

        if (isAdd)
        {
            #region 添加地块特效
            if (objBase.EffectCache == null)
                objBase.EffectCache = new Dictionary<int, Transform>();

            int count = 1;
            // A new effect is attached only for a positive id with no live cached transform;
            // otherwise the existing effect's end timer may be refreshed.
            if (effectId > 0 && (objBase.EffectCache.ContainsKey(effectId) == false || objBase.EffectCache[effectId] == null))
            {
                Transform tra = Singleton<WorldPoolMgr>.Instance.GetEffectFromPool(effectId);
                // A pool miss loads the effect through EffectMgr asynchronously, so the cache
                // entry and timer are set in the callback rather than here.
                if (tra == null)
                {
                    Singleton<EffectMgr>.Instance.AddParticleEffectById(effectId, objBase.ObjTrans.gameObject, "10", count, true, autoDestroy, Vector3.zero, go =>
                    {
                        AddTimerToEffect(go, showEndTimeSec, effectId, objBase);
                    });
                }
                else
                {
                    // Passing false keeps the pooled object's local values instead of its world
                    // position; AddTimerToEffect then sets the local position.
                    tra.transform.SetParent(objBase.ObjTrans, false);
                    AddTimerToEffect(tra.gameObject, showEndTimeSec, effectId, objBase);
                }
            }
            else
            {
                if(showEndTimeSec >0)
                {
                    GameObject go = Singleton<EffectMgr>.Instance.FindEffectGameObject(objBase.ObjTrans.gameObject, effectId);
                    if (go != null)
                    {
                        AddTimerToEffect(go, showEndTimeSec, effectId, objBase);
                    }
                }
            }

            #endregion
        }
        else
        {
            #region 移除地块特效
            if (objBase.EffectCache != null && objBase.EffectCache.Count > 0)
            {
                Transform tra;
                // After removal the key stays with a null value, which the add branch treats the
                // same as a missing key.
                objBase.EffectCache.TryGetValue(effectId, out tra);
                if (tra != null)
                {
                    Singleton<WorldPoolMgr>.Instance.RemoveEffectToPool(tra.transform, effectId);
                    objBase.EffectCache[effectId] = null;
                }
            }
            #endregion
        }
    }

    private void AddTimerToEffect(GameObject go, int showEndTimeSec, int effectId, WorldObjectBase objBase)
    {
        // Adding or overwriting the entry keeps exactly one transform per effect id on the tile.
        if (objBase.EffectCache.ContainsKey(effectId) == false)
        {
            objBase.EffectCache.Add(effectId, go.transform);
        }
        else
        {
            objBase.EffectCache[effectId] = go.transform;
        }
        if (go != null)
        {
            go.transform.localPosition = MapDefine.MapOffsetEffect;
            go.SetActive(true);

            // A timer is started only for a positive end time still in the future; for example,
            // with an end time of 1000 and a current time of 990, EffectClearUpdate is registered
            // with interval argument 1000 and removes the effect once the clock passes 1000.
            if (showEndTimeSec > 0 && showEndTimeSec > GameLuaCaller.GetSecTime())
            {
                EffectClearData clearData = new EffectClearData();
                clearData.endTime = showEndTimeSec;
                clearData.effectId = effectId;
                clearData.targetObjBase = objBase;
                TimerComp timer = GameLuaCaller.AddTimerCS(go, 1000, -1, EffectClearUpdate, clearData);
                // The timer is stored in clearData so that EffectClearData.Clear can stop it after
                // expiry.
                clearData.timer = timer;
                if (timer != null)
                {
                    timer.ReStart();
                }
            }
        }
    }

    private void EffectClearUpdate(object effData)
    {
        EffectClearData data = effData as EffectClearData;
        if (data == null)
            return;


        // The comparison is strict: with endTime 100 the effect stays at second 100 and goes at
        // second 101.
        if (GameLuaCaller.GetSecTime() > data.endTime)
        {
            // A tile that is out of vision keeps its cache entry, but its timer is still stopped
            // by Clear.
            if (data.targetObjBase != null && data.targetObjBase.IsInVision)
            {
                UpdateTileEff(data.targetObjBase, data.effectId, false);
            }
            data.Clear();
            data = null;
        }
    }
    #endregion

    #region 加载行军界面图片
    /// <summary>
    /// 获取行军界面帧图片
    /// </summary>
    /// <param name="unitBaseId">UnitBase表的ID</param>
    /// <param name="type">帧图使用类型,0:行军队伍左边的图片1:行军队伍右边的图片</param>
    public int GetHeroFrameId(int unitBaseId, int type)
    {
        UnitBaseSt config;
        Singleton<ConfigManager>.Instance.DicUnitBase.TryGetValue(unitBaseId, out config);
        if (config == null)
        {
            return 0;
        }
        int result;
        // Type 0 reads march.x and type 1 reads march.y; any other type returns 0, as does a
        // missing UnitBase row.
        if (type == 0)
        {
            result = config.march.x;
        }
        else if (type == 1)
        {
            result = config.march.y;
        }
        else
        {
            return 0;
        }

        return result;
    } 
    #endregion

    #region 设置图集图片
    public void SetSprite(string spriteName, SpriteRenderer srTile, string sortLayer, int sortOrder = 0)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        if (!srTile)
        {
            return;
        }

        // Each check returns silently and leaves the renderer unchanged; a missing name also logs
        // a warning from GetSpriteInfoByName.
        SpriteAtlasInfo info = GetSpriteInfoByName(spriteName);
        if (info == null)
        {
            return;
        }

        Sprite form = info.GetSprite();
        if (form == null)
        {
            return;
        }

        srTile.sprite = form;
        srTile.sortingOrder = sortOrder;
        srTile.sortingLayerName = sortLayer;
        // The material is swapped only when the atlas entry has one, so otherwise the renderer
        // keeps its current material.
        if (info.SpriteMatrial != null)
        {
            srTile.material = info.SpriteMatrial;
        }
    }

    public void SetSprite(string spriteName, Transform traTile, string sortLayer, int sortOrder = 0)
    {
        if (!traTile)
        {
            return;
        }
        SpriteRenderer sr = traTile.GetComponent<SpriteRenderer>();
        SetSprite(spriteName, sr, sortLayer, sortOrder);
    }

    public void SetSpriteAndOrder(string spriteName, SpriteRenderer srTile, int sortOrder = 0)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        if (!srTile)
        {
            return;
        }

        // The sorting order is applied even when the sprite then turns out to be current already.
        srTile.sortingOrder = sortOrder;
        // The GameObject's name records the last sprite set here and is written only after a
        // successful assignment, so a renderer already showing this sprite skips the lookup.
        if (srTile.gameObject.name == spriteName)
            return;

        SpriteAtlasInfo info = GetSpriteInfoByName(spriteName);
        if (info == null)
        {
            return;
        }

        Sprite form = info.GetSprite();
        if (form == null)
        {
            return;
        }

        srTile.sprite = form;
        // Unlike SetSprite, the material is replaced whenever it differs from the atlas entry's
        // material.
        if (srTile.material != info.SpriteMatrial)
        {
            srTile.material = info.SpriteMatrial;
        }
        srTile.gameObject.name = spriteName;
    }
    #endregion

    #region 替换水面材质
    /// <summary>
    /// 替换某tile
    /// </summary>
    /// <param name="tra">替换的tile</param>
    public void ReplaceMaterialWater(Transform tra)
    {
        if (tra == null)
        {
            return;
        }
        var sr = tra.GetComponent<SpriteRenderer>();
        ReplaceMaterialWater(sr);
    }

    /// <summary>
    /// 替换某tile
    /// </summary>
    /// <param name="srTile">替换的tile</param>
    private void ReplaceMaterialWater(SpriteRenderer srTile)
    {
        if (srTile == null)
        {
            return;
        }

        // The water material is loaded only while _matWater is unset. The callback also wires
        // TexAlphaWater, which LoadMapAtlas fills from the BigMap_2 alpha texture, so that slot is
        // null unless that atlas has loaded.
        if (_matWater == null)
        {
            ResFunc.ReadSimpleResSync<Material>(this, ResExtType.Matrial, "Material/WorldWater/mapWater", null, (matWater, reqID) =>
            {
                // On a failed load the tile keeps its material and _matWater stays null, so the
                // next call tries again.
                if (matWater == null)
                {
                    Debug.LogError("load material of water fail:Material/WorldWater/mapWater");
                }
                else
                {
                    _matWater = matWater;
                    _matWater.SetTexture("_AlphaExternalTex", TexAlphaWater);
                    srTile.material = _matWater;
                }
            }, true);
        }
        else
        {
            srTile.material = _matWater;
        }
    }
    #endregion

    #region 替换主城和空城的材质
    /// <summary>
    /// 替换主城和空城的材质
    /// </summary>
    /// <param name="groundGo">替换材质的地块</param>
    public void ReplaceMaterialRoadSurface(Transform groundGo)
    {
        SpriteRenderer sr = groundGo.GetComponent<SpriteRenderer>();
        // This follows the same lazy loading pattern as the water material, without the extra
        // texture.
        if (_roadSurfaceMat == null)
        {
            ResFunc.ReadSimpleResSync<Material>(this, ResExtType.Matrial, "Material/Road/road_surface", null, (roadMat, reqID) =>
            {
                if (roadMat == null)
                {
                    Debug.LogError("load material of water fail:Material/Road/road_surface");
                }
                else
                {
                    _roadSurfaceMat = roadMat;
                    sr.material = _roadSurfaceMat;
                }
            }, true);
        }
        else
        {
            sr.material = _roadSurfaceMat;
        }
    }
    #endregion

    #region 设置冰山材质
    public void ReplaceMaterialIce(SpriteRenderer srTile)
    {
        if (_iceMat == null)
        {
            ResFunc.ReadSimpleResSync<Material>(this, ResExtType.Matrial, "Material/WorldWater/mapice", null, (iceMat, reqID) =>
            {
                if (iceMat == null)
                {
                    Debug.LogError("load material of water fail:Material/WorldWater/mapice");
                }
                else
                {
                    _iceMat = iceMat;
                    srTile.material = _iceMat;
                }
            }, true);
        }
        else
        {
            srTile.material = _iceMat;
        }
    }
    #endregion

    #region 设置翻转
    public void SetFlipByType(Transform tra, Vector2 mapPos)
    {
        if (tra == null)
        {
            return;
        }
        var sr = tra.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            // Y and XY flips also move the tile up one world unit from wherever it is, so each
            // call with those types shifts it again.
            int flipType = Singleton<LoaderHelper>.Instance.GetFlipType(mapPos);
            if (flipType == (int)UpsideDownType.UpsideDownTypeX)
            {
                sr.flipX = true;
                sr.flipY = false;
            }
            else if (flipType == (int)UpsideDownType.UpsideDownTypeY)
            {
                sr.flipX = false;
                sr.flipY = true;
                tra.position = tra.position + new Vector3(0, 1, 0);
            }
            else if (flipType == (int)UpsideDownType.UpsideDownTypeXY)
            {
                sr.flipX = true;
                sr.flipY = true;
                tra.position = tra.position + new Vector3(0, 1, 0);
            }
            else
            {
                sr.flipX = false;
                sr.flipY = false;
            }
        }
    }

    public SpriteAtlasInfo GetSpriteInfoByName(string imgName)
    {
        // Keys are the sprite names from the loaded atlases; a missing name logs a warning and
        // returns null.
        if (_tileDic.ContainsKey(imgName) == false)
        {
            Debugger.LogWarning("图片不存在：" + imgName);
            return null;
        }
        return _tileDic[imgName];
    } 
    #endregion

    #region 缓存sprite

    /// <summary>
    /// Filled only by LoadMapAtlas; a later atlas overwrites an earlier sprite that has the same
    /// name.
    /// </summary>
    private readonly Dictionary<string, SpriteAtlasInfo> _tileDic = new Dictionary<string, SpriteAtlasInfo>();

    public void AddLoadMapAtlasTasks2Queue()
    {
        // Clearing first means lookups fail until the queued atlas tasks have run again.
        _tileDic.Clear();
        //map atlas mat
        LoadTaskSingle loadMaterial = new LoadTaskSingle(true);
        // The atlas material task is queued ahead of the atlas tasks because LoadMapAtlas
        // instantiates _matMapAtlas.
        loadMaterial.OnLoadTaskFunc += () =>
        {
            LoadMapAtlasMaterial(loadMaterial);
        };
        Singleton<QueueLoadMgr>.Instance.AddLoadTask(loadMaterial);

        Debugger.Log("加载世界地图图集");
        string[] namesArray = new string[]
        {
            "BigMap_1",
            "BigMap_2",
            "BigMap_4",
        };
        foreach (var n in namesArray)
        {
            // imagePath and loadTask are declared inside the loop, so each lambda captures its own
            // pair, for example "Image/WorldMapAtlas/BigMap_4" with its own task.
            string imagePath = "Image/WorldMapAtlas/" + n;
            LoadTaskSingle loadTask = new LoadTaskSingle(true);
            loadTask.OnLoadTaskFunc += () =>
            {
                LoadMapAtlas(imagePath, loadTask);
            };
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(loadTask);
        }
    }

    private void LoadMapAtlasMaterial(LoadTaskSingle loadTask)
    {
        string matPath = "Material/WorldMapGroundUnlitMat";
        ResFunc.ReadSimpleRes<Material>(null, ResExtType.Matrial, matPath, null, (mat, reqID) =>
        {
            _matMapAtlas = mat;
            //shared, cached
            ResFunc.AddLifeRef(_matMapAtlas, matPath);

            loadTask.CompleteTask();
        }, true);
    }

    private void LoadMapAtlas(string imagePath, LoadTaskSingle loadTask)
    {
        ResFunc.ReadSprites(this, imagePath, (sprites) =>
        {
            // Every branch calls CompleteTask, so a failed atlas or alpha load does not stall the
            // load queue; the failed atlas simply adds no sprites.
            if (sprites == null)
            {
                Debug.LogWarningFormat("加载图集出错，图片rgb:{0}", imagePath);
                loadTask.CompleteTask();
            }
            else
            {
                // The first sprite's texture is used as the main texture for every sprite of this
                // atlas.
                Texture2D mainTx = sprites[0].texture;
                // The alpha image sits beside the main image with an "_Alpha" suffix; for example,
                // BigMap_2 loads BigMap_2_Alpha.
                string alphaImgPath = imagePath + "_Alpha";
                ResFunc.ReadSimpleRes<Texture>(this, ResExtType.Texture, alphaImgPath, null, (alphaImg, reqID) =>
                {
                    if (alphaImg == null)
                    {
                        Debug.LogWarningFormat("加载图集出错，图片alpha:{0}", alphaImgPath);
                        loadTask.CompleteTask();
                    }
                    else
                    {
                        ResFunc.AddLifeRef(alphaImg, alphaImgPath);

                        if (imagePath.EndsWith("BigMap_2"))
                        {
                            TexAlphaWater = alphaImg as Texture2D;
                        }

                        Texture2D alphaTx = alphaImg as Texture2D;
                        Material mat = null;
                        // Each atlas gets its own copy of the shared material holding its main and
                        // alpha textures, and every SpriteAtlasInfo of that atlas references that
                        // copy.
                        mat = GameObject.Instantiate(_matMapAtlas);
                        mat.SetTexture("_MainTex", mainTx);
                        mat.SetTexture("_AlphaTex", alphaTx);
                        for (int i = 0; i < sprites.Length; i++)
                        {
                            var tp = sprites[i];
                            SpriteAtlasInfo info = new SpriteAtlasInfo(tp, mat);
                            string name = tp.name;
                            _tileDic[name] = info;
                        }
                        Debugger.Log("加载世界图集完成");
                        loadTask.CompleteTask();
                    }
                }, true);
            }
        }, false);
    }
    #endregion

    #region 地块点击效果
    public void GetTileClickObj(System.Action<GameObject> action)
    {
        if (_clickObj == null)
        {
            // A request made while the effect is still loading returns without calling its action.
            if (_isLoadingClickObj)
            {
                return;
            }
            _isLoadingClickObj = true;
            Singleton<EffectMgr>.Instance.AddParticleEffectById(10050, null, "10", 0, true, false, new Vector3(), loadGo =>
            {
                _clickObj = loadGo;
                _isLoadingClickObj = false;
                action(_clickObj);
            });
        }
        else
        {
            action(_clickObj);
        }
    }
    #endregion

    #region 跳转获取的特效
    private GameObject _clickLandEffect;
    /// <summary>
    /// 设置跳转到目标地块是否显示特效
    /// </summary>
    /// <param name="show">true为显示，false为隐藏</param>
    /// <param name="parentGo">显示特效的地块</param>
    public void SetSwitchPosEff(bool show, GameObject parentGo)
    {
        // The pending jump selection is reset on every call, whether showing or hiding.
        Singleton<CacheMgr>.Instance.BigMap.Jump2PosSelect = MapDefine.NO_SELECT_POS;
        if (!show && _clickLandEffect != null)
        {
            _clickLandEffect.SetActive(false);
        }
        else if (show)
        {
            if (_clickLandEffect == null)
            {
                GameObject go = new GameObject();
                SpriteRenderer landRender = go.AddComponent<SpriteRenderer>();

                // SetSprite applies sorting layer "7", which is overridden with "12" a few lines
                // below.
                SetSprite("location", landRender, "7");

                _clickLandEffect = go;
                _clickLandEffect.name = "clickLandEffect";
                _clickLandEffect.transform.parent = parentGo.transform;
                _clickLandEffect.transform.localPosition = new Vector3(0, 0.5f, -0.014f);
                landRender.sortingLayerName = "12";

                // The Yoyo loop runs from the current parent's world position and is restarted
                // whenever the effect is reparented.
                _clickLandEffect.transform.DOKill(true);
                _clickLandEffect.transform.DOMove(_clickLandEffect.transform.position + new Vector3(0, 1.2f, -0.014f), 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                // DOKill(true) snaps any running bob to its end point before reparenting; the
                // local position reset right after makes that end point irrelevant, and the new
                // tween moves 1.2 units up and back every 0.5 seconds.
                _clickLandEffect.transform.DOKill(true);
                _clickLandEffect.transform.parent = parentGo.transform;
                _clickLandEffect.transform.localPosition = new Vector3(0, 0.5f, -0.014f);
                _clickLandEffect.transform.DOMove(_clickLandEffect.transform.position + new Vector3(0, 1.2f, -0.014f), 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            Singleton<WorldMgr>.Instance.DrawViewMap(false);
            _clickLandEffect.transform.localScale = Vector3.one;
            _clickLandEffect.SetActive(true);
        }
    }

    #endregion

    #region 加载怪物的行军动画帧图片
    /// <summary>
    /// 获取怪物动画Id
    /// </summary>
    public int GetMonsterFrameId(int monsterId, int type)
    {
        MonsterSt config;
        Singleton<ConfigManager>.Instance.DicMonster.TryGetValue(monsterId, out config);
        if (config == null)
        {
            return 0;
        }
        MapModelSt mapModelSt = Singleton<ConfigManager>.Instance.GetMapModel(2, monsterId);
        if (mapModelSt == null)
        {
            return 0;
        }
        // The model field is a '|'-separated list indexed by type; for example, "101|102" with
        // type 1 gives 102. A type past the end gives 0, and a non-numeric entry makes int.Parse
        // throw.
        string[] models = mapModelSt.model.Split('|');
        if (models == null || models.Length <= type)
        {
            return 0;
        }
        return int.Parse(models[type]);
    } 
    #endregion

    #region 获取地块中的spriteName
    public string GetLandSpriteName(int x, int y)
    {
        // def is returned for boss tiles, peace-marked tiles, blank image names, and tiles with
        // server info of other cell types.
        string def = "dibiao";
        Vector2 tilePos = new Vector2(x, y);
        Client2server.NewEveryLandInfo info = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(tilePos);
        //有地块信息，并且是BOSS
        if (info != null)
        {
            if (info.BossLandInfo != null)
            {
                return def;
            }
            else
            {
                // Cell types 1 to 3 get an empty name, as do wonder tiles that have no server
                // info.
                if (info.CellType >= 1 && info.CellType <= 3)
                {
                    return "";
                }
            }
        }
        else
        {
            if (Singleton<WonderHelper>.Instance.GetLandTypeByPos(tilePos) > 0)
            {
                string wonderSprite = "";
                return wonderSprite;
            }
            //当前位置是和平标志
            int markType = Singleton<LoaderHelper>.Instance.GetMarkType(tilePos);
            if (markType == 1)
            {
                return def;
            }
            else
            {
                // Without server info, the name comes from the "showLayer" map data, with "blank"
                // mapped to def.
                string imgName = Singleton<LoaderHelper>.Instance.GetTileImgName("showLayer", tilePos);
                if (imgName == "blank")
                {
                    imgName = def;
                }
                return imgName;
            }
        }
        return def;
    }

    #endregion

    #region 临时处理获取显示的地块索引
    /// <summary>
    /// 获取视野上的地块类型
    /// </summary>
    /// <param name="pos"></param>
    public int GetMapType(Vector2 pos)
    {
        Vector2 tilePos = pos;
        int resultRet = 0;

        //如果是在同盟要塞里面，那么找主城的信息
        int tileId = Singleton<CacheMgr>.Instance.BigMap.CheckIsCity(tilePos);
        if (tileId > 0)
        {
            tilePos = MapUtil.GetTilePosByTileId(tileId);
        }

        Client2server.NewEveryLandInfo info = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(tilePos);
        // Server cell types 1 to 14 take precedence. Otherwise mark type 1 gives 500, and mark
        // types 3, 5 or 6 give 501. Failing that, a positive wonder land type is returned, and
        // finally the "showLayer" value, which may be 0.
        if (info != null && (info.CellType >= 1 && info.CellType <= 14))
        {
            return info.CellType;
        }
        else
        {
            //当前位置是和平标志
            int markType = Singleton<LoaderHelper>.Instance.GetMarkType(tilePos);
            if (markType == 1)
            {
                return 500;
            }
            else if (markType == 5 || markType == 3 || markType == 6)
            {
                return 501;
            }
            else
            {
                resultRet = Singleton<WonderHelper>.Instance.GetLandTypeByPos(tilePos);
                if (resultRet > 0)
                {
                    return resultRet;
                }

                resultRet = Singleton<LoaderHelper>.Instance.GetMapType("showLayer", tilePos);
                if (resultRet > 0)
                {
                    return resultRet;
                }
                return resultRet;
            }
        }
    }
    #endregion
}

/// <summary>
/// Per-effect state passed to the expiry timer; Clear stops the timer and drops the tile reference.
/// </summary>
public class EffectClearData
{
    public WorldObjectBase targetObjBase;
    public TimerComp timer;
    public int endTime = 0;
    public int effectId = 0;

    public void Clear()
    {
        endTime = 0;
        effectId = 0;
        targetObjBase = null;
        if (timer != null)
            timer.Stop();
        timer = null;
    }
}
