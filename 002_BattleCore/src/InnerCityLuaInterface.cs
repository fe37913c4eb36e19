/*
 * Static entry points for Lua. Each one forwards its arguments to the InnerCityMgr or
 * InnerCityCamera singleton and adds no logic of its own.
 */
using UnityEngine;
public class InnerCityLuaInterface
{
    public static void SetModel(int positionIndex, string modelName, bool grey)
    {
        Singleton<InnerCityMgr>.Instance.SetModel(positionIndex,modelName, grey);
    }

    public static void ClearModel(int positionIndex)
    {
        Singleton<InnerCityMgr>.Instance.ClearModel(positionIndex);
    }

    public static GameObject GetPositionIndexObject(int positionIndex)
    {
        return Singleton<InnerCityMgr>.Instance.GetPositionIndexObject(positionIndex);
    }

    public static void SetIcon(int id,string spriteName, int positionIndex, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        Singleton<InnerCityMgr>.Instance.SetIcon(id, spriteName, positionIndex, position, rotation, scale);
    }


    /// <summary>
    /// The camera clamps the target, tweens to it over one second, and runs the callback when the
    /// tween completes.
    /// </summary>
    public static void ChangeMainCameraPosition(Vector3 pos, System.Action onMoveTargetPointFinshed)
    {
        Singleton<InnerCityCamera>.Instance.ChangeMainCameraPosition(pos, onMoveTargetPointFinshed);
    }


    public static void UnlockArea(int areaId, bool unlock)
    {
        Singleton<InnerCityMgr>.Instance.UnlockArea(areaId,unlock);
    }
}
