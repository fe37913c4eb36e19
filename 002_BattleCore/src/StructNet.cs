/*
 * Defines serializable structs with public fields that mirror Unity's vector types and convert to
 * them, and for the four-float struct also to Quaternion and Color, only by explicit cast; no
 * conversion back is defined.
 */
using System;
using UnityEngine;

[Serializable]
public struct Vector2_Float
{
    public float x;
    public float y;

    public Vector2_Float(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static explicit operator Vector2(Vector2_Float vf)
    {
        return new Vector2(vf.x, vf.y);
    }
}

[Serializable]
public struct Vector2_Int
{
    public int x;
    public int y;

    public Vector2_Int(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Each int is widened to float, which is exact only up to 16,777,216 in magnitude.
    /// </summary>
    public static explicit operator Vector2(Vector2_Int vf)
    {
        return new Vector2(vf.x, vf.y);
    }
}

[Serializable]
public struct Vector3_Float
{
    public float x;
    public float y;
    public float z;

    public Vector3_Float(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static explicit operator Vector3(Vector3_Float vf)
    {
        return new Vector3(vf.x, vf.y, vf.z);
    }
}

[Serializable]
public struct Vector3_Int
{
    public int x;
    public int y;
    public int z;

    public Vector3_Int(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static explicit operator Vector3(Vector3_Int vf)
    {
        return new Vector3(vf.x, vf.y, vf.z);
    }
}

[Serializable]
public struct Vector4_Float
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4_Float(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static explicit operator Vector4(Vector4_Float vf)
    {
        return new Vector4(vf.x, vf.y, vf.z, vf.w);
    }

    /// <summary>
    /// Components are copied as is with no normalization, so a non-unit x, y, z, w yields a
    /// non-unit quaternion.
    /// </summary>
    public static explicit operator Quaternion(Vector4_Float vf)
    {
        return new Quaternion(vf.x, vf.y, vf.z, vf.w);
    }

    /// <summary>
    /// Channels are not clamped, so values outside 0 to 1 pass straight into the Color.
    /// </summary>
    public static explicit operator Color(Vector4_Float vf)
    {
        return new Color(vf.x, vf.y, vf.z, vf.w);
    }
}
