using System;
using UnityEngine;

/// <summary>
/// String to value conversions for config data.
/// </summary>
public class ConvertUtil
{
    //注意字符串参数写0的时候，表示坐标为Zero
    public static Vector3 String2Vec3(string str)
    {
        // "0", null and empty all mean Vector3.zero; any other string must be three parts joined
        // by '_', for example "1.5_0_-2".
        if (!string.IsNullOrEmpty(str) && !str.Equals("0"))
        {
            string[] pos = str.Split('_');
            // Wrong part counts fall back to zero, but a non-numeric part throws from
            // Convert.ToSingle.
            if (pos.Length == 3)
            {
                return new Vector3(Convert.ToSingle(pos[0]), Convert.ToSingle(pos[1]), Convert.ToSingle(pos[2]));
            }
        }
        return Vector3.zero;
    }

}
