/*
 * Camera extension that tests whether a world point falls inside the culling volume.
 */
using UnityEngine;

public static class MatirxTool
{
    public static bool IsPositionInView(this Camera cam, Vector3 gpos)
    {
        Matrix4x4 cullMatrix = cam.cullingMatrix;

        Vector4 pos = gpos;
        pos.w = 1;
        pos = cullMatrix * pos;

        float halfClip = pos.w;
        // The point is inside when x, y and z each lie in [-w, w]; for example, w = 5 accepts x =
        // 4 and rejects x = 6.
        return pos.x >= -halfClip && pos.x <= halfClip
                                  && pos.y >= -halfClip && pos.y <= halfClip
                                  && pos.z >= -halfClip && pos.z <= halfClip;
    }
}
