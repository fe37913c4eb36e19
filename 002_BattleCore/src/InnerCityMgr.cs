/*
 * Manages the inner-city scene's building sprites, icon sprites and unlock-area overlays, all
 * under scene objects found by name. Init must run first: it caches the build-position root and
 * six Area objects, and the other methods find a position by using its index as a child name.
 * SetModel and ClearModel remove a position's building and its tracked icons with ids below
 * 100000, and SetModel then creates a new building sprite. SetIcon creates, updates or removes one
 * tracked icon. Sprites and collider shapes come from InnerCityResMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script;
/// <summary>
///     内城模块入口
/// </summary>
public class InnerCityMgr : Singleton<InnerCityMgr>
{
    /// <summary>
    /// Icon的ID大于此数，则注册碰撞体，使其能够点击
    /// </summary>
    const int ConstIconId = 100000;

    const int Depth1 = -1;
    const int Depth2 = -2;
    const int Depth3 = -3;

    private GameObject _buildPosition;

    /// <summary>
    /// Filled with keys 1 to 6 by Init; UnlockArea indexes it directly, so any other id throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<int, GameObject> _unlockArea = new Dictionary<int, GameObject>();

    /// <summary>
    /// Icons per position index, keyed by icon id. Ids at or above ConstIconId survive SetModel and
    /// ClearModel; lower ids are destroyed together with the building.
    /// </summary>
    private readonly Dictionary<int, Dictionary<int, GameObject>> _iconDic =
        new Dictionary<int, Dictionary<int, GameObject>>();

    public void Init()
    {
        _buildPosition = GameObject.Find("VirtualScene/CityScene/City/BuildPositions");
        if (_buildPosition == null)
        {
            Debug.LogError("InnerCity Scene Error");
            return;
        }
        // Found by name anywhere in the scene; the loop expects children named Area1 through
        // Area6.
        var unlockAreaTra = GameObject.Find("UnlockArea").transform;
        for (int i = 1; i <= 6; i++)
        {
            _unlockArea[i] = unlockAreaTra.Find("Area" + i).gameObject;
        }
       
        InnerCityCamera.Instance.Init();
    }

    public void Update()
    {
        InnerCityCamera.Instance.Update();
    }

    public void LateUpdate()
    {
    }

    public void SetModel(int positionIndex, string modelName, bool grey)
    {
        var posTran = _buildPosition.transform.Find(positionIndex.ToString());
        if (posTran == null)
        {
            Debug.LogErrorFormat("positionIndex Error:{0}", positionIndex);
            return;
        }
        //清除建筑
        if (posTran.childCount > 0)
        {
            // Icon objects are skipped by name here. Which icons go is decided by id below, so
            // low-id icons are still destroyed while high-id ones stay.
            foreach (Transform tran in posTran.transform)
            {
                if (tran.name.Contains("Icon_"))
                {
                    continue;
                }
                GameObject.DestroyImmediate(tran.gameObject);
            }
        }
        Dictionary<int, GameObject> icoObjDic;
        if (_iconDic.TryGetValue(positionIndex, out icoObjDic))
        {
            // Ids are gathered first and removed afterwards because a Dictionary cannot be changed
            // while it is being enumerated.
            List<int> clearIds = new List<int>();
            foreach (var kv in icoObjDic)
            {
                if (kv.Key < ConstIconId)
                {
                    GameObject.DestroyImmediate(kv.Value);
                    clearIds.Add(kv.Key);
                }
            }

            foreach (var id in clearIds)
            {
                icoObjDic.Remove(id);
            }
        }
        // The building starts at the position's origin and is then pushed by Depth2 (-2) on local
        // z.
        var go = new GameObject();

        go.transform.SetParent(posTran, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.name = "Build_" + modelName;
        var sp = go.AddComponent<SpriteRenderer>();
        // SetSprite already assigns the sprite and material when the name is in the atlas and
        // returns null otherwise, so the assignment below sets either the same sprite or null.
        var spg = Singleton<InnerCityResMgr>.Instance.SetSprite(sp, modelName);
        go.transform.localPosition += new Vector3(0, 0, Depth2);

        sp.sprite = spg;
        AddBuildingCollider(sp, modelName);
        // A grey tint marks the building when grey is true; otherwise the sprite is untinted
        // white.
        var cr = grey ? Color.grey : Color.white;
        sp.color = cr;
    }

    /// <summary>
    /// Performs the same removal as SetModel but creates no replacement.
    /// </summary>
    public void ClearModel(int positionIndex)
    {
        var posTran = _buildPosition.transform.Find(positionIndex.ToString());
        if (posTran == null)
        {
            Debug.LogError("positionIndex Error");
            return;
        }
        //清除建筑
        if (posTran.childCount > 0)
        {
            foreach (Transform tran in posTran.transform)
            {
                if (tran.name.Contains("Icon_"))
                {
                    continue;
                }
                GameObject.DestroyImmediate(tran.gameObject);
            }
        }
        Dictionary<int, GameObject> icoObjDic;
        if (_iconDic.TryGetValue(positionIndex, out icoObjDic))
        {
            List<int> clearIds = new List<int>();
            foreach (var kv in icoObjDic)
            {
                if (kv.Key < ConstIconId)
                {
                    GameObject.DestroyImmediate(kv.Value);
                    clearIds.Add(kv.Key);
                }
            }

            foreach (var id in clearIds)
            {
                icoObjDic.Remove(id);
            }
        }


    }

    public void Clear()
    {
        // Only forgets references; the GameObjects themselves are not destroyed here.
        _iconDic.Clear();
        _unlockArea.Clear();
    }

    public GameObject GetPositionIndexObject(int positionIndex)
    {
        if (_buildPosition == null)
        {
            return null;
        }

        var posTran = _buildPosition.transform.Find(positionIndex.ToString());
        if (posTran == null)
        {
            Debug.LogError("positionIndex Error");
            return null;
        }
        return posTran.gameObject;
    }

    /// <summary>
    /// An empty spriteName removes the icon if it exists and does nothing otherwise. An existing
    /// icon only gets a new sprite and name, so position, rotation and scale apply only when it is
    /// created.
    /// </summary>
    public void SetIcon(int id, string spriteName, int positionIndex, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        Dictionary<int, GameObject> dic;
        if (!_iconDic.TryGetValue(positionIndex, out dic))
        {
            dic = new Dictionary<int, GameObject>();
            _iconDic.Add(positionIndex, dic);
        }

        GameObject go;
        if (dic.TryGetValue(id, out go))
        {
            if (spriteName == "")
            {
                // Uses deferred Destroy, but the id leaves the dictionary at once, so a later call
                // with the same id creates a new object.
                GameObject.Destroy(go);
                dic.Remove(id);
            }
            else
            {
                var spi = go.GetComponent<SpriteRenderer>();
                Singleton<InnerCityResMgr>.Instance.SetSprite(spi, spriteName);
                go.name = "Icon_" + spriteName;
            }
        }
        else
        {
            if (spriteName == "")
            {
                return;
            }

            var posTran = _buildPosition.transform.Find(positionIndex.ToString());
            if (posTran == null)
            {
                Debug.LogError("positionIndex Error" + positionIndex);
                return;
            }

            go = new GameObject();
            go.transform.SetParent(posTran, false);
            go.transform.localPosition = position;
            go.transform.localEulerAngles = rotation;
            go.transform.localScale = scale;
            var spi = go.AddComponent<SpriteRenderer>();
            var spg = Singleton<InnerCityResMgr>.Instance.SetSprite(spi, spriteName);
            dic[id] = go;
            go.name = "Icon_" + spriteName;

            // Only ids at or above 100000 get a collider and become clickable: id 100001 gets one,
            // 99999 does not.
            if (id >= ConstIconId)
            {
                AddBuildingCollider(spi, spriteName);
            }
        }
    }

    /// <summary>
    /// Uses the configured polygon for the name when one exists and otherwise a rectangle from the
    /// sprite bounds. With neither a polygon nor a sprite, no collider is added.
    /// </summary>
    private void AddBuildingCollider(SpriteRenderer spBuilding, string buildingName)
    {
        var coliderPoint = Singleton<InnerCityResMgr>.Instance.GetColliderPointsByBuild(buildingName);
        if (coliderPoint == null && spBuilding.sprite == null)
        {
            return;
        }
        var collider = spBuilding.gameObject.AddComponent<PolygonCollider2D>();
        if (coliderPoint != null)
        {
            collider.offset = coliderPoint.Offset;
            collider.points = coliderPoint.Paths;
        }
        else
        {
            // For example, extents (1, 0.5) give the corners (-1,0.5), (-1,-0.5), (1,-0.5) and
            // (1,0.5), offset by the bounds center.
            collider.offset = spBuilding.sprite.bounds.center;
            var extent = spBuilding.sprite.bounds.extents;
            collider.points = new[]
            {
                new Vector2(-extent.x, extent.y),
                new Vector2(-extent.x, -extent.y),
                new Vector2(extent.x, -extent.y),
                new Vector2(extent.x, extent.y)

            };
        }
    }

    public void UnlockArea(int areaId, bool unlock)
    {
        // Passing true for unlock hides the area's object; false shows it.
        _unlockArea[areaId].SetActive(!unlock);
    }
}
