/*
 * Loads and serves the inner-city sprite atlas and the collider shapes for each building.
 * AddLoadInnerCityAtlasTasks2Queue queues a material load, then one load per atlas image, on
 * QueueLoadMgr. Each atlas load copies the material, binds the atlas texture and its separate
 * _Alpha texture, and stores every sprite by name. LoadBuildingCollider fills the collider table
 * from a ScriptableObject. InnerCityMgr reads both through SetSprite and GetColliderPointsByBuild.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script;
using Assets.Script.Load;

/// <summary>
///     管理内城模块资源
/// </summary>
public class InnerCityResMgr : Singleton<InnerCityResMgr>
{
    /// <summary>
    /// Template material. LoadInnerCityAtlas instantiates it once per atlas and expects it to be
    /// set by then.
    /// </summary>
    private Material _mat;
    private readonly Dictionary<string, SpriteAtlasInfo> _spriteDic = new Dictionary<string, SpriteAtlasInfo>();

    private Dictionary<string, BuildingCollider> _dicBuildingsCollider = new Dictionary<string, BuildingCollider>();


    private void LoadMapAtlasMaterial(LoadTaskSingle loadTask)
    {
        var matPath = "Material/WorldMapGroundUnlitMat";
        //无法改变shader适应2D地图
        ResFunc.ReadSimpleRes<Material>(null, ResExtType.Matrial, matPath, null, (mat,reqID)=>
        {
            _mat = mat;
            // Registers the material under its path with ResFunc's life-reference tracking, then
            // marks the queued task complete.
            ResFunc.AddLifeRef(_mat, matPath);
            loadTask.CompleteTask();
        });
    }

    public void AddLoadInnerCityAtlasTasks2Queue()
    {
        // Sprites from an earlier load are dropped here and stay missing until the new atlas tasks
        // finish.
        _spriteDic.Clear();
        //地图图集加载
        var loadTaskMat = new LoadTaskSingle(true);
        loadTaskMat.OnLoadTaskFunc += () => LoadMapAtlasMaterial(loadTaskMat);
        Singleton<QueueLoadMgr>.Instance.AddLoadTask(loadTaskMat);
        string[] imageNames = new string[]
        {
           "CityMap_1"
        };
        foreach (var name in imageNames)
        {
            var imagePath = "Image/CityAtlas/" + name;
            var loadTask = new LoadTaskSingle(true);
            // Each iteration declares its own imagePath and loadTask, so each lambda captures its
            // own pair.
            loadTask.OnLoadTaskFunc += () => LoadInnerCityAtlas(imagePath, loadTask);
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(loadTask);
        }
    }

    private void LoadInnerCityAtlas(string imagePath, LoadTaskSingle loadTask)
    {

        ResFunc.ReadSprites(this, imagePath, sprites =>
        {
            if (sprites == null || sprites.Length <= 0)
            {
                Debug.LogWarningFormat("加载图集出错，图片:{0}", imagePath);
                // Every path through these callbacks ends in CompleteTask, the failure paths
                // included.
                loadTask.CompleteTask();
                return;
            }

            var mainTx = sprites[0].texture;
            ResFunc.ReadSimpleRes<Texture>(this, ResExtType.Texture, imagePath + "_Alpha", null, (alphaImg,reqId) =>
            {
                if (alphaImg == null)
                {
                    Debug.LogWarningFormat("加载图集出错，图片alpha:{0}", imagePath);
                    loadTask.CompleteTask();
                    return;
                }

                var alphaTx = alphaImg as Texture2D;
                var dyMat = Object.Instantiate(_mat);
                dyMat.SetTexture("_MainTex", mainTx);
                dyMat.SetTexture("_AlphaTex", alphaTx);
                // 3000 is Unity's Transparent render queue value.
                dyMat.renderQueue = 3000;

                for (int i = 0; i < sprites.Length; i++)
                {
                    var tmpSp = sprites[i];
                    var spFilter = new SpriteAtlasInfo(tmpSp, dyMat);
                    var key = tmpSp.name;

                    // A later sprite with the same name overwrites an earlier one.
                    _spriteDic[key] = spFilter;

                }

                loadTask.CompleteTask();
            });

        }, false);
    }

    public void LoadBuildingCollider()
    {
        ResFunc.ReadSimpleRes<ScriptableObject>(this, ResExtType.Scriptable, "ScriptableObj/BuildingCollider", null, (obj,reqId) =>
        {
            if (obj == null)
            {
                Debug.LogError("加载ScriptableObj/BuildingCollider失败");
                return;
            }
            var buildingsCollider = obj as BuildingsCollider;
            foreach (var building in buildingsCollider.Buildings)
            {
                // The first entry for a building name wins, and later duplicates are skipped.
                if (!_dicBuildingsCollider.ContainsKey(building.BuildName))
                {
                    _dicBuildingsCollider.Add(building.BuildName, building);
                }
            }
        });
    }

    /// <summary>
    /// When the name is unknown, the renderer is left untouched and null is returned.
    /// </summary>
    public Sprite SetSprite(SpriteRenderer sr, string name)
    {
        _spriteDic.TryGetValue(name, out var item);
        if (item == null)
        {
            return null;
        }

        var spi = item.GetSprite();
        sr.sprite = spi;
        sr.material = item.SpriteMatrial;
        return spi;
    }
    /// <summary>
    /// 验证Sp是否已存在
    /// </summary>
    public bool CheckSptriteExistByName(string name)
    {
        return _spriteDic.ContainsKey(name);
    }

    public BuildingCollider GetColliderPointsByBuild(string buildName)
    {
        if (_dicBuildingsCollider.ContainsKey(buildName))
        {
            return _dicBuildingsCollider[buildName];
        }

        return null;
    }
}
