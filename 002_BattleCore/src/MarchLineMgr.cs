/*
 * Keeps a list of straight line segments and draws those inside a rectangle that follows a target
 * transform, all as one mesh of flat quads. AddLine and RemoveLine change the list and set the
 * dirty flag. Each frame Update recomputes the view corners from FollowTrans, ViewRect and
 * ViewOffset, and rebuilds the mesh when they moved or the flag is set. The rebuild clears the
 * fixed buffers, trims each line with ViewClip, turns it into four vertices and two triangles,
 * then uploads the buffers to LinesMesh. SetFollowTarget must give FollowTrans a value before the
 * first Update runs, because Update reads its position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 行军线管理器
/// </summary>
public partial class MarchLineMgr : MonoBehaviour
{
    /// <summary>
    /// 行军线数据
    /// </summary>
    public struct LineInfo
    {
        /// <summary>
        /// Lines that AddLine splits into a head piece and a tail piece share this ID, so
        /// RemoveLine can drop both.
        /// </summary>
        public uint ID;
        public Vector2 StartPos;
        public Vector2 EndPos;
        public Color Color;
        public float Speed;

        /// <summary>
        /// When set and the line is longer than LineSegmentMax, AddLine keeps only a faded head
        /// piece and a faded tail piece.
        /// </summary>
        public bool IsPart;
        public bool IsHeadPart;

        /// <summary>
        /// Copies every field, including ID and the part flags, so AddLine's second piece starts
        /// identical to the first.
        /// </summary>
        public LineInfo(ref LineInfo model)
        {
            ID = model.ID;
            StartPos = model.StartPos;
            EndPos = model.EndPos;
            Color = model.Color;
            Speed = model.Speed;

            IsPart = model.IsPart;
            IsHeadPart = model.IsHeadPart;
        }

        /// <summary>
        /// Straight-line distance between the ends, for example 10 for (0,0) to (0,10); it is
        /// recomputed on each read.
        /// </summary>
        public float Length
        {
            get { return Vector2.Distance(StartPos, EndPos); }
        }
    }

    /// <summary>
    /// Last ID handed out; LineID increments it before returning, so the first ID is 1.
    /// </summary>
    private uint _lineIdSeed;

    /// <summary>
    /// 最大线条数量
    /// </summary>
    private const int LineMaxCount = 720;

    /// <summary>
    /// 线宽
    /// </summary>
    private const float LineWidth = 0.2f;

    /// <summary>
    /// 行军线分段【长度】
    /// </summary>
    private const float LineSegmentMax = 10f;

    private Transform selfTrans;
    /// <summary>
    /// 显示中心点[跟随]
    /// </summary>
    public Transform FollowTrans;
    /// <summary>
    /// 显示偏移值[跟随]
    /// </summary>
    public Vector2 ViewOffset;
    /// <summary>
    /// 显示范围
    /// </summary>
    public Vector2 ViewRect;

    /// <summary>
    /// 是否重算网格
    /// </summary>
    bool _meshIsDirty = false;
    /// <summary>
    /// Awake takes this from the MeshFilter on the same GameObject, and OnDestroy destroys it.
    /// </summary>
    public Mesh LinesMesh;
    public Material LineMat;
    Vector2[] _uvs;
    Vector3[] _vertices;
    Vector4[] _tangents;
    Color[] _colors;
    int[] _triangles;

    /// <summary>
    /// 可见线条数量
    /// </summary>
    public int LastVisiableLineCount;

    public Vector2 ViewLeftDown { get; private set; }

    public Vector2 ViewRightTop { get; private set; }


    /// <summary>
    /// Insertion order matters: a split line's tail piece sits directly before its head piece, and
    /// RemoveLine depends on that.
    /// </summary>
    List<LineInfo> _lines = new List<LineInfo>();

    /// <summary>
    /// Each read advances the seed. After uint.MaxValue it resets to 0 and then returns 1, so 0 is
    /// never handed out as an ID.
    /// </summary>
    private uint LineID
    {
        get
        {
            if (_lineIdSeed == uint.MaxValue)
            {
                _lineIdSeed = 0;
            }

            return ++_lineIdSeed;
        }
    }

    private static MarchLineMgr _instance;

    public static MarchLineMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Sizes every buffer for LineMaxCount quads, at 4 vertices and 6 triangle indices each. Needs
    /// a MeshRenderer and a MeshFilter on the same GameObject.
    /// </summary>
    void Awake()
    {
        _instance = this;
        _lineIdSeed = 0;

        selfTrans = transform;

        _uvs = new Vector2[LineMaxCount * 4];
        _vertices = new Vector3[LineMaxCount * 4];
        _tangents = new Vector4[LineMaxCount * 4];
        _colors = new Color[LineMaxCount * 4];
        _triangles = new int[LineMaxCount * 6];

        var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
        LineMat = meshRenderer.material;
        var meshFilter = this.gameObject.GetComponent<MeshFilter>();
        LinesMesh = meshFilter.mesh;
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        _lines.Clear();
        _lines = null;
        _uvs = null;
        _vertices = null;
        _tangents = null;
        _colors = null;
        _triangles = null;
        if (LinesMesh != null)
        {
            UnityEngine.Object.Destroy(LinesMesh);
        }

        LinesMesh = null;
        _instance = null;
    }

    /// <summary>
    /// Uses the x and y of FollowTrans. For example, position (10,20), ViewRect (4,2) and zero
    /// offset give corners (8,19) and (12,21).
    /// </summary>
    void Update()
    {
        var viewLeftDown = new Vector2(FollowTrans.position.x - ViewRect.x/2 + ViewOffset.x, FollowTrans.position.y - ViewRect.y/2 + ViewOffset.y);
        if (ViewLeftDown != viewLeftDown)
        {
            ViewLeftDown = viewLeftDown;
            _meshIsDirty = true;
        }

        var viewRightTop = new Vector2(FollowTrans.position.x + ViewRect.x / 2 + ViewOffset.x, FollowTrans.position.y + ViewRect.y / 2 + ViewOffset.y);
        if (ViewRightTop != viewRightTop)
        {
            ViewRightTop = viewRightTop;
            _meshIsDirty = true;
        }

        if (_meshIsDirty)
        {
            ReBuildMesh();
        }
    }

    /// <summary>
    /// Sets a 1 by 1 view and adds 100 vertical and 100 horizontal lines of length 400 with random
    /// colours and speeds from 1 to 3.
    /// </summary>
    private void StressTest()
    {
        ViewRect = new Vector2(1f, 1f);

        for (int i = 0; i < 100; i++)
        {
            var info = new LineInfo();
            info.StartPos = new Vector3(i * 2, 0f, 0f);
            info.EndPos = new Vector3(i * 2, 400f, 0f);
            info.Color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            info.Speed = Random.Range(1, 4);
            AddLine(ref info);
        }

        for (int i = 0; i < 100; i++)
        {
            var info = new LineInfo();
            info.StartPos = new Vector3(0f, i * 2, 0f);
            info.EndPos = new Vector3(400f, i * 2, 0f);
            info.Color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            info.Speed = Random.Range(1, 4);
            AddLine(ref info);
        }
    }

    /// <summary>
    /// One parametric clip test. A negative p can raise the entry value u1, a positive p can lower
    /// the exit value u2, and p of 0 with a negative q means the segment runs parallel to and
    /// outside this edge. Returns false when u1 would pass u2.
    /// </summary>
    private bool ViewClipCore(float p, float q, ref float u1, ref float u2)
    {
        bool retVal = true;
        float temp;

        if (p < 0.0)
        {
            temp = q / p;
            if (temp > u2) retVal = false;
            else if (temp > u1)
                u1 = temp;
        }
        else if (p > 0.0)
        {
            temp = q / p;
            if (temp < u1) retVal = false;
            else if (temp < u2)
                u2 = temp;
        }
        else if (q < 0.0)
            retVal = false;

        return retVal;
    }

    /// <summary>
    /// Offsets both ends along the unit normal by 0.1, which makes a quad 0.2 wide, matching
    /// LineWidth. A line with equal ends gives a zero normal and a flat quad.
    /// </summary>
    private void CalculateLineRect(LineInfo line, out Vector2 p1, out Vector2 p2, out Vector2 p3, out Vector2 p4)
    {
        var height = 0.1f;

        var lineDir = line.EndPos - line.StartPos;
        //法线
        Vector2 normLine = (new Vector2(-lineDir.y, lineDir.x)).normalized * height;

        p1 = line.StartPos - normLine; //左下
        p2 = line.StartPos + normLine; //左上
        p3 = line.EndPos + normLine; //右上
        p4 = line.EndPos - normLine; //右下
    }

    /// <summary>
    /// Fills the buffers from the start, one visible line per slot, and counts the slots it used.
    /// </summary>
    private void CalculateMesh()
    {
        int mshIdx = 0;

        // Zeroing means slots past the last visible line have all triangle indices 0, which draws
        // nothing.
        System.Array.Clear(_vertices, 0, _vertices.Length);
        System.Array.Clear(_uvs, 0, _uvs.Length);
        System.Array.Clear(_tangents, 0, _tangents.Length);
        System.Array.Clear(_colors, 0, _colors.Length);
        System.Array.Clear(_triangles, 0, _triangles.Length);

        foreach (var line in _lines)
        {
            // Lines after the 720th visible one are skipped without being drawn; the loop keeps
            // going rather than stopping.
            if (mshIdx >= LineMaxCount)
            {
                continue;
            }

            LineInfo line2; //屏幕裁减后的
            // line2 is the trimmed copy. Lines for which ViewClip returns false are left out of
            // the mesh.
            if (!ViewClip(line, out line2))
            {
                continue;
            }

            int vecIdx = mshIdx * 4;

            Vector2 p1;
            Vector2 p2;
            Vector2 p3;
            Vector2 p4;
            CalculateLineRect(line2, out p1, out p2, out p3, out p4);

            _vertices[vecIdx] = new Vector3(p1.x, p1.y, 0);
            _vertices[vecIdx + 1] = new Vector3(p2.x, p2.y, 0);
            _vertices[vecIdx + 2] = new Vector3(p3.x, p3.y, 0);
            _vertices[vecIdx + 3] = new Vector3(p4.x, p4.y, 0);

            // The tangent x channel carries the line's Speed on every vertex rather than a
            // direction.
            _tangents[vecIdx] = new Vector4(line2.Speed, 0, 0, 0);
            _tangents[vecIdx + 1] = new Vector4(line2.Speed, 0, 0, 0);
            _tangents[vecIdx + 2] = new Vector4(line2.Speed, 0, 0, 0);
            _tangents[vecIdx + 3] = new Vector4(line2.Speed, 0, 0, 0);

            // 设置当前顶点颜色
            _colors[vecIdx] = line2.Color;
            _colors[vecIdx + 1] = line2.Color;
            _colors[vecIdx + 2] = line2.Color;
            _colors[vecIdx + 3] = line2.Color;

            // A head piece goes transparent at its end vertices (p3, p4) and a tail piece at its
            // start vertices (p1, p2), so both fade toward the part of the line that is not
            // stored.
            if (line2.IsPart)
            {
                // 填充如顶点数据及透明度
                if (line2.IsHeadPart)
                {
                    _colors[vecIdx + 2].a = 0;
                    _colors[vecIdx + 3].a = 0;
                }
                else
                {
                    _colors[vecIdx].a = 0;
                    _colors[vecIdx + 1].a = 0;
                }
            }

            // 设置UV
            float len = line2.Length;
            _uvs[vecIdx] = new Vector2(1, 0);
            _uvs[vecIdx + 1] = new Vector2(0, 0);
            _uvs[vecIdx + 2] = new Vector2(0, len/LineWidth);
            _uvs[vecIdx + 3] = new Vector2(1, len/LineWidth);

            // Two triangles per quad: (p1,p2,p3) and (p1,p3,p4).
            int triIdx = mshIdx*6;
            _triangles[triIdx] = vecIdx;
            _triangles[triIdx + 1] = vecIdx + 1;
            _triangles[triIdx + 2] = vecIdx + 2;
            _triangles[triIdx + 3] = vecIdx;
            _triangles[triIdx + 4] = vecIdx + 2;
            _triangles[triIdx + 5] = vecIdx + 3;

            mshIdx++;
        }

        // Counts lines actually emitted, at most LineMaxCount, not the size of _lines.
        LastVisiableLineCount = mshIdx;
    }

    /// <summary>
    /// Clears the flag first, so any change made after this rebuild triggers the next one.
    /// </summary>
    private void ReBuildMesh()
    {
        _meshIsDirty = false;
        // Clearing before assigning keeps the old triangle indices from being checked against the
        // new vertex array.
        LinesMesh.Clear();

        CalculateMesh();

        LinesMesh.vertices = _vertices;
        LinesMesh.uv = _uvs;

        LinesMesh.colors = _colors;
        LinesMesh.triangles = _triangles;
        LinesMesh.tangents = _tangents;

        // Normals and bounds come from the new vertex data. Bounds also cover unused slots, which
        // sit at the origin.
        LinesMesh.RecalculateNormals();
        LinesMesh.RecalculateBounds();
    }

    /// <summary>
    /// 设置跟随目标 [和偏移]
    /// </summary>
    /// <param name="target">要跟随的目标点</param>
    /// <param name="rect"></param>
    /// <param name="offset">显示区域偏移</param>
    public void SetFollowTarget(Transform target, Vector2 rect, Vector2 offset)
    {
        // Only stores the values; Update notices changed corners on its next run and rebuilds.
        this.FollowTrans = target;
        this.ViewRect = rect;
        this.ViewOffset = offset;
    }

    /// <summary>
    /// Forces a rebuild on the next Update, even if the view has not moved.
    /// </summary>
    public void SetIsDirty()
    {
        _meshIsDirty = true;
    }

    /// <summary>
    /// 增加一条线
    /// </summary>
    /// <param name="line"></param>
    public uint AddLine(ref LineInfo line)
    {
        // line is passed by ref, so the caller's struct gets the new ID and, for split lines, the
        // shortened head positions.
        line.ID = LineID;

        // Example: IsPart from (0,0) to (0,30) keeps a head piece from (0,0) to (0,10) and a tail
        // piece from (0,20) to (0,30); the middle 10 units are not stored.
        if (line.IsPart && line.Length > LineSegmentMax) //有坑
        {
            Vector2 addDir = (line.EndPos - line.StartPos).normalized * LineSegmentMax;

            // The copy carries the same ID, so both pieces can be removed together.
            var line2 = new LineInfo(ref line);

            line.IsHeadPart = true;
            line.EndPos = line.StartPos + addDir;

            line2.IsHeadPart = false;
            line2.StartPos = line2.EndPos - addDir;

            // The tail is added before the head, which puts it just below the head in the list.
            _lines.Add(line2);
        }
        else if (line.IsPart) //无坑
        {
            // Lines up to 10 long are not split; they are drawn as one full line with no fade.
            line.IsPart = false;
        }

        _lines.Add(line);
        _meshIsDirty = true;
        return line.ID;
    }

    /// <summary>
    /// 移除一条线
    /// </summary>
    /// <param name="targetID"></param>
    public void RemoveLine(uint targetID)
    {
        // Scans from the end and stops at the first match, which for a split line is the head
        // piece.
        for (int i = _lines.Count - 1; i >= 0; i--)
        {
            var line = _lines[i];
            if (line.ID == targetID)
            {
                _lines.RemoveAt(i);

                // Also removes the entry just before the match when that entry is marked IsPart,
                // which is where AddLine put the tail piece.
                if (line.IsPart && i > 0) //有坑
                {
                    var line2 = _lines[i - 1];
                    if (line2.IsPart)
                    {
                        _lines.RemoveAt(i - 1);
                    }
                }

                break;
            }
        }

        _meshIsDirty = true;
    }

    /// <summary>
    /// Maps a 2D point onto the xOz plane: x stays, the 2D y becomes z, and height is 0.
    /// </summary>
    public static Vector3 V2ToV3(Vector2 v2)
    {
        return new Vector3(v2.x, 0, v2.y); //xOz平面
    }

    public static Vector2 V3ToV2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.z); //xOz平面
    }
}
