/*
 * Recycles the per-tile records of the world map. TileTransformPool hands out TileTransformData
 * instances and takes them back. Handing one back calls Clear, which returns every transform the
 * record holds to WorldPoolMgr and removes its fog HUD, so a queued record owns no scene objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TileTransformPool : Singleton<TileTransformPool>
{
    private Queue<TileTransformData> _pool = new Queue<TileTransformData>();
    /// <summary>
    /// Reuses the oldest queued record, or allocates a new one when the queue is empty.
    /// </summary>
    public TileTransformData GetTileData()
    {
        if (_pool.Count > 0)
        {
            return _pool.Dequeue();
        }
        return new TileTransformData();
    }

    /// <summary>
    /// Null is ignored. The record is cleared before it is queued, so its transforms go back to
    /// WorldPoolMgr at once rather than on reuse.
    /// </summary>
    public void RemoveToPool(TileTransformData tileTransformData)
    {
        if (tileTransformData == null)
            return;
        tileTransformData.Clear();
        _pool.Enqueue(tileTransformData);
    }
}

public class TileTransformData
{
    /// <summary>
    /// Clear does not touch MapPos, PixPos or m_effectIds, so a reused record keeps them until the
    /// caller overwrites them.
    /// </summary>
    public Vector2 MapPos;
    public Vector2 PixPos;

    public Transform Cell;
    public Transform BgTra;
    public Transform ShowTra;
    public Transform ResTra;

    /// <summary>
    /// When true, DoChangeMapResBlank leaves ShowTra active instead of hiding it. Clear resets it
    /// to false.
    /// </summary>
    public bool NoDelShow;
    public Transform IceTra;
    public Transform FogTra;
    public Transform FogStateTra;
    /// <summary>
    /// A value above zero means a fog HUD exists in WorldHUDMgr. Clear removes that HUD and sets
    /// the id back to 0.
    /// </summary>
    public int FogHUDId;
    public Transform MarkTra;
    public List<int> m_effectIds;

    public void Clear()
    {

        // Unity's bool test on a Transform is false for null and for destroyed objects, so each
        // block skips anything already gone.
        if (Cell)
        {
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(Cell);
            Cell = null;
        }

        if (BgTra)
        {
            SpriteRenderer resCpnt = BgTra.GetComponent<SpriteRenderer>();
            if (resCpnt)//重置翻转
            {
                resCpnt.flipX = false;
                resCpnt.flipY = false;
            }
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(BgTra);
            BgTra = null;
        }

        if (ShowTra)
        {
            // DoChangeMapResBlank can deactivate ShowTra, so reactivating it here means the next
            // tile using this pooled object starts visible.
            ShowTra.gameObject.SetActive(true);//还原显示
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(ShowTra);
            ShowTra = null;
        }

        if (ResTra)
        {
            // ResTra is reactivated the same way before it is pooled.
            ResTra.gameObject.SetActive(true);
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(ResTra);
            ResTra = null;
        }

        if (IceTra)
        {
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(IceTra);
            IceTra = null;
        }

        if (FogTra)
        {
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(FogTra);
            FogTra = null;
        }

        if (FogStateTra)
        {
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(FogStateTra);
            FogStateTra = null;
        }


        if (FogHUDId > 0)
        {
            Singleton<WorldHUDMgr>.Instance.RemoveHUD(FogHUDId);
            FogHUDId = 0;
        }

        if (MarkTra)
        {
            Singleton<WorldPoolMgr>.Instance.RemoveCellToPool(MarkTra);
            MarkTra = null;
        }

        NoDelShow = false;
    }

}
