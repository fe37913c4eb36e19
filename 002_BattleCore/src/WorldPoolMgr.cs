/*
 * Holds three buffers taken from WorldGoPool and hands out or takes back map tiles, objects placed
 * on tiles and tile effects. InitScene must run before any Get or Remove call, since those use the
 * buffer fields without a null check. DestroyPool resets and clears the buffers, so InitScene has
 * to run again afterwards. Items are keyed by name: tiles under "tileCell", tile children under
 * "tileChildCell" and effects under their id as a string.
 */
using UnityEngine;

/// <summary>
/// 世界地图中的对象池管理类
/// </summary>
public class WorldPoolMgr : Singleton<WorldPoolMgr>
{
    /// <summary>
    /// 瓦片缓冲池
    /// </summary>
    WorldGoPool.PoolBuffer _goPoolTile;
    /// <summary>
    /// 瓦片上的物体缓冲池
    /// </summary>
    WorldGoPool.PoolBuffer _goSpritePoolTile;
    /// <summary>
    /// 瓦片特效缓冲池
    /// </summary>
    WorldGoPool.PoolBuffer _effPool;

    #region 初始化场景
    /// <summary>
    /// 初始化场景
    /// </summary>
    public void InitScene()
    {
        // Each buffer is fetched only when unset, so repeated calls keep the existing ones.
        if (_goPoolTile == null)
        {
            _goPoolTile = WorldGoPool.Instance.GetBuffer("MapTiles");
        }
        if (_goSpritePoolTile == null)
        {
            _goSpritePoolTile = WorldGoPool.Instance.GetBuffer("MapTiles");
        }
        if (_effPool == null)
        {
            _effPool = WorldGoPool.Instance.GetBuffer("MapTiles");
        }
    }
    #endregion

    #region 销毁对象池
    /// <summary>
    /// 销毁对象池
    /// </summary>
    public void DestroyPool()
    {
        if (_goPoolTile != null)
        {
            _goPoolTile.Reset();
            _goPoolTile = null;
        }
        if (_goSpritePoolTile != null)
        {
            _goSpritePoolTile.Reset();
            _goSpritePoolTile = null;
        }
        if (_effPool != null)
        {
            _effPool.Reset();
            _effPool = null;
        }
    }
    #endregion

    #region 瓦片的储存和获取
    /// <summary>
    /// 从对象池中获得一个瓦片
    /// </summary>
    public Transform GetCellFromPool()
    {
        Transform tf = _goPoolTile.GetItem("tileCell");
        // An empty pool yields a fresh GameObject with a SpriteRenderer, so callers get a usable
        // tile either way.
        if (tf == null)
        {
            tf = new GameObject("tile").transform;
            tf.gameObject.AddComponent<SpriteRenderer>();
        }
        tf.parent = _goPoolTile.RootTrans;
        tf.localEulerAngles = Vector3.zero;
        return tf;
    }

    /// <summary>
    /// 将瓦片放回对象池当中
    /// </summary>
    /// <param name="trans"></param>
    public void RemoveCellToPool(Transform trans)
    {
        _goPoolTile.RecoverItem("tileCell", trans);
    }
    #endregion

    #region 瓦片上的物体的存储和获取
    /// <summary>
    /// 获取瓦片上的图片
    /// </summary>
    public Transform GetSpriteFromPool()
    {
        Transform tf = _goSpritePoolTile.GetItem("tileChildCell");
        if (tf == null)
        {
            tf = new GameObject("tileChild").transform;
            tf.gameObject.AddComponent<SpriteRenderer>();
        }
        tf.parent = _goSpritePoolTile.RootTrans;
        return tf;
    }

    /// <summary>
    /// 将瓦片上面的图片放回图片缓冲池
    /// </summary>
    /// <param name="trans"></param>
    public void RemoveSpriteToPool(Transform trans)
    {
        // The Unity null check here also rejects destroyed objects.
        if (!trans)
        {
            return;
        }
        _goSpritePoolTile.RecoverItem("tileChildCell", trans);
    }
    #endregion

    #region 获取特效
    /// <summary>
    /// 从特效池中获取特效
    /// </summary>
    /// <param name="effectId">特效的id</param>
    public Transform GetEffectFromPool(int effectId)
    {
        // Effects are looked up in the tile child buffer; unlike tiles, nothing is created on a
        // miss, and the null return tells the caller to load the effect itself.
        Transform tf = _goSpritePoolTile.GetItem(effectId.ToString());
        if (tf == null)
        {
            return null;
        }
        tf.parent = _goSpritePoolTile.RootTrans;
        tf.localEulerAngles = Vector3.zero;

        return tf;
    }

    public void RemoveEffectToPool(Transform trans, int effectId)
    {
        if (!trans)
        {
            return;
        }
        // The effect is stored under the same id string that GetEffectFromPool looks up, so the id
        // must match the one it was fetched with.
        _goSpritePoolTile.RecoverItem(effectId.ToString(), trans);
    } 
    #endregion
}
