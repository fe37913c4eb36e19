/*
 * Runs a tile map for the newbie flow. AddLoadMapAtlasTasks2Queue queues a material load and then
 * an atlas load, which fills a name-to-sprite lookup. InitMap builds the pools and march line,
 * sets the ready flag and centres the camera. DrawBigMap keeps a window of pooled tile cells
 * around MapCenterPos: it creates tiles that come into view and releases the ones that left. Tiles
 * only get sprites when both the atlas load and the ready flag are in place. FinishNewbie hands
 * the tiles back and tears the pools down. Two Timeline behaviours darken or fade every sprite and
 * mesh renderer under a bound object, and two plain classes hold run and story-playback state.
 */
using game.main;
using System.Collections.Generic;
using System;
using UnityEngine;
using Assets.Script.Load;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine.Playables;
using UnityEngine.UI;

// 模块描述
// 
// 模块功能：新手地图
// 模块标识：NewbieMapModule
public class NewbieMapModule : BaseModule
{
    const string TEXTURE_PATH = "Image/Newbie/";
    const string MAT_MAP_GROUND_PATH = "Material/WorldMapGroundUnlitMat";
    /// <summary>
    /// Valid map coordinates run from 0 to 84 on each axis, and CreateTile drops any position
    /// outside that range.
    /// </summary>
    private const int MAX_SIZE = 85; // 场景最大为85*85

    /// <summary>
    /// DrawBigMap walks 2*ViewWidth+1 = 13 steps one way and 2*ViewHeight+1 = 17 the other, with
    /// two positions per step, so it tests 442 positions on each redraw.
    /// </summary>
    public const int ViewWidth = 6;//实际一屏显示的时候，格子数为20*20，但是要保留缓冲区域，这里需要配合场景中的一张底图，底图只有14+2个单位大小
    public const int ViewHeight = 8; //实际一屏显示的时候，格子数为20*20，但是要保留缓冲区域，这里需要配合场景中的一张底图，底图只有14+2个单位大小

    /// <summary>
    /// 存储地图中心点的绝对位置,注意单位(坐标是以UI画布为基准，但实际UI是通过缩放与地图对应的)
    /// </summary>
    Vector2 _mapCenterPix;
    public Vector2 MapCenterPix { get => _mapCenterPix; set => _mapCenterPix = value; }

    /// <summary>
    /// 存储地图中心点所在的地图坐标
    /// </summary>
    Vector2 _mapCenterPos;
    public Vector2 MapCenterPos { get => _mapCenterPos; set => _mapCenterPos = value; }

    private Transform _rootTrans = null; //map“根”对象的trans，缓存
    private GameObject _newbieMap = null; //新手地图对象

    Transform TransMapObjectsRoot; //主要的地图对象放置的父级

    //地图
    private Material _matMapAtlas = null; //用于地图的基础材质，每个图集用的时候是再实例化一个材质共享
    /// <summary>
    /// Keyed by sprite name. LoadMapAtlas fills it, each AddLoadMapAtlasTasks2Queue clears it
    /// first, and GetSpriteInfoByName reads it.
    /// </summary>
    readonly Dictionary<string, SpriteAtlasInfo> _tileDic = new Dictionary<string, SpriteAtlasInfo>(); //地图中的所有地块图片的图集

    /// <summary>
    /// InitMap sets this to true and nothing here resets it. While it is false, GetSpriteInfoByName
    /// returns null and SetSprite leaves renderers untouched.
    /// </summary>
    bool _isInit = false; //资源是不是准备好了

    public override void OnInit()
    {
    }

    #region "核心"
    /// <summary>
    /// 初始化地图
    /// </summary>
    public void InitMap()
    {
        // The scene needs an object named "map" with a child "NewbieMap", because Find returns
        // null otherwise and the member access throws. _newbieMap must be assigned before
        // SwitchNewbieMapActive uses it.
        _rootTrans = GameObject.Find("map").transform;
        _newbieMap = _rootTrans.Find("NewbieMap").gameObject;
        SwitchNewbieMapActive(false);
        // The pools, objects root and march line are built once here. FinishNewbie sets
        // TransMapObjectsRoot back to null so that the next InitMap builds them again.
        if (TransMapObjectsRoot == null)
        {
            MemoryPoolMgr.Instance.Fill(); //实例化，加载对象池
            TransMapObjectsRoot = new GameObject("MapObjectsRoot").transform;
            TransMapObjectsRoot.SetParent(_rootTrans, false);
            TransMapObjectsRoot.gameObject.AddComponent<WorldGoPool>(); //增加对象池脚本
            Transform marchLine = _rootTrans.Find("MarchLine");
            // Without a MarchLine child, the prefab is instantiated under the map root at local
            // origin and registered with ResFunc's lifetime reference. goMarchLine then reads
            // whatever marchLine that callback assigned.
            if (marchLine ==null)
            {
                _marchLineRefObj = new object();
                ResFunc.ReadSimpleResSync<GameObject>(null, ResExtType.Prefab, "Prefab/WorldMap/MarchLine", null, (prefab, reqID) =>
                 {
                     marchLine = GameObject.Instantiate(prefab).transform;
                     ResFunc.AddLifeRef(marchLine, "Prefab/WorldMap/MarchLine");
                     marchLine.name = "MarchLine";
                     marchLine.transform.SetParent(_rootTrans);
                     marchLine.transform.localPosition = Vector3.zero;
                 }, false);

            }
            GameObject goMarchLine = marchLine.gameObject;
            MeshRenderer renderer = goMarchLine.GetComponent<MeshRenderer>();
            renderer.sortingLayerName = "11";
            MarchLineMgr mgr = goMarchLine.gameObject.AddComponent<MarchLineMgr>();
            // The march line is put on sorting layer "11" and follows the main camera's transform.
            mgr.SetFollowTarget(Camera.main.transform, new Vector2(25f, 13f), new Vector2(0, 0));
        }

        Singleton<WorldPoolMgr>.Instance.InitScene(); //准备好对象池

        // Drops tile data left from an earlier run before the first draw, so every visible tile is
        // created fresh.
        ClearAllTiles();

        // This must be set before SwitchPosition, because the draw it triggers resolves sprites
        // through GetSpriteInfoByName, which returns null until this flag is true.
        _isInit = true;

        // Example: (38, 67, -10) is stored as MapCenterPos (38, 67) because the Vector2 drops z.
        // DrawBigMap then covers x 24..52 and y 53..82.
        SwitchPosition(new Vector3(38f, 67f, -10f));

        Singleton<ModuleMgr>.Instance.NewbieAuto.InitConfig();
    }
    #endregion

    public void InitMapPos(string param)
    {
        // param is only checked for at least two comma-separated parts, such as "38,67", and the
        // parts are never turned into a position. A match marks the opening step finished and
        // activates map/ScreenEffect if that object exists.
        if (!string.IsNullOrEmpty(param))
        {
            string[] pos = param.Split(',');
            if (pos.Length >= 2)
            {
                //完成开场动画
                Singleton<ModuleMgr>.Instance.NewbieAuto.StepFinish();
                GameObject go = GameObject.Find("map/ScreenEffect");
                if (go)
                    go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 移动到某个位置
    /// </summary>
    /// <returns></returns>
    public void SwitchPosition(UnityEngine.Vector3 pos)
    {
        MapCenterPos = pos;
        // The camera root moves to the centre tile's world point, with z at 0. The visible tiles
        // are then redrawn around MapCenterPos.
        MapCenterPix = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(pos);
        Vector3 v3 = MapCenterPix;

        v3.z = 0;
        // If there is no camera root, only the tiles are redrawn.
        Transform mRoot = Singleton<ModuleMgr>.Instance.NewbieCamera.GetCameraRoot();
        if (mRoot != null)
        {
            mRoot.position = v3;
        }

        DrawBigMap();
    }

    #region "地块"
    /// <summary>
    /// 创建一个地块
    /// </summary>
    /// <param name="mapPos CellPos"></param>
    /// <param name="tileId Number"></param>
    private void CreateTile(Vector2 mapPos, int tileId)
    {
        // Out-of-range positions return before their id enters _tiles, so DrawBigMap tries them
        // again on every redraw.
        if (mapPos.x < 0 || mapPos.y < 0 || mapPos.x >= MAX_SIZE || mapPos.y >= MAX_SIZE) return; //实际地图会从80所以参考ugui的坐标

        TileTransformData cellData = Singleton<TileTransformPool>.Instance.GetTileData();
        // The tile is registered under tileId here, which lets DrawBigMap's keep-or-release pass
        // find it on the next redraw.
        _tiles[tileId] = cellData;

        Vector2 pixPos = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(mapPos); //worldPos

        cellData.MapPos = mapPos;
        cellData.PixPos = pixPos;

        //point对象
        cellData.Cell = Singleton<WorldPoolMgr>.Instance.GetCellFromPool();
        cellData.Cell.position = pixPos;
        // Every tile gets the ground sprite on sorting layer "2". A configured "showLayer" image
        // other than "blank" goes on a second pooled cell at the same position on layer "4".
        SetSprite("dibiao", cellData.Cell, "2");

        string tileImgName = Singleton<ConfigManager>.Instance.NewbieMap.GetTileImgName("showLayer", mapPos);
        //显示的BG地图的图片
        if (!string.IsNullOrEmpty(tileImgName) && tileImgName != "blank")
        {
            cellData.BgTra = Singleton<WorldPoolMgr>.Instance.GetCellFromPool();
            cellData.BgTra.position = pixPos;
            SetSprite(tileImgName, cellData.BgTra, "4");
        }

        #region ***道路***
        if (tileImgName == "ruin")
        {
            // Integer Random.Range excludes the upper bound and yields 1 to 99. Values 1–50 keep
            // 10010 and 51–99 choose 10011, an almost even split.
            int randombNum = UnityEngine.Random.Range(1, 100);
            int id = 10010;
            if (randombNum > 50)
            {
                id = 10011;
            }

            List<Vector3> listPos = new List<Vector3>();
            listPos.Add(new Vector2(1.4f, 2.24f));
            listPos.Add(new Vector2(2.11f, 0.87f));
            listPos.Add(new Vector2(1.95f, 1.8f));
            listPos.Add(new Vector2(2.64f, 2.02f));
            listPos.Add(new Vector2(0.81f, 2.27f));

            // All five effects use the same id. ShowTileEffect skips ids already in m_effectIds
            // but records an id only inside its load callback.
            for (int i = 0; i < 5; i++)
            {
                // The for variable i is shared by every iteration, so each callback copies it into
                // j and still reads its own offset if it runs after the loop ends.
                int j = i;
                ShowTileEffect(id, cellData, false, 0, (go) =>
                {
                    go.transform.localPosition = new Vector3(0, 0, -1) + listPos[j];
                });
            }
        }
        #endregion

        #region ***营地***
        if (tileImgName == "playerCity5")
        {
            List<Vector3> listPos = new List<Vector3> {
                new Vector3(0.72f ,0.5f),
                new Vector3(-0.522f ,0.211f),
                new Vector3(-1.3f,0.67f),
                new Vector3(0.27f ,1.31f),
                new Vector3(-0.35f,1.61f)
            };
            for (int i = 0; i < 5; i++)
            {
                Vector3 pos = listPos[i];
                // pos is declared inside the loop, so each callback captures its own copy. For
                // example, (0.72, 0.5) becomes local position (1.72, 1.1, -1) on the tile's cell.
                pos.z = -1f;

                pos.x = pos.x + 1f;
                pos.y = pos.y + 0.6f;
                Singleton<ModuleMgr>.Instance.NewbieMap.ShowTileEffect(10010, cellData, false, 0, go =>
                {
                    go.transform.localPosition = pos;
                });
            }
        }
        #endregion
    }


    /// <summary>
    /// Calls Clear on each tile's data and empties the dictionary. Unlike DrawBigMap and
    /// FinishNewbie, it does not return the entries to TileTransformPool.
    /// </summary>
    public void ClearAllTiles()
    {
        foreach (KeyValuePair<int, TileTransformData> kv in _tiles)
        {
            kv.Value.Clear();
        }
        _tiles.Clear();
    }
    #endregion

    #region "接口"
    public void SetSprite(string spriteName, Transform traTile, string sortLayer, int sortOrder = 0)
    {
        // A null or destroyed transform is skipped through Unity's bool conversion.
        if (!traTile)
        {
            return;
        }
        SpriteRenderer sr = traTile.GetComponent<SpriteRenderer>();
        SetSprite(spriteName, sr, sortLayer, sortOrder);
    }

    /// <summary>
    /// 设置精灵图片
    /// </summary>
    /// <param name="spriteName"></param>
    /// <param name="srTile"></param>
    /// <param name="sortLayer"></param>
    /// <param name="sortOrder"></param>
    public void SetSprite(string spriteName, SpriteRenderer srTile, string sortLayer, int sortOrder = 0)
    {
        // Returns with nothing changed if the name is empty, the renderer is missing, the name is
        // unknown (which includes every name before InitMap), or the sprite is null. Otherwise it
        // sets the sprite, order and layer, plus the atlas material that all sprites of that atlas
        // share.
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }

        if (srTile)
        {
            SpriteAtlasInfo spAtlasInfo = GetSpriteInfoByName(spriteName);
            if (spAtlasInfo == null)
            {
                return;
            }
            Sprite bgSprite = spAtlasInfo.GetSprite();
            if (bgSprite == null)
            {
                return;
            }
            srTile.sprite = bgSprite;
            srTile.sortingOrder = sortOrder;
            srTile.sortingLayerName = sortLayer;
            if (spAtlasInfo.SpriteMatrial != null)
            {
                srTile.material = spAtlasInfo.SpriteMatrial;
            }
        }
    }
    public void ShowTileEffect(int effectId, TileTransformData traData, bool autoDel, int duration,System.Action<GameObject> action)
    {
        // Creates the tile's list of already-attached effect ids the first time it is needed.
        if (traData.m_effectIds == null)
        {
            traData.m_effectIds = new List<int>();
        }
        // Ids of zero or less and ids already listed are ignored. The effect is parented to the
        // tile's Cell on sorting layer "9". Only when it has loaded is the id recorded, the object
        // renamed to the id and reset to unit scale, with EffAutoDestroy added if autoDel is set.
        // Finally action places the effect.
        if (effectId > 0 && !traData.m_effectIds.Contains(effectId))
        {
            Singleton<EffectMgr>.Instance.AddParticleEffectById(effectId, traData.Cell.gameObject, "9", 0, true, false, new Vector3(1, 1, 1), go =>
            {
                traData.m_effectIds.Add(effectId);
                go.transform.name = effectId.ToString();
                go.transform.localScale = new Vector3(1, 1, 1);
                if (autoDel)
                {
                    EffAutoDestroy effDestroy = go.AddComponent<EffAutoDestroy>();
                }
                action(go);

            });
        }

    }
    #endregion


    /// <summary>
    /// 绘制地图
    /// </summary>
    public void DrawBigMap(bool isInit = false)
    {
        // The view is a diamond of tiles around the centre, ViewWidth and ViewHeight tiles each way,
        // two rows a step as on the world map. Tiles still in view keep their cells, tiles that left
        // go back to the pool, new ones are created.
        _tileIds.Clear();
        // Every current tile starts marked true. Each tile found again in the window below is set
        // to false, and every tile still true afterwards is returned to TileTransformPool.
        foreach (int key in _tiles.Keys)
        {
            _tileIds.Add(key, true);
        }
        // With centre (38, 67): startX = 38 - 6 - 8 = 24 and startY = 67 + 6 - 8 = 65.
        int startX = (int)MapCenterPos.x - ViewWidth - ViewHeight;
        int startY = (int)MapCenterPos.y + ViewWidth - ViewHeight;
        for (int disX = 0; disX <= ViewWidth * 2; disX++)
        {
            for (int disZ = 0; disZ <= ViewHeight * 2; disZ++)
            {
                for (int u = 0; u <= 1; u++)
                {
                    // x - startX is disX + disZ, and y - startY is disZ - disX + u. These two
                    // share parity exactly when u is 0, so each (disX, disZ, u) gives a different
                    // position.
                    Vector2 mapPos = new Vector2(startX + disX + disZ, startY - disX + disZ + u);
                    int id = MapUtil.GetTileId(mapPos);
                    if (_tiles.ContainsKey(id))
                    {
                        _tileIds[id] = false;
                    }
                    else
                    {
                        // New tiles go into _tiles only, not into _tileIds, so the release pass
                        // below leaves them alone.
                        CreateTile(mapPos, id);
                    }
                }
            }
        }
        foreach (KeyValuePair<int, bool> item in _tileIds)
        {
            if (item.Value)
            {
                // Removing from _tiles is allowed here because the loop iterates the separate
                // _tileIds dictionary.
                Singleton<TileTransformPool>.Instance.RemoveToPool(_tiles[item.Key]);
                _tiles.Remove(item.Key);
            }
        }
    }

    #region "资源"
    /// <summary>
    /// 根据名字获取精灵图信息
    /// </summary>
    /// <param name="imageName">图片名字，不带扩展名，如label12</param>
    /// <returns></returns>
    public SpriteAtlasInfo GetSpriteInfoByName(string imageName)
    {
        // Returns null before InitMap even when the atlas has already loaded.
        if (!_isInit)
        {
            return null;
        }
        if (!_tileDic.ContainsKey(imageName))
        {
            return null;
        }
        else
        {
            return _tileDic[imageName];
        }
    }

    public void AddLoadMapAtlasTasks2Queue()
    {
        _tileDic.Clear();

        //===资源管理相关
        //***1加载材质
        LoadTaskSingle taskLoadMaterial = new LoadTaskSingle(true);
        // The material task is queued ahead of the atlas task because LoadMapAtlas copies
        // _matMapAtlas for each atlas.
        taskLoadMaterial.OnLoadTaskFunc += delegate ()
        {
            LoadMapAtlasMaterial(taskLoadMaterial);
        };
        Singleton<QueueLoadMgr>.Instance.AddLoadTask(taskLoadMaterial);

        //***2加载图集内容
        Debug.Log("加载世界地图图集");

        //===这里没有plist，所以需要有自身的名字，与自己一一比对
        string[] atlasArray = new string[] { "NewbieMap" };
        // Each call makes a fresh reference object, which is passed to ResFunc for the sprite and
        // alpha loads. FinishNewbie drops it.
        _loadRefObj = new object();
        foreach (string name in atlasArray)
        {
            // For example, "Image/Newbie/NewbieMap", whose alpha texture is then loaded from
            // "Image/Newbie/NewbieMap_Alpha".
            string imagePath = TEXTURE_PATH + name;
            LoadTaskSingle loadTask = new LoadTaskSingle(true);
            loadTask.OnLoadTaskFunc += delegate ()
            {
                LoadMapAtlas(imagePath, loadTask);
            };
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(loadTask);
        }
    }

    private void LoadMapAtlasMaterial(LoadTaskSingle loadTask)
    {
        // The queued task completes only after the material has been stored and registered with
        // ResFunc's lifetime reference.
        ResFunc.ReadSimpleRes<UnityEngine.Material>(null, ResExtType.Matrial, MAT_MAP_GROUND_PATH, null, (mat, reqID) =>
        {
            _matMapAtlas = mat;
            ResFunc.AddLifeRef(_matMapAtlas, MAT_MAP_GROUND_PATH);
            loadTask.CompleteTask();
        }, true);
    }

    private void LoadMapAtlas(string imagePath, LoadTaskSingle loadTask)
    {
        ResFunc.ReadSprites(_loadRefObj, imagePath, (sprites) =>
        {
            // Every branch calls CompleteTask, so a failed colour or alpha load still lets the
            // queue continue. In that case the names never reach _tileDic and SetSprite leaves
            // those tiles without sprites.
            if (sprites != null)
            {
                // The atlas's colour texture is taken from the first sprite and becomes _MainTex
                // for all of its sprites.
                var mainTx = sprites[0].texture;
                ResFunc.ReadSimpleRes<Texture>(_loadRefObj, ResExtType.Texture, imagePath + "_Alpha", null, (alphaImg, reqID) =>
                {
                    if (alphaImg == null)
                    {
                        Debug.LogWarningFormat("加载图集出错，图片alpha:{0}", imagePath);
                        loadTask.CompleteTask();
                    }
                    else
                    {
                        Texture2D a = alphaImg as Texture2D;
                        // One material copy per atlas holds both the colour texture and the
                        // separate alpha texture, and every SpriteAtlasInfo built below shares it.
                        var spriteMat = GameObject.Instantiate(_matMapAtlas);
                        spriteMat.SetTexture("_MainTex", mainTx);
                        spriteMat.SetTexture("_AlphaTex", a);

                        for (int i = 0; i < sprites.Length; i++)
                        {
                            Sprite sprite = sprites[i];
                            SpriteAtlasInfo spAtlasInfo = new SpriteAtlasInfo(sprite, spriteMat);
                            string key = sprite.name;
                            // If two sprites share a name, the later one replaces the earlier
                            // entry.
                            _tileDic[key] = spAtlasInfo;
                        }
                        loadTask.CompleteTask(); //读完之后，认为任务完成
                    }
                }, true);
            }
            else
            {
                Debug.LogWarningFormat("加载图集出错，图片rgb:{0}", imagePath);
                loadTask.CompleteTask();
            }
        }, false);
    }
    #endregion

    private object _loadRefObj = null;
    private object _marchLineRefObj = null;

    #region "新手专用"
    public void FinishNewbie()
    {
        // Teardown runs only if InitMap built the objects root. Tiles go back to TileTransformPool
        // before the world pools are cleared and destroyed, and then the WorldGoPool component and
        // the root object are destroyed.
        if (TransMapObjectsRoot != null)
        {
            foreach (KeyValuePair<int, TileTransformData> kv in _tiles)
            {
                Singleton<TileTransformPool>.Instance.RemoveToPool(kv.Value);    
            }
            _tiles.Clear();

            WorldGoPool.Instance.Clear();
            Singleton<WorldPoolMgr>.Instance.DestroyPool();
            MemoryPoolMgr.Instance.Clear();

            UnityEngine.Object.Destroy(WorldGoPool.Instance);
            UnityEngine.Object.Destroy(TransMapObjectsRoot.gameObject);
            TransMapObjectsRoot = null;
        }
        _loadRefObj = null;
        _marchLineRefObj = null;
    }

    /// <summary>
    /// 切换新手地图是否激活
    /// </summary>
    /// <param name="isShow"></param>
    public void SwitchNewbieMapActive(bool isShow)
    {
        // Throws if InitMap has not yet assigned _newbieMap.
        _newbieMap.SetActive(isShow);
    }

    //用于存储实际地图行为的存储结构体
    readonly Dictionary<int, TileTransformData> _tiles = new Dictionary<int, TileTransformData>();//通过实际tile数量来显示
    /// <summary>
    /// DrawBigMap reuses this as scratch space: true means the tile was not seen in the current
    /// window and will be released.
    /// </summary>
    readonly Dictionary<int, bool> _tileIds = new Dictionary<int, bool>(); //id是服务器配置上的地块0-69*69
    #endregion
}

#region 3D
/// <summary>
/// 新手数据
/// </summary>
public class NewbieRunData
{
    public UnityEngine.Vector3 StartPos;
    public UnityEngine.Vector3 EndPos;
    /// <summary>
    /// 行军特效数Id
    /// Id存储：1-10为行军特效，21-30为拔线特效
    /// </summary>
    public int FrameId;
    public UnityEngine.Color RunColor;
    public long EndSec;
    public long StartSec;
    public long WalkOnlyId;
}
#endregion

#region 故事线
/// <summary>
/// A Timeline behaviour that tints everything under the bound object grey while its clip plays and
/// sets it to white when the clip pauses.
/// </summary>
public class DarkPlayable : UnityEngine.Timeline.BasicPlayableBehaviour
{
    [Header("灰度对象")]
    public ExposedReference<GameObject> DarkGameObj;
    GameObject _darkGameObj;
    Component[] srList;
    Component[] mrList;
    private float _startTime;
    [Header("灰度百分比")]
    public float DarkNum = 0.7f;
    Color TmpDark = new Color(0.7f, 0.7f, 0.7f, 1);
    public override void OnGraphStart(UnityEngine.Playables.Playable playable)
    {
        // Resolved through the graph's resolver. If nothing is bound, the renderer arrays stay
        // unset and the later callbacks skip them.
        _darkGameObj = DarkGameObj.Resolve(playable.GetGraph().GetResolver());
        if (_darkGameObj == null)
        {
            return;
        }

        srList = _darkGameObj.GetComponentsInChildren<SpriteRenderer>();
        mrList = _darkGameObj.GetComponentsInChildren<MeshRenderer>();
    }

    public override void OnGraphStop(UnityEngine.Playables.Playable playable)
    {
        if (srList != null)
        {
            srList = null;
        }
        if (mrList != null)
        {
            mrList = null;
        }
    }

    //每个PlayableBehaviour只执行一次
    public override void OnBehaviourPlay(UnityEngine.Playables.Playable playable, FrameData info)
    {
        if (srList != null)
        {
            foreach (Component temp in srList)
            {
                SpriteRenderer render = (SpriteRenderer)temp;
                //把spriteRenderer的color设为(0.7,0.7,0.7)，同时也把mesh的color(0.7,0.7,0.7)了
                render.color = (TmpDark);
            }

        }
        // Reading renderer.material creates a material instance per renderer, so meshes are tinted
        // only in play mode, while sprites are also tinted in the editor.
        if (mrList != null && Application.isPlaying)
        {
            foreach (Component temp in mrList)
            {
                MeshRenderer render = (MeshRenderer)temp;
                render.material.color = (TmpDark);
            }
        }
    }

    //播放结束后执行
    public override void OnBehaviourPause(UnityEngine.Playables.Playable playable, FrameData info)
    {
        // Sets plain white rather than the colours the renderers had before the clip.
        if (_darkGameObj == null)
        {
            return;
        }

        if (srList != null)
        {
            foreach (Component temp in srList)
            {
                SpriteRenderer render = (SpriteRenderer)temp;
                render.color = Color.white;
            }

        }
        if (mrList != null && Application.isPlaying)
        {
            foreach (Component temp in mrList)
            {
                MeshRenderer render = (MeshRenderer)temp;
                render.material.color = Color.white;
            }
        }
    }
}

//原来fade表现：把所有图片弄成白色，alpha值从0到1
//Hide：开始前是白色的，alpha是0
public class FadePlayable : UnityEngine.Timeline.BasicPlayableBehaviour
{
    [Header("渐隐渐显")]
    public ExposedReference<GameObject> FadeGameObj;
    GameObject _fadeGameObj;
    Component[] srList;
    Component[] mrList;
    private ulong _startTime;
    [Header("渐隐渐显-开始结束")]
    public FadeType Type = FadeType.Hide;
    public override void OnGraphStart(UnityEngine.Playables.Playable playable)
    {
        // If nothing is bound, ProcessFrame returns at once on every frame.
        _fadeGameObj = FadeGameObj.Resolve(playable.GetGraph().GetResolver());
        if (_fadeGameObj == null)
        {
            return;
        }
        srList = _fadeGameObj.GetComponentsInChildren<SpriteRenderer>();
        mrList = _fadeGameObj.GetComponentsInChildren<MeshRenderer>();
    }

    public override void ProcessFrame(UnityEngine.Playables.Playable playable, FrameData info, object playerData)
    {
        if (_fadeGameObj == null)
        {
            return;
        }
        base.ProcessFrame(playable, info, playerData);
        // value grows by 10 per frame after OnBehaviourPlay. For example, 12 frames in gives 120:
        // Hide sets sprite alpha to (255 - 120) / 255 ≈ 0.53, and the other type to 120 / 255 ≈
        // 0.47. From 26 frames on, value 260 is past 255 and sprite alpha is clamped to 0 or 1.
        float value = (float)((info.frameId - _startTime) * 10);
        if (srList != null)
        {
            foreach (Component temp in srList)
            {
                SpriteRenderer render = (SpriteRenderer)temp;
                Color color = render.color;

                float convert = Type == FadeType.Hide ? (255f - value) / 255 : value / 255;
                if (convert < 0)
                {
                    convert = 0;
                }
                if (convert > 1)
                {
                    convert = 1;
                }
                color.a = convert;
                render.color = color;
            }
        }
        // Mesh alpha uses the same formula, and only in play mode, because reading material
        // creates per-renderer instances.
        if (mrList != null && Application.isPlaying)
        {
            foreach (Component temp in mrList)
            {
                MeshRenderer render = (MeshRenderer)temp;
                Color color = render.material.color;

                color.a = Type == FadeType.Hide ? (255 - value) / 255 : value / 255;

                render.material.color = color;
            }
        }
    }

    public override void OnBehaviourPlay(UnityEngine.Playables.Playable playable, FrameData info)
    {
        // The clip's starting frame is the origin for the fade, so replaying the clip restarts it.
        _startTime = info.frameId;
    }

    public override void OnBehaviourPause(UnityEngine.Playables.Playable playable, FrameData info)
    {
    }
}
#endregion

#region 剧本
/// <summary>
/// A plain holder with public fields: talkId, talkEffIdx and talkEffAround start at -1,
/// talkDetailIdx at 0, and both playing flags false.
/// </summary>
public class StoryPlayState
{
    public TalkSt talkSt;
    public TalkChildSt talkChildSt;
    public TalkDetailSt talkDetailSt;
    public TalkBubbleSt talkBubbleSt;
    public string[] talkEffects;
    public int talkId = -1;
    public int talkDetailIdx = 0;
    public int talkEffIdx = -1;
    public int talkEffAround = -1;
    public bool isPlayingEff = false;
    public bool isPlayingTalk = false;
}
#endregion
