/*
 * Converts between world points and isometric map tiles and packs tile coordinates into ids. It
 * also splits coordinates into 200-sized minimap slices, derives sorting orders, damps a scrolling
 * velocity, and resets skeleton animations. Most helpers are static; the two world/map conversions
 * go through the singleton instance.
 */
using UnityEngine;

/// <summary>
/// 坐标转换工具类 scale=1
/// 地图坐标系 x水平轴 y垂直轴
/// 世界坐标系 x水平轴 z垂直轴
/// </summary>
public class MapUtil : Singleton<MapUtil>
{
    /// <summary>
    /// 根据世界坐标系下的坐标点计算地图坐标系下的坐标
    /// </summary>
    public Vector2 ChangeWorldPoint2MapPos(Vector2 worldPoint)
    {
        int x, y;
        GetWorldPoint2MapPos(worldPoint, out x, out y);
        return new Vector2(x, y);
    }

    /// <summary>
    /// 世界点转换地图点
    /// </summary>
    public void GetWorldPoint2MapPos(Vector2 worldPoint, out int x, out int y)
    {
        // World (2, -1) gives 2·0.5+1 = 2 and 1-1 = 0, so map (2, 0). Fractions round up.
        float num = worldPoint.x * 0.5f - worldPoint.y;
        float num2 = -worldPoint.y - worldPoint.x * 0.5f;
        x = Mathf.CeilToInt(num / 1f);
        y = Mathf.CeilToInt(num2 / 1f);
    }

    /// <summary>
    /// 地图点转换世界点
    /// </summary>
    public Vector2 ChangeMapPos2WorldPoint(Vector2 mapPos)
    {
        // This reverses the mapping above: map (2, 0) gives world (2, -1).
        float x = (mapPos.x - mapPos.y) * 2 * (0.5f);
        float y = (-mapPos.y - mapPos.x) * 1f * (0.5f);

        return new Vector2(x, y);
    }

    /// <summary>
    /// 判断是否在地图数据模型范围内
    /// </summary>
    public static bool InMapRange(float x, float y)
    {
        if (x < 0 || y < 0 || x >= LoaderHelper.Instance.m_MapMaxX || y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断是否在地图数据模型范围内
    /// </summary>
    public static bool InMapRange(Vector2 mapPos)
    {
        if (mapPos.x < 0 || mapPos.y < 0 || mapPos.x >= LoaderHelper.Instance.m_MapMaxX || mapPos.y >= LoaderHelper.Instance.m_MapMaxY)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 通过地块坐标,获得地块id
    /// </summary>
    /// <param name="tPos"></param>
    /// <returns></returns>
    public static int GetTileId(Vector2 tPos)
    {
        // Tile (12, 34) becomes 120034. This decodes correctly only while y stays between 0 and
        // 9999.
        return (int)(tPos.x * 10000 + tPos.y);
    }

    public static int GetTileId(int x, int y)
    {
        return x * 10000 + y;
    }

    /// <summary>
    /// 通过地块id,获得地块坐标
    /// </summary>
    public static Vector2 GetTilePosByTileId(int tileId)
    {
        // Integer division and remainder undo the packing: 120034 gives (12, 34).
        return new Vector2(tileId / 10000, tileId % 10000);
    }

    /// <summary>
    /// 判断格子坐标是否是偶数(偶数坐标为真,则格子左上角方向应该是x=-1的位置)
    /// </summary>
    public static bool IsEvenGrid(Vector2 tPos)
    {
        // True when x and y share parity for non-negative values. A negative odd value gives -1
        // from %, so it never matches 1.
        return ((int)tPos.x % 2 == 0 && (int)tPos.y % 2 == 0) || ((int)tPos.x % 2 == 1 && (int)tPos.y % 2 == 1);
    }

    /// <summary>
    /// 获取小地图显示位置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Vector2 GetSmallMapPos(int x, int y)
    {
        Vector2 tPos = new Vector2();
        // x / 200 is already integer division, so the result is x mod 200 for non-negative x: 450
        // gives 50.
        tPos.x = Mathf.Floor(x / 200);
        tPos.x = x - tPos.x * 200;
        tPos.y = Mathf.Floor(y / 200);
        tPos.y = y - tPos.y * 200;
        return tPos;
    }
    public static Vector2 GetSmallMapIdx(int x, int y)
    {
        // 450 gives slice 2, and GetStartPoint(2) gives 400, so start point plus local position
        // recovers 450.
        return new Vector2()
        {
            x = Mathf.Floor(x / 200),
            y = Mathf.Floor(y / 200),
        };
    }

    /// <summary>
    /// 获取切片起始点坐标
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Vector2 GetStartPoint(int x, int y)
    {
        return new Vector2()
        {
            x = x * 200,
            y = y * 200,
        };
    }

    /// <summary>
    /// 阻尼算法
    /// strength:阻尼值	大于0 AND 小于等于1;原APP的值0.9，slider mask实现旋转角度值，结果调为4.5刚好
    /// deltaTime：卡顿情况
    /// </summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        // Capping at one second bounds the step count at 1000.
        if (deltaTime > 1f) deltaTime = 1f;

        int count = Mathf.RoundToInt(deltaTime * 1000);
        float factor = 1f - strength * 0.001f;
        float pow_factor = Mathf.Pow(factor, count);
        // This sums the per-millisecond decay. With strength 0.9 and dt 0.016, count is 16 and pow
        // ≈ 0.9857, so displacement ≈ 15.9 × velocity, and 0.95 × velocity is returned.
        Vector3 displacement = velocity * ((pow_factor - 1f) / Mathf.Log(factor));

        velocity = velocity * pow_factor;
        Vector3 value = displacement * 0.06f;
        return value;
    }

    // 计算小地图的朝向
    public static float GetMapPixPosAngle(Vector2 cityPos, Vector2 screenPos)
    {
        Vector2 pos = MapUtil.Instance.ChangeMapPos2WorldPoint(cityPos);
        // The map tile goes through world space into GRoot local coordinates before its angle to
        // screenPos is computed.
        var total_pos = FairyGUI.GRoot.inst.WorldToLocal(pos);
        float rotate_angle = MathUtil.Instance.CalculatePosAngle(total_pos, screenPos);
        return rotate_angle;
    }

    /// <summary>
    /// 获取地图坐标的位置信息(排序)
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static int GetTileSortingOrder(Vector2 pos)
    {
        return MapUtil.GetTileSortingOrder((int)pos.x, (int)pos.y);
    }

    public static int GetTileSortingOrder(int x, int y)
    {
        // Larger x draws above smaller x, and y adds only its last two digits. For example, (3,
        // 205) gives 300 + 5 - 32767 = -32462.
        return (x * 100 + y % 100 - 32767);
    }

    /// <summary>
    /// 芯片缩放
    /// </summary>
    /// <param name="go"></param>
    public static void ScaleRes(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Vector3 scale = go.transform.localScale;
        // z is kept, and each call shrinks the object by 0.85 again.
        scale.x = scale.x * 0.85f;
        scale.y = scale.y * 0.85f;
        go.transform.localScale = scale;
    }

    // 重设动画状态
    public static void ResetAniPose(Spine.Unity.SkeletonAnimation ani, string pos)
    {
        if (ani == null)
        {
            return;
        }
        // Clearing the name first makes the later assignment a change even when pos equals the
        // current animation.
        ani.AnimationName = "";
        ani.skeleton.SetSlotsToSetupPose();
        ani.loop = true;
        ani.AnimationName = pos;
    }
}
