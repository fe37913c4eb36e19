using UnityEngine;

/// <summary>
/// 行军线管理器: clipping of a line to the view box
/// </summary>
public partial class MarchLineMgr
{
    /// <summary>
    /// Clips the line to the box from ViewLeftDown to ViewRightTop (Liang–Barsky, one
    /// ViewClipCore test per edge). Returns false when no part of the line is inside; otherwise
    /// clipped is a copy of the line whose ends are cut to the box.
    /// </summary>
    private bool ViewClip(LineInfo line, out LineInfo clipped)
    {
        clipped = new LineInfo(ref line);
        Vector2 d = line.EndPos - line.StartPos;
        float u1 = 0f;
        float u2 = 1f;

        if (!ViewClipCore(-d.x, line.StartPos.x - ViewLeftDown.x, ref u1, ref u2)
            || !ViewClipCore(d.x, ViewRightTop.x - line.StartPos.x, ref u1, ref u2)
            || !ViewClipCore(-d.y, line.StartPos.y - ViewLeftDown.y, ref u1, ref u2)
            || !ViewClipCore(d.y, ViewRightTop.y - line.StartPos.y, ref u1, ref u2))
        {
            return false;
        }

        clipped.StartPos = line.StartPos + d * u1;
        clipped.EndPos = line.StartPos + d * u2;
        return true;
    }
}
