/*
 * A lazily created singleton holds two direction lookup tables and a seeded random generator, all
 * filled by Init, next to standalone 2D and 3D geometry tests: circles, sectors, segments, a
 * rectangle and a diamond. Init must run once before GetOctDirAngle, GetHexDirAngle or GetRand,
 * because those read the tables or the generator it builds. The other methods depend only on their
 * arguments. isInView finds where a segment meets a rectangle by passing each of the four
 * rectangle edges through hasSamePoint and merging the hits without duplicates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 数学通用算法。
/// </summary>
public class MathUtil
{
    // 六个方向
    public static Vector3 DirUp = new Vector3(0, 0, 1);

    public static Vector3 DirDown = new Vector3(0, 0, -1);

    public static Vector3 DirLeft = new Vector3(-1, 0, 0);

    public static Vector3 DirRight = new Vector3(1, 0, 0);

    /// <summary>
    /// Eight keys in degrees, clockwise from up in steps of 45, each mapped to a direction in the
    /// XY plane; filled by Init and searched by GetOctDirAngle.
    /// </summary>
    private readonly Dictionary<int, Vector3> _dicDirAngle = new Dictionary<int, Vector3>();
    /// <summary>
    /// Sixteen keys in steps of 22.5 degrees, truncated to whole numbers (22, 67, 112 …), each
    /// mapped to a direction in the XZ plane with +Z as 0; searched by GetHexDirAngle.
    /// </summary>
    private readonly Dictionary<int, Vector3> _dicHexDirAngle = new Dictionary<int, Vector3>();

    private static MathUtil m_instance = null;

    /// <summary>
    /// Stays null until Init runs, so GetRand throws a NullReferenceException if it is called
    /// first.
    /// </summary>
    private static System.Random _random;

    /// <summary>
    /// Only creates the object; it does not call Init, so the tables stay empty until a caller
    /// does.
    /// </summary>
    public static MathUtil Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MathUtil();
            }
            return m_instance;
        }
    }


    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, so a second call to Init on the
    /// same instance fails at the first table entry.
    /// </summary>
    public void Init()
    {
        // Both values are taken from the same constant, 22.5 degrees in radians, as its sine and
        // cosine. They are used as component weights for the in-between hex directions.
        var xAngle = Mathf.Sin(0.3926991f);
        var yAngle = Mathf.Cos(0.3926991f);
        _dicDirAngle.Add(0, new Vector3(0, 1, 0));  //上
        _dicDirAngle.Add(45, new Vector3(1, 1, 0));  //右上
        _dicDirAngle.Add(90, new Vector3(1, 0, 0));  //右
        _dicDirAngle.Add(135, new Vector3(1, -1, 0));  //右下
        _dicDirAngle.Add(180, new Vector3(0, -1, 0));  //下
        _dicDirAngle.Add(225, new Vector3(-1, -1, 0));  //左下
        _dicDirAngle.Add(270, new Vector3(-1, 0, 0));  //左
        _dicDirAngle.Add(315, new Vector3(-1, 1, 0));  //左上

        // Even keys use the four axes and the four diagonals; odd-step keys lie halfway between
        // them and are built from the sine and cosine weights above.
        _dicHexDirAngle.Add(0, new Vector3(0, 0, 1)); // Top
        _dicHexDirAngle.Add(22, new Vector3(xAngle, 0, yAngle)); // Top
        _dicHexDirAngle.Add(45, new Vector3(1, 0, 1));  // right top
        _dicHexDirAngle.Add(67, new Vector3(yAngle, 0, xAngle));  // right top
        _dicHexDirAngle.Add(90, new Vector3(1, 0, 0));  //  right bottom
        _dicHexDirAngle.Add(112, new Vector3(yAngle, 0, -xAngle));  //  right bottom
        _dicHexDirAngle.Add(135, new Vector3(1, 0, -1));  //  bottom
        _dicHexDirAngle.Add(157, new Vector3(xAngle, 0, -yAngle));  //  bottom
        _dicHexDirAngle.Add(180, new Vector3(0, 0, -1));  //  left bottom
        _dicHexDirAngle.Add(202, new Vector3(-xAngle, 0, -yAngle));  //  left bottom
        _dicHexDirAngle.Add(225, new Vector3(-1, 0, -1));  // left
        _dicHexDirAngle.Add(247, new Vector3(-yAngle, 0, -xAngle));  // left
        _dicHexDirAngle.Add(270, new Vector3(-1, 0, 0));  // left top
        _dicHexDirAngle.Add(292, new Vector3(-yAngle, 0, xAngle));  // left top
        _dicHexDirAngle.Add(315, new Vector3(-1, 0, 1));  // left top
        _dicHexDirAngle.Add(337, new Vector3(-xAngle, 0, yAngle));  // left top

        foreach (var pos in _dicDirAngle.Values)
        {
            pos.Normalize();
        }

        foreach (var pos in _dicHexDirAngle.Values)
        {
            pos.Normalize();
        }

        //======================
        //时间戳 
        long ticks = DateTime.Now.Ticks;
        // Builds a 32-bit seed by OR-ing the low 32 bits of the current tick count with the high
        // 32 bits.
        _random = new System.Random(((int)(ticks & 0xFFFFFFFFL)) | ((int)(ticks >> 32)));

    }

    //==========================
    // 圆与圆的碰撞算法
    public bool IsCircleInCircle(Vector3 c1, Vector3 c2, float r1, float r2)
    {
        // The test is inclusive, so circles that only touch (distance exactly r1 + r2) count as
        // overlapping.
        var dis = Vector3.Distance(c1, c2);
        return !(dis > r1 + r2);
    }

    /// <summary>
    ///  判断点是否在圆的范围内
    /// </summary>
    /// <param name="c1">圆心1</param>
    /// <param name="c2">圆心2</param>
    /// <param name="fRadius">半径</param>
    /// <returns></returns>
    public bool IsInRange(Vector3 c1, Vector3 c2, float fRadius)
    {
        // The test is strict: a point exactly on the circle's edge gives false, unlike the
        // inclusive IsCircleInCircle.
        if (Vector3.Distance(c1, c2) < fRadius)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 计算相对圆心的修正方向
    /// </summary>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    /// <param name="faceDir"></param>
    /// <returns></returns>
    public Vector3 OnGetModifyDir(Vector3 c1, Vector3 c2, Vector3 faceDir)
    {
        //方向与圆心的方向
        var cd = c2 - c1;
        // 单位化
        cd.Normalize();

        // Since cd is a unit vector, cd × (cd × f) = cd(cd·f) − f, which is faceDir's part
        // perpendicular to cd, negated. Example: cd (1,0,0) and f (1,0,1) give (0,0,−1). The
        // result is zero when faceDir is parallel to cd or when c1 equals c2.
        var cross1 = Vector3.Cross(cd, faceDir);

        var cross2 = Vector3.Cross(cd, cross1);

        return cross2;
    }


    /// <summary>
    /// 圆边缘是否与圆心为原点的扇形区域相交。
    /// </summary>
    /// <param name="forward">扇形方向</param>
    /// <param name="pos">扇形中心</param>
    /// <param name="br">扇形半径</param>
    /// <param name="angle">扇形角度</param>
    /// <param name="center">圆心</param>
    /// <param name="tr">圆半径</param>
    /// <returns>是否相交</returns>
    public static bool IsCircleInSector(Vector3 forward, Vector3 pos, float br, float angle, Vector3 center, float tr)
    {
        var targetdir = center - pos;
        var halfAngle = angle / 2;
        // Vector3.Angle returns degrees from 0 to 180, so despite its name this value is an angle
        // and is compared with half the sector width. Example: angle 90 accepts up to 45.
        var cosvalue = Vector3.Angle(forward, targetdir);

        if (cosvalue > halfAngle)
            return false;

        // Only the circle's centre must lie inside the angular range; the radii are then added for
        // the distance test.
        if (Vector3.Distance(center, pos) < br + tr)
            return true;

        return false;
    }

    public static bool IsSectorInSector(Vector3 forward, Vector3 pos, float br, float angle, Vector3 tForward, Vector3 center, float tr, float tAngle)
    {
        // The two sectors pass when the angle between their facing directions is below the sum of
        // their half-widths, for example 60 and 40 degree sectors pass below 50.
        var vAngle = Vector3.Angle(forward, tForward);
        if (vAngle < (angle / 2 + tAngle / 2))
        {
            // Compares squared lengths so no square root is needed; the sum of the radii is
            // squared to match.
            if ((pos - center).sqrMagnitude < (br + tr) * (br + tr))
            {
                return true;
            }
        }

        return false;
    }

    public int GetOctDirAngle(Vector3 inVec)
    {
        foreach (var angle in _dicDirAngle.Keys)
        {
            var dir = _dicDirAngle[angle];
            // 22.5 is half the 45-degree spacing, so each key covers its own wedge. inVec should
            // be unit length, because IsInAngle normalises only the reference direction.
            if (IsInAngle(inVec, dir, 22.5f))
            {
                return angle;
            }
        }

        // The fallback of 0 is the same value as the "up" key, so a caller cannot tell a miss from
        // an up direction.
        return 0;
    }


    public int GetHexDirAngle(Vector3 inVec)
    {

        foreach (var angle in _dicHexDirAngle.Keys)
        {
            var dir = _dicHexDirAngle[angle];
            // 45/4 = 11.25 is half the 22.5-degree spacing between the sixteen table keys.
            if (IsInAngle(inVec, dir, 45f / 4))
            {
                var fixOffset = 0;
                // Keys that are not multiples of 5 (22, 67, 112 …) come from truncating an x.5
                // angle, so 1 is subtracted as well.
                if (angle % 5 != 0)
                {
                    fixOffset = 1;
                }

                // The clockwise key is turned into 360 minus the key. Example: key 90 gives 270,
                // key 22 gives 360 − 22 − 1 = 337, and key 0 gives 360, which is folded to 0
                // below.
                var moduleValue = 360 - angle - fixOffset;
                if (moduleValue == 360)
                {
                    moduleValue = 0;
                }

                return moduleValue;
            }
        }

        return 0;    
    }

    /// <summary>
    /// 判断2个向量小于一定角度 v1 是比较的向量 v2是标准向量 angle 角度
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public bool IsInAngle(Vector3 v1,Vector3 v2, float angle)
    {
        var v2Normal = v2.normalized;
        // When v1 is longer than unit length, the dot product can exceed 1; Acos then returns NaN,
        // NaN < angle is false, and the direction matches nothing.
        var value = Mathf.Acos(Vector3.Dot(v1, v2Normal)) * Mathf.Rad2Deg;
        if (value < angle)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 深度优先遍历，传入一个挂载的对象和挂载对象的name,遍历此预制体下名为name的对象
    /// 找到了则返回这个对象的transform，没有找到就返回null
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="dummyName"></param>
    /// <returns></returns>
    public Transform GetObjTransform(GameObject obj, string dummyName)
    {
        // Each direct child's name is checked before that child's subtree is searched, so the
        // first match in this depth-first order wins. The root object itself is never compared.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            var transform = obj.transform.GetChild(i);
            //遍历对象时，若子物体名称为name,则返回子物体的transform
            if (transform.name == dummyName)
            {
                return transform;
            }

            //若子物体还有子物体，则调用函数遍历这个子物体，找到乐name的对象返回
            Transform tf = GetObjTransform(transform.gameObject, dummyName);

            if (tf != null)
            {
                return tf;
            }
        }
        //没找到就返回null
        return null;
    }

    /// <summary>
    /// 判断点是否在园的范围
    /// </summary>
    /// <param name="p"></param>
    /// <param name="c"></param>
    /// <param name="r"></param>
    /// <returns></returns>
    public bool IsPointInCircle(Vector3 p, Vector3 c, float r)
    {
        // Strict like IsInRange, so a point exactly on the edge is outside.
        var dis = Vector3.Distance(p, c);
        if (dis < r)
            return true;

        return false;
    }

    public int GetRand(int value)
    {
        // Returns an integer from 0 up to but not including value; Random.Next throws for a
        // negative value and returns 0 for value 0.
        return _random.Next(value);
    }


    /**
     * 判断线段AB与矩形是否相交
     * 先检查线段端点是否在矩形内，再求线段与矩形四条边的交点。
     * 
     * linePtX1 端点1X坐标
     * linePtY1 端点1Y坐标
     * linePtX2 端点2X坐标
     * linePtY2 端点2Y坐标
     * 
     * recLeftTopX 矩形左上角点X坐标
     * recLeftTopY 矩形左上角点Y坐标
     * recBottomRightX 矩形右下角点X坐标
     * recBottomRightY 矩形右下角点Y坐标

     * needCheckIn 外界输入的时候，需要检查线段端点是否在矩形内；但算法内部递归的时候是不需要的
     * */
    //返回线段在矩形内的所有端点
    public List<Vector2> isInView(float linePtX1, float linePtY1, float linePtX2, float linePtY2, float recLeftTopX, float recLeftTopY, float recBottomRightX, float recBottomRightY, bool needCheckIn = true)
    {
        // Points are added in this order: inside endpoints, then crossings with the top, bottom,
        // left and right edges.
        List<Vector2> result = new List<Vector2>();
        Dictionary<string, float> ptDict = new Dictionary<string, float>();
        // Keys are the coordinates joined as "x_y", so a corner hit found on two edges, or an
        // endpoint lying on an edge, is added only once.
        string ptKey = "";

        //线段端点是否在矩形内
        if (needCheckIn)
        {
            // The bounds assume Y grows upward: the left-top Y must be the larger one. Both bounds
            // are inclusive, so an endpoint on an edge counts as inside.
            if (linePtX1 >= recLeftTopX && linePtY1 <= recLeftTopY && linePtX1 <= recBottomRightX && linePtY1 >= recBottomRightY)
            {
                //将满足条件的坐标点放入交点集合
                ptKey = linePtX1 + "_" + linePtY1;
                if (!ptDict.ContainsKey(ptKey))
                {
                    result.Add(new Vector2(linePtX1, linePtY1));
                    ptDict[ptKey] = 1;
                }
            }

            if (linePtX2 >= recLeftTopX && linePtY2 <= recLeftTopY && linePtX2 <= recBottomRightX && linePtY2 >= recBottomRightY)
            {
                ptKey = linePtX2 + "_" + linePtY2;
                if (!ptDict.ContainsKey(ptKey))
                {
                    result.Add(new Vector2(linePtX2, linePtY2));
                    ptDict[ptKey] = 1;
                }
            }
        }

        Vector2 ptLineStart = new Vector2(linePtX1, linePtY1);
        Vector2 ptLineEnd = new Vector2(linePtX2, linePtY2);
        Vector2 ptRectStart;
        Vector2 ptRectEnd;
        //将线段与矩形的各个边对比是否相交。
        ptRectStart = new Vector2(recLeftTopX, recLeftTopY);    //矩形的作上角
        ptRectEnd = new Vector2(recBottomRightX, recLeftTopY);  //矩形的右上角
        // Top edge, from the left-top corner to the right-top corner.
        Vector2 retPt = hasSamePoint(ptLineStart, ptLineEnd, ptRectStart, ptRectEnd);
        //交点的话添加AB点，便于返回
        if ((retPt.x != 0) || (retPt.y != 0))
        {
            ptKey = retPt.x + "_" + retPt.y;
            if (!ptDict.ContainsKey(ptKey))
            {
                result.Add(retPt);
                ptDict[ptKey] = 1;
            }
        }

        ptRectStart = new Vector2(recLeftTopX, recBottomRightY);    //矩形的左下角
        ptRectEnd = new Vector2(recBottomRightX, recBottomRightY);  //矩形的右下角
        Vector2 retPtTmp = hasSamePoint(ptLineStart, ptLineEnd, ptRectStart, ptRectEnd);
        //交点的话添加AB点，便于返回
        if ((retPtTmp.x != 0) || (retPtTmp.y != 0))
        {
            ptKey = retPtTmp.x + "_" + retPtTmp.y;
            if (!ptDict.ContainsKey(ptKey))
            {
                result.Add(retPtTmp);
                ptDict[ptKey] = 1;
            }
        }

        ptRectStart = new Vector2(recLeftTopX, recLeftTopY);    //矩形的作上角
        ptRectEnd = new Vector2(recLeftTopX, recBottomRightY);  //矩形的左下角
        Vector2 retPt1 = hasSamePoint(ptLineStart, ptLineEnd, ptRectStart, ptRectEnd);
        //交点的话添加AB点，便于返回
        if ((retPt1.x != 0) || (retPt1.y != 0))
        {
            ptKey = retPt1.x + "_" + retPt1.y;
            if (!ptDict.ContainsKey(ptKey))
            {
                result.Add(retPt1);
                ptDict[ptKey] = 1;
            }
        }

        //改变矩形的四个端点坐标
        ptRectStart = new Vector2(recBottomRightX, recLeftTopY);    //矩形的右上角
        ptRectEnd = new Vector2(recBottomRightX, recBottomRightY);  //矩形的右下角
        Vector2 retPtTm1 = hasSamePoint(ptLineStart, ptLineEnd, ptRectStart, ptRectEnd);
        //交点的话添加AB点，便于返回
        if ((retPtTm1.x != 0) || (retPtTm1.y != 0))
        {
            ptKey = retPtTm1.x + "_" + retPtTm1.y;
            if (!ptDict.ContainsKey(ptKey))
            {
                result.Add(retPtTm1);
                ptDict[ptKey] = 1;
            }
        }

        return result;
    }

    //线段AB与CD是否相交
    //return 
    //x 交点的x坐标
    //y 交点的y坐标
    private Vector2 hasSamePoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        // div is the 2D cross product of the two direction vectors; it is zero when the lines are
        // parallel or collinear, and collinear overlaps then give no point.
        float div = (b.y - a.y) * (d.x - c.x) - (a.x - b.x) * (c.y - d.y);
        if (div == 0)
        {
            return new Vector2(0, 0);
        }
        else
        {
            //交点
            float t = ((b.x - a.x) * (d.x - c.x) * (c.y - a.y) +
               (b.y - a.y) * (d.x - c.x) * a.x -
               (d.y - c.y) * (b.x - a.x) * c.x) / div;
            //交点
            float t1 = -((b.y - a.y) * (d.y - c.y) * (c.x - a.x) +
               (b.x - a.x) * (d.y - c.y) * a.y -
               (d.x - c.x) * (b.y - a.y) * c.y) / div;

            //判断交点是否在两条线段上 
            if ((t - a.x) * (t - b.x) <= 0 && (t1 - a.y) * (t1 - b.y) <= 0 && (t - c.x) * (t - d.x) <= 0 && (t1 - c.y) * (t1 - d.y) <= 0)
            {
               // t and t1 are the x and y of the crossing of the infinite lines. Each product test
               // is ≤ 0 only when the coordinate lies between a segment's endpoints, inclusive;
               // for a.x 0, b.x 4 and t 2 the product is (2)(−2) = −4.
               return new Vector2(t, t1);
            }
            else
            {
                return new Vector2(0, 0);
            }
        }
    }

    /// <summary>
    /// 判断点是在二维菱形内
    /// </summary>
    /// <param name="rect"> 描述菱形的矩形</param>
    /// <param name="point">需要判断的点</param>
    /// <returns></returns>
    public bool DiamondContainsPoint(Rect rect, Vector2 point)
    {
        //该数学函数是以菱形的左上角顶点为坐标原点  
        float x = rect.x;
        float y = rect.y;
        float width = rect.width;
        float height = rect.height;

        // The point is moved so that the rectangle's corner (rect.x, rect.y) becomes the origin of
        // the four line equations below.
        float p_x = point.x - x;
        float p_y = point.y - y;
        //方程组  
        if (p_y >= -height / width * p_x + height / 2 && p_y <= -height / width * p_x + 3 * height / 2 &&
            p_y <= height / width * p_x + height / 2 && p_y >= height / width * p_x - height / 2)
        {
            // The four half-planes bound the rhombus whose vertices are the midpoints of the
            // rectangle's sides, and the edges count as inside. Example with width 4 and height 2:
            // (2,1) passes all four tests, while (0,0) fails 0 ≥ 1. A zero width divides by zero.
            return true;
        }
        else
        {
            return false;
        }
    }


    //检查线段是否和线段相交
    public bool IsSegmentIntersectionWithSegment(Vector2 segment0Start, Vector2 segment0End, Vector2 segment1Start, Vector2 segment1End)
    {
        Vector2 p0 = segment0Start;
        Vector2 p1 = segment0End - segment0Start;
        Vector2 p2 = segment1Start;
        Vector2 p3 = segment1End - segment1Start;

        Vector2 p2_p0 = p2 - p0;
        // The 2D cross product of the two direction vectors; the segments are p0 + t0·p1 and p2 +
        // t1·p3.
        float denominator = p1.x * p3.y - p1.y * p3.x;
        float numerator = p2_p0.x * p1.y - p2_p0.y * p1.x;
        // Cross products that are tiny next to the product of the lengths (the sine of the angle
        // under 1e-4) mean the segments are parallel; they are then counted as a hit when they are
        // also collinear, even if they don't overlap.
        if (IsApproximately(denominator, 0, 1e-4 * p1.magnitude * p3.magnitude))
        {
            if (IsApproximately(numerator, 0, 1e-4 * p2_p0.magnitude * p1.magnitude))
                return true;
            else
                return false;
        }

        // By Cramer's rule, t0 = cross(p2−p0, p3) / cross(p1, p3) and t1 = cross(p2−p0, p1) /
        // cross(p1, p3).
        float numeratorA = p2_p0.x * p3.y - p2_p0.y * p3.x;
        float t0 = numeratorA / denominator;
        float t1 = numerator / denominator;
        // The limits are inclusive, so segments that only touch at an endpoint count as
        // intersecting.
        return t0 >= 0f && t0 <= 1f && t1 >= 0f && t1 <= 1f;
    }


    public static bool IsApproximately(double a, double b)
    {
        // The default tolerance is a wide 0.5, so 1.0 and 1.5 compare as equal.
        return IsApproximately(a, b, 0.5);
    }


    public static bool IsApproximately(double a, double b, double dvalue)
    {
        var value = a - b;
        // Inclusive on both sides: a difference exactly equal to dvalue still counts as
        // approximately equal.
        return (value >= -dvalue && value <= dvalue);
    }

    /// <summary>
    /// 求出当前精灵与鼠标的夹角
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="startPos"></param>
    /// <returns></returns>
    public float CalculatePosAngle(Vector3 targetPos, Vector3 startPos)
    {
        Vector3 dir = (targetPos - startPos).normalized;//获得单位向量

        // The angle from world up, in degrees from 0 to 180. When both positions are equal, dir is
        // zero, Acos(0) gives 90, and 90 is returned.
        float angle = Mathf.Acos(Vector3.Dot(dir, Vector3.up)) * Mathf.Rad2Deg;//Acos获得是弧度值，转成角度   

        if (dir.x > 0)//说明目标对象在右边
        {
            // Targets to the right get negative angles, so the result runs from −180 to 180.
            // Example: a target straight to the right gives −90, and one straight to the left
            // gives 90.
            angle = -angle;//得到一个负数
        }

        return angle;
    }

    //float值域范围内
    public static float RangeValue(float curValue, float minValue,float maxValue)
    {
        // The upper bound is checked first, so when minValue > maxValue any value above maxValue
        // returns maxValue. Example: (5, 0, 3) returns 3.
        if (curValue > maxValue)
        {
            return maxValue;
        }else if (curValue < minValue)
        {
            return minValue;
        }

        return curValue;
    }



    //判断两个向量相等，浮点型有精度问题
    public static bool IsEqualsVector(Vector3 v3,Vector2 v2)
    {
        // Only x and y are compared, so the Vector3's z is ignored. Each difference must be below
        // 0.001.
        return Mathf.Abs(v3.x - v2.x) < 0.001f && Mathf.Abs(v3.y - v2.y) < 0.001f;
    }


    //判断向量是0
    public static bool IsZeroVector(Vector2 vec)
    {
        // A vector counts as zero when both components are strictly inside ±0.001.
        return Mathf.Abs(vec.x)<0.001f && Mathf.Abs(vec.y) < 0.001f;
    }
}
