//无效的分块


public class WorldObjectFog : WorldObjectBase, PoolItem<int>
{
    /// <summary>
    /// Set only through the constructor; SetData ignores its argument.
    /// </summary>
    public int FogId;

    public WorldObjectFog()
    {
    }

    public WorldObjectFog(int fogId)
    {
        FogId = fogId;
    }

    public void AfterIntoObjectPool()
    {
    }

    public void SetData(int serverData)
    {
    }


    /// <summary>
    /// Drops the transform reference only; nothing is returned to a pool.
    /// </summary>
    public void DestroySelf()
    {
        ObjTrans = null;
    }
}
