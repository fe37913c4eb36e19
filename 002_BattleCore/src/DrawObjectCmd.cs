/// <summary>
/// Pooled command that instantiates one WorldObjectBase's GObj and returns the cost InstanceGObj
/// reports. Execute always gives the command back to the shared pool, even with no target, and
/// AfterIntoObjectPool then clears the target reference.
/// </summary>
public class DrawObjectCmd : ICommand,PoolItem<WorldObjectBase>
{
    public static WorldDataObjPool<DrawObjectCmd, WorldObjectBase> Pool = new WorldDataObjPool<DrawObjectCmd, WorldObjectBase>("DrawObjectCmd", 200);

    private WorldObjectBase _toalObject;

    public DrawObjectCmd() { }


    public float Execute()
    {
        float cost = 0;
        if (_toalObject != null)
        {
            cost = _toalObject.InstanceGObj();
        }

        Pool.RecoverItem(this);
        return cost;
    }

    void PoolItem<WorldObjectBase>.AfterIntoObjectPool()
    {
        _toalObject = null;
    }

    void PoolItem<WorldObjectBase>.SetData(WorldObjectBase target)
    {
        _toalObject = target;
    }
}
